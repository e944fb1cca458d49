/*
 * Runs one round of play and keeps its counters in GameData.Statistics.Round through the
 * pass-through properties. Awake wires the menu's start, reset and resume events. StartGame zeroes
 * the counters and starts spawning, and GameRoundOver hands control back to the menu, telling it
 * whether a retry is still allowed. ResumeGame continues a lost round and clears allowRetry, and
 * ResetGame closes the round's statistics and reloads the scene, which sets allowRetry back to its
 * initial true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public enum GameState { idle, menu, game };

public class Game : MonoBehaviour {
	public GameObject player;
	public Spawner spawner;
	public GameObject GameCanvas;
	public MenuController Menu;
	public RetryCountdown retry;

	private bool allowRetry = true;

	public int RoundScore { get { return GameData.Statistics.Round.Score; } set { GameData.Statistics.Round.Score = value; } }
	public int CurrentCombo { get { return GameData.Statistics.Round.Combo; } set { GameData.Statistics.Round.Combo = value; } }
	public int StackSize { get { return GameData.Statistics.Round.Stack; } set { GameData.Statistics.Round.Stack = value; } }
	public int Jumps { get { return GameData.Statistics.Round.Jumps; } set { GameData.Statistics.Round.Jumps = value; } }
	public int PerfectJumps { get { return GameData.Statistics.Round.PerfectJumps; } set { GameData.Statistics.Round.PerfectJumps = value; } }
	public int Credits { get { return GameData.Statistics.Round.Credits; } set { GameData.Statistics.Round.Credits = value; } }


	public GameState CurrentGameState { get; set; } = GameState.idle;

	void Awake() {
		Menu.StartGameEvent += StartGame;
		Menu.ResetGameEvent += ResetGame;
		Menu.ResumeGameEvent += ResumeGame;
		Menu.highScoreText.text = GameData.Statistics.HighScore.ToString();
		GameCanvas.SetActive(false);
		CurrentGameState = GameState.menu;
	}

	public bool StartGame() {
		RoundScore = 0;
		CurrentCombo = 0;
		StackSize = 0;
		Jumps = 0;
		PerfectJumps = 0;
		Credits = 0;
		StartSpawn();
		GameCanvas.SetActive(true);
		CurrentGameState = GameState.game;
		return true;

	}

	public void ResetGame() {
		GameCanvas.SetActive(false);
		GameData.Statistics.EndRound();
		// Passes whether the retry was already used; when the session asks for a forced ad, the
		// menu shows it before the scene reloads.
		if (GameData.SessionData.ShowForcedAd(!allowRetry))
			Menu.ForceAd();
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void ResumeGame() {
		// Colliders are turned off first because Destroy only takes effect at the end of the
		// frame, and the box-tagged objects must stop colliding at once.
		UnCollideBoxes();
		ClearBoxes();
		CurrentGameState = GameState.game;
		// Stacked boxes are 1.3 units tall, so the player restarts on top of the stack; for
		// example, StackSize 10 gives y = 13.
		player.GetComponent<Character>().Reset(new Vector3(0, 1.3f * StackSize, 0));
		GameCanvas.SetActive(true);

		allowRetry = false;
		retry.StartCountdown(StartSpawn);
	}

	public void StopSpawn() {
		spawner.StopSpawn();
	}

	public void StartSpawn() {
		spawner.StartSpawn(StackSize);
	}

	public void GameRoundOver() {
		CurrentGameState = GameState.menu;
		Menu.GameRoundEnded(allowRetry);
	}

	public void UnCollideBoxes() {
		foreach (GameObject box in GameObject.FindGameObjectsWithTag("box")) {
			box.gameObject.GetComponent<BoxCollider>().enabled = false;
		}
	}

	public void ClearBoxes() {
		foreach (GameObject box in GameObject.FindGameObjectsWithTag("box")) {
			Destroy(box.gameObject);
		}
	}

	void Update() {
		// This only refreshes the menu's display while the score is above the stored high score.
		if (RoundScore > GameData.Statistics.HighScore) {
			Menu.UpdateHighScore(RoundScore);
		}
	}
}
