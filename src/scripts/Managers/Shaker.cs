/*
 * Plays one vertical squash bounce that lasts a third of a second, starting when the object wakes.
 */
using UnityEngine;

public class Shaker : MonoBehaviour {

	float time = 0;
	public float bounceAmount = 0.2f;

	bool shaking = false;

	Vector3 originalPosition;

	void Start() {

	}

	// Update is called once per frame
	void Update() {
		if (shaking) {
			time += Time.deltaTime * 3;

			if (time > 1f) {
				time = 1f;
				shaking = false;
			}

			// b = 0.5 − 0.5·cos(2π·(1−time)^2.5) is 0 at both ends and peaks at 1 in the middle,
			// so the scale ends back at (1,1,1).
			float bounceTime = Mathf.Pow(1 - time, 2.5f);

			float b = 0.5f - 0.5f * Mathf.Cos(2*Mathf.PI * bounceTime);

			Vector3 position = originalPosition;
			position.y -= bounceAmount * 0.5f * b;
			Vector3 newScale = new Vector3(1, 1, 1);
			newScale.y = 1 - bounceAmount * b;

			this.transform.localPosition = position;
			this.transform.localScale = newScale;
		}
	}

	public void Awake() {
		originalPosition = this.transform.localPosition;
		shaking = true;
		time = 0;
	}
}
