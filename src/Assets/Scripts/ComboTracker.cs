/*
 * Shows "COMBO n" in white while Game's current combo is 2 or more and hides it otherwise. Show
 * resets t so the label's scale replays the zoom curve from its start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboTracker : MonoBehaviour {
    public AnimationCurve zoom;
    public AnimationCurve opacity;

    public enum Success { PERFECT, FAIL }

    private float t = 1.0f;

    public Game game;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        t += Time.deltaTime;
        float multiplier = zoom.Evaluate(t);
        transform.localScale = new Vector3(multiplier, multiplier, multiplier);

        Text text = GetComponent<Text>();
        float red = 1;
        float green = 1;
        float blue = 1;
        // Alpha is either fully opaque or fully transparent, with nothing in between.
        int alpha;
        if (game.CurrentCombo >= 2)
        {
            alpha = 1;
        }
        else
        {
            alpha = 0;
        }

        text.color = new Color(red, green, blue, alpha);

        GetComponent<Text>().text = "COMBO " + game.CurrentCombo.ToString();

    }

    public void Show(Success success)
    {
        t = 0.0f;
    }
}
