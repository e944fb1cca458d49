/*
 * Animates a floating "+N" label. Show restarts t at 0, and each frame the label rises from its
 * starting anchor by the zoom curve and fades by the opacity curve, staying visible for one
 * second.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreAddTracker : MonoBehaviour {
	public AnimationCurve zoom;
	public AnimationCurve opacity;
	public GameObject hero;

	int points;
	Vector2 origin;

	/// <summary>
	/// Starting at 1 keeps the label hidden until the first Show call.
	/// </summary>
	float t = 1f;

	// Start is called before the first frame update
	void Start() {
		origin = GetComponent<RectTransform>().anchoredPosition;
	}

	// Update is called once per frame
	void Update() {
		t += Time.deltaTime;
		if (t >= 1f) {
			GetComponent<Text>().enabled = false;
		} else {
			GetComponent<Text>().enabled = true;
		}

		float newPos = zoom.Evaluate(t);
		GetComponent<RectTransform>().anchoredPosition = origin + Vector2.up * newPos;

		GetComponent<Text>().color = new Color(1, 1, 1, opacity.Evaluate(t));
		GetComponent<Text>().text = "+" + points.ToString();
	}

	public void Show(int p) {
		t = 0f;
		points = p;
	}
}
