/*
 * Each frame recolors the attached Image's material and the scene's ambient light from the palette
 * for the play count. The color eases from the previous count to the current one.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ColorModifier : MonoBehaviour {

    public Material material;
    public AnimationCurve debugCurve;

	private Material currentMaterial;

    [Range(0.0f, 1.0f)]
	public float debugHue;

	private int timesPlayed;
	private int timesPlayedOld;

	private float hueShiftTime;

    // Use this for initialization
    void Start () {
		timesPlayed = GameData.Statistics.TimesPlayed;
		// With no earlier play, the old count is clamped to 0.
		timesPlayedOld = Mathf.Max (0, timesPlayed - 1);

		Image graphics = GetComponent<Image>();

		currentMaterial = graphics.material;
	}

	// Update is called once per frame
	void Update () {
		// This reaches 1 about 0.57 seconds (1 / 1.75) after start. At 0.5 with 5 plays, the
		// smoothed count is 0.5 * 4 + 0.5 * 5 = 4.5.
		hueShiftTime = Mathf.Min (1, hueShiftTime + Time.deltaTime * 1.75f); // accelerating to make this nicer

        float smoothedTime = (1.0f - hueShiftTime) * timesPlayedOld + hueShiftTime * timesPlayed;
        float hue = ColorHelper.TimeToHue (smoothedTime);

        ColorHelper.ColorScheme scheme  = ColorHelper.GetColorScheme (hue);

        currentMaterial.SetColor("_Color1", scheme.color1);
        currentMaterial.SetColor("_Color2", scheme.color2);

        RenderSettings.ambientLight = scheme.color4;
	}
}
