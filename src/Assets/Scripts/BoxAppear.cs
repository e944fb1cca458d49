/*
 * Animates the start cube in from one of two off-screen points (x=15 or z=15) to a fixed rest
 * point at (0, -0.65, 0) over appearMaxTime seconds, shaped by the curve. StartGame picks the
 * side, activates the object and starts the timer. Update interpolates until the time runs out,
 * then snaps to the end.
 */
using UnityEngine;

public class BoxAppear : MonoBehaviour
{
    private bool appearing;
    private float appearTime;
    public float appearMaxTime = 0.2f;

    public AnimationCurve curve;

    public Vector3 startPos;
    public Vector3 endPos;

    // Use this for initialization
    void Start()
    {
        endPos = new Vector3(0, -0.65f, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (appearing)
        {
            appearTime += Time.deltaTime;
            float t = appearTime / appearMaxTime;
            // Once past the full duration, the cube snaps exactly to endPos rather than to the
            // curve's last sample.
            if (t > 1f)
            {
                this.transform.position = endPos;
                appearing = false;
            }
            else
            {
                float multiplier = curve.Evaluate(t);
                transform.position = (1-multiplier) * startPos + multiplier * endPos;
            }
            
                
        }
    }

    public void StartGame()
    {
        // Range with int arguments returns 0 or 1, giving an even choice of side.
        if (UnityEngine.Random.Range(0,2) == 0)
        {
            startPos = new Vector3(15, -0.65f, 0);
        }
        else
        {
            startPos = new Vector3(0, -0.65f, 15);
        }

        gameObject.SetActive(true);
        this.transform.position = startPos;
        appearing = true;
        appearTime = 0.0f;

    }

}
