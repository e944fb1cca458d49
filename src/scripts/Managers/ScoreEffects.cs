/*
 * Sends one scoring result to both the combo label and the points label.
 */
using UnityEngine;

public class ScoreEffects : MonoBehaviour {
	public ComboTracker comboTracker;
	public ScoreAddTracker scoreAddTracker;

	public void Show(ComboTracker.Success s, int points) {
		comboTracker.Show(s);
		scoreAddTracker.Show(points);
	}
}
