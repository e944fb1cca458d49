/*
 * Keeps one music player alive across scenes: the first instance is kept with DontDestroyOnLoad,
 * and later copies destroy themselves. Each scene load switches back to the menu track, and
 * StartGame switches to the game track. Both toggles save their flag to PlayerPrefs, and the sound
 * toggle also pushes its flag to every SoundFxHandler found in the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicHandler : MonoBehaviour {

	private static MusicHandler mhInstance = null;
	private AudioSource audioSource;

	public AudioClip menuMusic;
	public AudioClip gameMusic;

	private void SceneChanged(Scene scene, LoadSceneMode mode) {
		// Destroyed duplicates never assign audioSource, so their sceneLoaded subscription does
		// nothing because of this check.
		if (audioSource != null)
		if (audioSource.clip != menuMusic) {
			PlayTrack(menuMusic);
		}
	}

	public void StartGame() {
		PlayTrack(gameMusic);
	}

	public bool musicEnabled = false;

	public bool ToggleMusic() {
		musicEnabled = !musicEnabled;
		audioSource.enabled = musicEnabled;
		PlayerPrefs.SetInt("MusicEnabled", musicEnabled ? 1 : 0);
		PlayerPrefs.Save();
		return musicEnabled;
	}

	private bool soundFxEnabled = false;

	public bool ToggleSoundFx() {
		soundFxEnabled = !soundFxEnabled;
		PlayerPrefs.SetInt("SoundEnabled", soundFxEnabled ? 1 : 0);
		PlayerPrefs.Save();

		SoundFxHandler[] sh = FindObjectsOfType<SoundFxHandler>();

		foreach (SoundFxHandler obj in sh) {
			obj.SoundFXEnabled = soundFxEnabled;
		}

		return soundFxEnabled;
	}

	private void PlayTrack(AudioClip track) {
		// The playback position carries over to the new clip; for example, 12.5 s into the menu
		// track continues at 12.5 s into the game track.
		float time = audioSource.time;
		audioSource.clip = track;
		if (musicEnabled) {
			audioSource.Play();
		}
		audioSource.time = time;
	}

	void Awake() {
		SceneManager.sceneLoaded += SceneChanged;

		if (mhInstance == null) {
			mhInstance = this;
			DontDestroyOnLoad(gameObject);
			audioSource = GetComponent<AudioSource>();
			// A missing key defaults to 1, so music and effects start enabled.
			musicEnabled = PlayerPrefs.GetInt("MusicEnabled", 1) != 0;
			soundFxEnabled = PlayerPrefs.GetInt("SoundEnabled", 1) != 0;
			audioSource.enabled = musicEnabled;
		} else {
			DestroyImmediate(gameObject);
		}
	}
}
