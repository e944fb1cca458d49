/*
 * Holds the sound-effects flag, read from PlayerPrefs on wake, enabled by default.
 */
using UnityEngine;

public class SoundFxHandler : MonoBehaviour {
	public bool SoundFXEnabled { get; set; } = false;
	void Awake() {
		SoundFXEnabled = PlayerPrefs.GetInt("SoundEnabled", 1) != 0;
	}
}
