/*
 * Shows a 3-2-1-GO countdown. StartCountdown resets the animation phase and runs a coroutine that
 * changes the number every 0.45 s. Each change resets t, so Update replays the zoom and opacity
 * curves for that number. Update advances t by 1.5 per second and disables this object's Text once
 * t reaches 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RetryCountdown : MonoBehaviour {

    public Text countdown;

    public AnimationCurve zoom;
    public AnimationCurve opacity;

    /// <summary>
    /// Starting at 1 keeps the text hidden until a countdown resets it.
    /// </summary>
    float t = 1;
    void Update()
    {
        t += Time.deltaTime * 3.0f / 2.0f;

        if (t >= 1)
        {
            GetComponent<Text>().enabled = false;
        }
        else
        {
            GetComponent<Text>().enabled = true;
        }


        float scale = zoom.Evaluate(t);

        countdown.color = new Color
            (1, 1, 1,opacity.Evaluate(t));
            
         countdown.gameObject.transform.localScale = new Vector3(scale, scale, scale);
    }

    public void StartCountdown(System.Action callback)
    {
        t = 0;
        StartCoroutine(ContinueCountdown(callback));
    }

    IEnumerator ContinueCountdown(System.Action callback)
    {

        int timer = 3;
        countdown.text = "" + timer;

        while(timer>0)
        {
            yield return new WaitForSeconds(0.45f);
            timer--;
            countdown.text = "" + timer;
            t = 0;
        }
        t = 0;
         // The callback runs right after the text becomes 0, but "GO" replaces it in the same
         // frame, so 0 is never drawn.
         callback();
        countdown.text = "GO";
    }

 
}
