/*
 * Spins the coin at 180 degrees per second about its up axis until stopRotate is called.
 */
using UnityEngine;

public class CoinRotate : MonoBehaviour {
	private bool rotate = true;
	void Start () {
	}
	void Update () {
		if (rotate) {
			transform.Rotate(Vector3.up, Time.deltaTime * 180.0f, Space.Self);
		}
	}

	public void stopRotate() {
		rotate = false;
	}
}
