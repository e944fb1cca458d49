using UnityEngine;
using UnityEngine.UI;

/**
 * Slowly change the color of the attached image between color schemes
 **/
public class UIColorChanger : MonoBehaviour
{
    private int timesPlayed;                    // Color scheme the user is entering the menu in
    private int timesPlayedOld;                 // Color scheme the user previously used
    private float hueShiftTime;                 // Time after change

    /**
     * Get current time and one time step in the past.
     **/
    void Start()
    {
        timesPlayed = GameData.Statistics.TimesPlayed;
        // Clamped so that with TimesPlayed at 0 the blend starts from 0, not -1.
        timesPlayedOld = Mathf.Max(0, timesPlayed - 1);
    }

    /**
     * Interpolate between color schemes.
     **/
    void Update()
    {
        // Reaches 1 after about 0.57 seconds (1 / 1.75) and then stays there, so the blend settles
        // on the current scheme.
        hueShiftTime = Mathf.Min(1.0f, hueShiftTime + Time.deltaTime * 1.75f);
        float time = (1 - hueShiftTime) * timesPlayedOld + hueShiftTime * timesPlayed;
        float hue = ColorHelper.TimeToHue(time);
        ColorHelper.ColorScheme scheme = ColorHelper.GetColorScheme(hue);

        GetComponent<Image>().color = scheme.color1;
    }
}
