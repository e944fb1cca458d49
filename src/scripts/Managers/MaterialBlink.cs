/*
 * Colours a box's mesh from a colour scheme whose hue comes from the number of games played, plus
 * a small shift that depends on the jump count. The state picks the colour every frame: Floor and
 * Moving use fixed scheme colours, while Ok and Perfect fade from color7 towards color6 or color2.
 */
using UnityEngine;

public class MaterialBlink : MonoBehaviour {

	private float time;
	private float time2;

	private Color color;
	private MeshRenderer mesh;

	public enum State { Floor, Moving, Ok, Perfect }
	public State state = State.Floor;


	// Start is called before the first frame update
	void Start() {
		mesh = GetComponentInChildren<MeshRenderer>();
		// The shift is 0.025·sin(π/10·jumps), so it repeats every 20 jumps; at 5 jumps it adds the
		// full +0.025.
		time = ColorHelper.TimeToHue(GameData.Statistics.TimesPlayed)
			+ Mathf.Sin(Mathf.PI / 10f * GameData.Statistics.Round.Jumps) * 0.025f;
		
		
		mesh.material.color = ColorHelper.GetColorScheme(time).color7;
	}

	// Update is called once per frame
	void Update() {
		if (state == State.Floor) {
			mesh.material.color = ColorHelper.GetColorScheme(time).color2;
			
		}

		if (state == State.Moving) {
			mesh.material.color = ColorHelper.GetColorScheme(time).color7;
		}

		if (state == State.Ok) {
			// time2 rises by 4 per second, so the fade finishes in 0.25 s and then holds the end
			// colour.
			time2 = Mathf.Min(time2 + Time.deltaTime * 4, 1);

			Color color7 = ColorHelper.GetColorScheme(time).color7;
			Color color6 = ColorHelper.GetColorScheme(time).color6;

			mesh.material.color = Color.Lerp(color7, color6, time2);
		}

		if (state == State.Perfect) {
			time2 = Mathf.Min(time2 + Time.deltaTime * 4, 1);

			Color color7 = ColorHelper.GetColorScheme(time).color7;
			Color color2 = ColorHelper.GetColorScheme(time).color2;

			mesh.material.color = Color.Lerp(color7, color2, time2); 
		}
	}

	public void BlinkPerfect() {
		state = State.Perfect;
		time2 = 0;
	}

	public void BlinkOk() {
		state = State.Ok;
	}
}
