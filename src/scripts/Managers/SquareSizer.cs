using UnityEngine;

public class SquareSizer : MonoBehaviour {
	private SpriteRenderer sprite;

	private float time = 0;

	public AnimationCurve alphaCurve;

	// Start is called before the first frame update
	void Start() {
		sprite = GetComponent<SpriteRenderer>();
	}

	// Update is called once per frame
	void Update() {
		time += Time.deltaTime;
		// The edge grows by 300 per second from 50, reaching 350 after one second. Alpha follows
		// the curve over the same seconds.
		float size = 50 + time * 300;
		sprite.size = new Vector2(size, size);
		float alpha = alphaCurve.Evaluate(time);
		sprite.color = new Color(1, 1, 1, alpha);
	}
}
