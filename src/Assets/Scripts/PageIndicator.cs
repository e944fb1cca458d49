/*
 * Pulses a page dot's brightness between 0.75 and 1 with a two-second period. Its alpha fades as
 * positionFollower's x moves away from originPosition, reaching 0 at 500 units. The dot switches
 * itself off once the menu controller reports it is not in the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class PageIndicator : MonoBehaviour
{
    private Image pageIndicator;
    private float indicatorTime;
    public float originPosition;

    public RectTransform positionFollower;

    public const float positionAlphaFadeValue = 500.0f;

    private MenuController menu;
    void Awake()
    {
        menu = GameObject.FindGameObjectWithTag("MenuController").GetComponent<MenuController>();
    }
    // Use this for initialization
    private void Start()
    {
        pageIndicator = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        indicatorTime += Time.deltaTime;
        float waveValue = 0.75f + 0.25f * (0.5f - 0.5f * Mathf.Cos(0.5f * indicatorTime * 2 * Mathf.PI));
        
        float position = positionFollower.transform.localPosition.x;
        // For example, a follower 250 units from originPosition gives alpha 0.5.
        float positionAlphaFade = 1.0f - Mathf.Clamp(Mathf.Abs(originPosition - position) / positionAlphaFadeValue, 0.0f, 1.0f);
        pageIndicator.color = new Color(waveValue, waveValue, waveValue, positionAlphaFade);
        // Deactivating also stops Update, so the dot stays hidden until something reactivates it.
        if (menu && !menu.IsInMainMenu())
        {
            gameObject.SetActive(false);
        }
    }
}
