/*
 * Takes each landed box through StackBox. It scores the landing by horizontal distance from the
 * origin and updates the combo, the points and the Game's round counters. It then shows the score
 * effects, plays the combo sound and tells the character the combo. Finally it moves the box into
 * the stack, snaps perfect landings to the centre, starts the box's colour fade and spawns a
 * particle burst sized by the result. Spawner reads NumBoxes for difficulty and calls ResetCombo
 * when spawning stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stack : MonoBehaviour {

	public float height;
	public ScoreEffects scoreEffects;
	public Game game;
	public int NumBoxes = 0;

	public GameObject comboEffect;

	private int points = 0;
	private int combo = 0;

	private List<Box> boxes = new List<Box>();

	private AudioSource audioSource;
	SoundFxHandler soundFxHandler;
	private List<AudioClip> audios = new List<AudioClip>();


	// Use this for initialization
	void Start() {
		audioSource = GetComponent<AudioSource>();
		soundFxHandler = GetComponent<SoundFxHandler>();

		string[] sounds = new string[] {
			"sound_combo1",
			"sound_combo2",
			"sound_combo3",
			"sound_combo4",
			"sound_combo5"
		};

		foreach(string file in sounds) {
			// Clips load from Resources/Sounds; list order sets which clip each combo level plays.
			AudioClip audio = Resources.Load<AudioClip>("Sounds/" + file);
			audios.Add(audio);
		}
		

	}

	// Update is called once per frame
	void Update() {

	}


	// Returns point value associated with nth consecutive perfect jump
	// Nth combo    Points
	// 0        =   1
	// 1        =   1
	// 2        =   2
	// 3        =   3
	// 4        =   4
	// 5+       =   5
	int PointsForCombo(int c) {
		return Mathf.Clamp(c, 1, 5);
	}

	ComboTracker.Success CountPoints(Vector3 boxPosition) {
		// Height is dropped, so only the XZ offset counts; for example, an offset of (0.1, 0.1) is
		// 0.141 away, which is perfect.
		boxPosition.y = 0;
		float dist = Vector3.Distance(boxPosition, Vector3.zero);

		ComboTracker.Success success = ComboTracker.Success.FAIL;

		if (dist < 0.15f) {
			combo++;
			success = ComboTracker.Success.PERFECT;
		} else {
			combo = 0;
			success = ComboTracker.Success.FAIL;
		}

		// A miss resets combo to 0 but still earns 1 point because of the clamp.
		int newPoints = PointsForCombo(combo);
		points += newPoints;

		// Unity's bool conversion is false when game is unassigned or destroyed, and then the
		// round counters are left unchanged.
		if (game) {
			game.CurrentCombo = combo;
			game.RoundScore = points;
			game.StackSize++;
			game.Jumps++;
			if (success == ComboTracker.Success.PERFECT)
				game.PerfectJumps++;
		}

		if (scoreEffects) {
			scoreEffects.Show(success, newPoints);
		}

		// This it's the pitch simulator
		switch (combo) {
			case 0:
				break;
			case 1:
				if (soundFxHandler.SoundFXEnabled) {
					audioSource.PlayOneShot(audios[0]);
				}
				
				break;
			case 2:
				if (soundFxHandler.SoundFXEnabled) {
					audioSource.PlayOneShot(audios[1]);
				}

				break;
			case 3:
				if (soundFxHandler.SoundFXEnabled) {
					audioSource.PlayOneShot(audios[2]);
				}

				break;
			case 4:
				if (soundFxHandler.SoundFXEnabled) {
					audioSource.PlayOneShot(audios[3]);
				}

				break;
			default:
				if (soundFxHandler.SoundFXEnabled) {
					audioSource.PlayOneShot(audios[4]);
				}

				break;
		}

		// Handle happy hero stuff
		GameObject player = GameObject.FindWithTag("Player");
		// This needs an object tagged Player that has a Character component.
		player.GetComponent<Character>().combo(combo);

		return success;
	}

	public void ResetCombo() {
		combo = 0;
	}

	public void StackBox(GameObject go) {

		ComboTracker.Success success = CountPoints(go.transform.position);

		go.transform.parent = this.gameObject.transform;

		// Retagging from box keeps stacked boxes out of Game's box-tag searches, so a resume does
		// not clear them.
		go.layer = LayerMask.NameToLayer("stack");
		height = go.transform.position.y;

		go.tag = "stack";

		NumBoxes++;

		Box box = go.GetComponent<Box>();
		boxes.Add(box);
		box.success = success;

		MaterialBlink blink = box.GetComponent<MaterialBlink>();
		switch (box.success) {
			case ComboTracker.Success.PERFECT:
				blink.BlinkPerfect();

				// A perfect landing is snapped exactly onto the centre axis.
				go.transform.position = new Vector3(0f, go.transform.position.y, 0f);
				break;
			default:
				blink.BlinkOk();
				break;
		}


		GameObject effect = Instantiate(comboEffect, Vector3.zero, Quaternion.identity);
		// The effect sits on the centre axis at the box's height.
		effect.transform.position = new Vector3(0f, box.transform.position.y, 0f);
		ParticleFx particleFx = effect.GetComponent<ParticleFx>();

		if (success == ComboTracker.Success.PERFECT) {

			// This reads the combo that CountPoints just stored through game.CurrentCombo, so a
			// run of 5 or more perfect landings gets the big burst.
			if (GameData.Statistics.Round.Combo >= 5) {
				particleFx.addParticles(ParticleFx.WinType.Big);
			} else {
				particleFx.addParticles(ParticleFx.WinType.Medium);
			}
		} else {
			particleFx.addParticles(ParticleFx.WinType.Small);
		}
	}
}
