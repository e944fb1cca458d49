using UnityEngine;

public class CoinScaler : MonoBehaviour {
	public AnimationCurve curve;
	private bool m_hide = false;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	private float hideTime;
	void Update () {
		if (m_hide) {
			hideTime += Time.deltaTime;
			// The curve is sampled in seconds since hide(). After the curve ends, the scale stays
			// at its last value.
			float scale = curve.Evaluate(hideTime);
			transform.localScale = new Vector3(scale,scale,scale);
		}
	}

	public void hide() {
		m_hide = true;
	}
}
