/*
 * Each frame eases the camera 10% of the way toward a target built from the menu page and the
 * stack height. It also rescales the orthographic size from its initial value by the aspect ratio.
 * ResetOnStack jumps straight to the height target instead of easing.
 */
using UnityEngine;
using System.Collections;

public class CameraMover : MonoBehaviour
{
    private Vector3 pos = Vector3.zero;
    private Vector3 target = Vector3.zero;
    private Vector3 startPan = Vector3.zero;
    public Stack stack;

    public MenuPageSwitch pages;
    private float initialSize;
    // Use this for initialization
    void Start()
    {
        pos = transform.position;
        target = pos;
        startPan = pos;

        startPan.y = 0;

        initialSize = GetComponent<Camera>().orthographicSize;
    }

    // Update is called once per frame
    void Update()
    {
        target = panToPage();
        target.y = heightToTarget();

        transform.position = Vector3.Lerp(transform.position, target, 0.1f);

        Camera camera = GetComponent<Camera>();
        // The size is computed from initialSize rather than the current size, so it doesn't
        // compound. A 10:16 aspect (0.625) keeps initialSize, and wider screens get a smaller
        // size.
        camera.orthographicSize = initialSize * 10.0f / 16.0f / camera.aspect;
    }

    Vector3 panToPage()
    {
        // Page 1 gives no pan. Each further page shifts 10 units along -x and +z, so page 3 pans
        // by 20.
        float panning = (pages.PagePosition() - 1) * 10;

        return startPan + new Vector3(-panning, 0, panning);
    }

    float heightToTarget()
    {
        // Below height 1.625 the two height terms cancel and the target stays at 17. From 1.625 up
        // it is 15.375 + height, so height 4 gives 19.375.
        return 17 + stack.height - 1.625f * Mathf.Clamp((stack.height / 1.625f), 0.0f, 1.0f);
    }


    public void PlayerDied()
    {
    }

    public void ResetOnStack()
    {
        target.y = heightToTarget();
        transform.position = target;
    }

    public void SetHeight(float height)
    {
    }
}
