/*
 * Detects horizontal mouse or touch drags. Each method records the start on press and, on release,
 * returns true if the drag went more than 100 pixels its way. Both methods share start and must be
 * polled every frame to catch the press.
 */
using UnityEngine;

// Small utility class to determine if the player swipes left or right
public static class Swipe {
	private static Vector3 start;

	public static bool swipeLeft() {

		if (Input.GetMouseButtonDown(0)) {
			start = Input.mousePosition;
		} else if (Input.GetMouseButtonUp(0)) {
			// For example, a start at x 500 and a release at 350 gives 150, which counts as a left
			// swipe.
			if ((start - Input.mousePosition).x > 100f) {

				return true;
			} else {
				return false;
			}
		}

		return false;
	}

	public static bool swipeRight() {
		if (Input.GetMouseButtonDown(0)) {
			start = Input.mousePosition;

		} else if (Input.GetMouseButtonUp(0)) {
			if ((start - Input.mousePosition).x < -100f) {
				return true;
			} else {
				return false;
			}
		}

		return false;
	}
}
