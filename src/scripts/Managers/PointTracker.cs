/*
 * Shows the round score in this object's Text each frame until the score first passes the stored
 * high score. At that point the text is cleared, the highscore sound plays if effects are on, and
 * the particle systems under highScoreParticle start. From then on the text stays empty. The
 * particles are stopped on Awake and on disable, and they restart on enable once the record has
 * been reached.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PointTracker : MonoBehaviour {
	public Game game;

	private bool highScoreAchieved = false;

	public GameObject highScoreParticle;

	private AudioSource audioSource;
	SoundFxHandler soundFxHandler;

	private List<AudioClip> audios = new List<AudioClip>();

	void Awake() {
		audioSource = GetComponent<AudioSource>();
		soundFxHandler = GetComponent<SoundFxHandler>();
		string[] sounds = new string[] { "highscore2" };

		foreach (string file in sounds) {
			// Clips load from a Resources/Sounds folder; audios[0] is the highscore2 clip.
			AudioClip audio = Resources.Load<AudioClip>("Sounds/" + file);
			audios.Add(audio);
		}

		DisableHSParticles();
	}


	// Update is called once per frame
	void Update() {
		if (game.RoundScore > GameData.Statistics.HighScore && !highScoreAchieved) {
			TriggerHighScoreParticle();
			GetComponent<Text>().text = string.Empty;
		} else if (!highScoreAchieved) {
			this.GetComponent<Text>().text = game.RoundScore.ToString();
		}


	}

	// Triggers particle effect when player surpasses high score
	void TriggerHighScoreParticle() {
		if (soundFxHandler.SoundFXEnabled) {
			audioSource.PlayOneShot(audios[0]);
		}
		
		highScoreAchieved = true;
		foreach(ParticleSystem item in highScoreParticle.GetComponentsInChildren<ParticleSystem>()) {
			
			item.Play();
		}
	}

	void OnApplicationQuit() {
		// Unity calls OnApplicationQuit before OnDisable, so clearing this reference makes
		// DisableHSParticles skip the particles during shutdown.
		highScoreParticle = null;
	}

	void OnEnable() {
		if (highScoreAchieved)
		foreach (ParticleSystem item in highScoreParticle.GetComponentsInChildren<ParticleSystem>()) {

			item.Play();
		}
	}

	void DisableHSParticles() {
		if (highScoreParticle != null)
			foreach (ParticleSystem item in highScoreParticle.GetComponentsInChildren<ParticleSystem>()) {

				item.Stop();
			}
	}

	void OnDisable() {
		DisableHSParticles();
	}
}
