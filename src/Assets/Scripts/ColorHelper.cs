/*
 * Builds a seven-color palette from one hue value. Three hues sit a third of the circle apart, are
 * wrapped into 0..1 with Repeat, and use fixed saturations and values.
 */
using UnityEngine;

public class ColorHelper {

    public struct ColorScheme
    {
        public Color color1, color2, color3, color4, color5, color6, color7;
    }

	public static float debugValue = 0.0f;

	public static ColorScheme GetColorScheme(float value) {
		float hue = value;
		float hue2 = value + 1.0f / 3.0f;
		float hue3 = value + 2.0f / 3.0f;

		float fixedHue = Mathf.Repeat (hue, 1.0f);
		float fixedHue2 = Mathf.Repeat (hue2, 1.0f);
		float fixedHue3 = Mathf.Repeat (hue3, 1.0f);

        ColorScheme scheme = new ColorScheme();
		scheme.color1 = Color.HSVToRGB(fixedHue, 0.6f, 0.7f);
        scheme.color2 = Color.HSVToRGB(fixedHue2, 0.3f, 1);
		scheme.color3 = Color.HSVToRGB(fixedHue3, 0.25f, 0.8f);
		scheme.color4 = Color.HSVToRGB(fixedHue, 0.2f, 0.6f);
		scheme.color5 = Color.HSVToRGB(fixedHue, 0.1f, 0.8f);
        // Only color5 is half transparent; Box uses it for its stack text.
        scheme.color5.a = 0.5f;
        scheme.color6 = Color.HSVToRGB (fixedHue, 0.6f, 0.7f);
        scheme.color7 = Color.HSVToRGB (fixedHue, 0.775f, 0.6f);
        return scheme;
	}

	public static float TimeToHue(float time)
	{
        // Turns a play count into a hue. For example, 7 plays give 0.35 + 0.65 = 1.0, which
        // GetColorScheme wraps back to 0.
        return time * 0.05f + 0.65f;
	}
}
