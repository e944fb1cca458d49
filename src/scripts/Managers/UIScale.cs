/*
 * Pops the object in each time it is enabled: the scale starts at zero, overshoots to 1.008 near
 * 0.22 s and settles at 1 by about 0.33 s.
 */
using UnityEngine;

public class UIScale : MonoBehaviour {
	public AnimationCurve curve;
	float time = 0;

	void Awake() {
		curve.AddKey(0f, 0f);
		curve.AddKey(0.2245352f, 1.008f);
		curve.AddKey(0.3253918f, 1f);
		
	}

	void Update() {
		time += Time.deltaTime;
		float scale = curve.Evaluate(time);

		transform.localScale = new Vector3(scale, scale, scale);
	}

	void OnEnable() {
		transform.localScale = Vector3.zero;
		time = 0;
	}
}
