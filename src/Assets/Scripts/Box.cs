/*
 * Slides a box horizontally from its spawn point to x=0, z=0 at the same height, along the
 * movement curve, until Stack or Stop freezes it. Stack also hands the box to the scene's Stack.
 * On every fifth nonzero stack count, MoveBox shows the count on the box's canvas in a scheme
 * color.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class Box : MonoBehaviour {
	public Vector3 endMarker;
	public Vector3 startMarker;
	private float journeyTime;
	private float journeyProgress;
	private bool inMove = true;
	private Stack stack;

	public AnimationCurve movement;

    public GameObject canvas;
    public Text stackTextLeft;
    public Text stackTextRight;

    public ComboTracker.Success success { get; set; }

    public void Awake() {
		startMarker = transform.position;
		endMarker = transform.position;
		endMarker.x = 0;
		endMarker.z = 0;

		// Finds the first active Stack in the scene; Stack() depends on this reference.
		stack = UnityEngine.Object.FindObjectOfType<Stack> ();
	}

	// Update is called once per frame
	void Update() {
		if (inMove) {
			// journeyTime is set by MoveBox, which must run before movement. Progress keeps
			// growing past journeyTime, so the position then depends on how the curve evaluates
			// beyond 1.
			journeyProgress += Time.deltaTime;

			// Lerp from the start to the end along the movement curve.
			Vector3 pos = Vector3.Lerp (startMarker, endMarker, movement.Evaluate(journeyProgress / journeyTime));

			transform.position = pos;
		}
	} 

	public void Stack() {
		inMove = false;
		stack.StackBox (this.gameObject);
	}

	public void MoveBox(float speed, int stack) {
		journeyTime = speed;

        // For example, stack 10 shows "10" on both texts, while stack 0 or 7 leaves the canvas as
        // it was.
        if (stack > 0 && stack % 5 == 0)
        {

            ColorHelper.ColorScheme scheme = ColorHelper.GetColorScheme(GameData.Statistics.TimesPlayed);
            canvas.SetActive(true);
            stackTextLeft.color = scheme.color5;
            stackTextRight.color = scheme.color5;

            stackTextLeft.text = stack.ToString();
            stackTextRight.text = stack.ToString();
        }

    }

	public void Stop() {
		inMove = false;
	}
}
