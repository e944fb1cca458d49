/*
 * Feeds boxes to the stack from a coroutine. Each pass picks a wait and a journey time, waits,
 * then places a box 10 units out along one of four axes at the height of the next stack slot. It
 * may attach a coin, then sends the box moving. Each wait depends on the previous journey time
 * stored in lastTimers, which staggers the arrivals. StartSpawn seeds the slot count from the
 * current stack size, so a resumed round continues at the right height. StopSpawn halts the
 * coroutine, stops every Box and resets the stack's combo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour {
	public GameObject box;
	public GameObject coin;
	public Stack stack;
	public Game game;
	public bool debug = true;

	private int numBoxes = 0;

	public bool spawnCoins;
	public int spawnCoinRate = 0;
	private bool spawning = false;
	IEnumerator spawnJob;

	private bool spawnIntroBox = true;

	/// <summary>
	/// Holds the previous spawn's (wait, journey time); it is zero before the first box.
	/// </summary>
	private Vector2 lastTimers = Vector2.zero;

	private List<int> currentMetre = new List<int>();
	private List<int> savedMetre = new List<int>();
	private int currentEight = 0;

	void Awake() {
		// The enumerator is created once, and StartSpawn and StopSpawn start and stop this same
		// instance.
		spawnJob = Spawn();
	}

	void Start() {
		// With debug at its field default of true, spawning starts by itself on an empty stack.
		if (debug)
			StartSpawn(0);
	}

	public void StartSpawn(int count) {
		numBoxes = count;

		spawning = true;
		// This makes the first box after a start or resume use the fixed intro timing.
		spawnIntroBox = true;

		StartCoroutine(spawnJob);
	}

	public void StopSpawn() {
		spawning = false;
		StopCoroutine(spawnJob);

		Box[] boxes = GameObject.FindObjectsOfType<Box>();
		foreach(Box box in boxes) {
			box.Stop();
		}
		stack.ResetCombo();
	}

	private Vector2 CalculateSpawnTimeNotes() {
		if (spawnIntroBox) {
			spawnIntroBox = false;
			
			return new Vector2(2.0f, 1.4f);
		}

		// When every chunk of the bar is used, a roll of 0 to 3 keeps the bar (0), switches to the
		// saved one (1), or appends chunks of 1 to 4 eighths that sum to eight, for example 3, 4,
		// 1.
		if (currentEight >= currentMetre.Count) {
			currentEight = 0;
			int saveNext = UnityEngine.Random.Range(0, 4);
			if (saveNext == 0 && savedMetre.Count > 0) {
				// nothing happens retains current

			} else if (saveNext == 1 && savedMetre.Count > 0) {
				currentMetre = savedMetre;

			} else {
				savedMetre = currentMetre;
				int originalEight = 8;
				while (originalEight > 0) {
					int counter = UnityEngine.Random.Range(1, Mathf.Min(originalEight, 5));
					currentMetre.Add(counter);
					originalEight -= counter;
				}
			}
			
		}
		
		// A bar lasts 6 s on an empty stack and shrinks linearly to 3.5 s at 100 boxes.
		float timeUnit = Mathf.Lerp(6.0f, 3.5f, Mathf.Clamp(stack.NumBoxes / 100f, 0.0f, 1.0f));
		int thisOne = currentMetre[currentEight];

		// The lower bound drops from 0.8 by NumBoxes/2000, capped at 0.2, so it reaches 0.6 at 400
		// boxes.
		float journeyTime = 
			UnityEngine.Random.Range(0.8f - Mathf.Clamp(stack.NumBoxes / 2000.0f, 0.0f, 0.2f), 1.2f);

		
		// For example, a 2-eighth chunk in a 6 s bar gives 1.5 s.
		float spawnTime = (thisOne * timeUnit / 8f);

		float wait = spawnTime
			- journeyTime * 9f / 10f
			+ lastTimers[1] * 9f / 10f;

		// If the box cannot arrive in time, its journey is shortened by the shortfall and it
		// spawns at once.
		if (wait < 0) {
			journeyTime += wait;
			wait = 0;
		}

		currentEight++;
		
		return new Vector2(wait, journeyTime);

	}

	private enum JumpTimer { FAST, SLOW, WAIT, PERFECT };

	private Vector2 CalculateSpawnTimeTimer() {
		if (spawnIntroBox) {
			spawnIntroBox = false;

			return new Vector2(0.5f, 1.4f);
		}

		// Difficulty runs from 0 at an empty stack to 1 at 100 or more boxes.
		float normalizedBoxNum = Mathf.Min(1.0f, stack.NumBoxes / 100.0f);

		float spawnWaitTime = UnityEngine.Random.Range(0.0f, 100.0f);
		JumpTimer jt = JumpTimer.FAST;

		// The odds for FAST, SLOW, WAIT and PERFECT are 20/60/10/10 % on an empty stack and
		// 50/10/20/20 % at 100 boxes; for example, 80 − 20 gives the SLOW cutoff of 60.
		if (spawnWaitTime < 20.0f + normalizedBoxNum * 30f) {
			jt = JumpTimer.FAST;
		} else if (spawnWaitTime < 80.0f - normalizedBoxNum * 20f) {
			jt = JumpTimer.SLOW;
		} else if (spawnWaitTime < 90.0f - normalizedBoxNum * 10f) {
			jt = JumpTimer.WAIT;
		} else {
			jt = JumpTimer.PERFECT;
		}
		
		float spawnTime = 0f;

		// The intervals go from 0.5, 0.7, 1.0 and 0.4 s on an empty stack down to 0.4, 0.6, 1.0
		// and 0.3 s at 100 boxes.
		if (jt == JumpTimer.FAST) {
			spawnTime = 0.4f + Mathf.Lerp(0.1f, 0.0f, normalizedBoxNum);
		} else if (jt == JumpTimer.SLOW) {
			spawnTime = 0.6f + Mathf.Lerp(0.1f, 0.0f, normalizedBoxNum);
		} else if (jt == JumpTimer.WAIT) {
			spawnTime = 1.0f + Mathf.Lerp(0.0f, 0.0f, normalizedBoxNum);
		} else if (jt == JumpTimer.PERFECT) {
			spawnTime = 0.3f + Mathf.Lerp(0.1f, 0.0f, normalizedBoxNum);
		}

		float randomMax = Mathf.Lerp(1.0f, 0.6f, normalizedBoxNum);
		float journeyTime = UnityEngine.Random.Range(randomMax, 1.4f);

		// For example, FAST on an empty stack (0.5), journey 1.2 and last journey 1.4 give 0.5 −
		// 1.08 + 1.54 = 0.96 s.
		float wait = spawnTime
			- journeyTime * 9f / 10f
			+ lastTimers[1] * 11f / 10f;

		// For example, spawnTime 0.3, journey 1.4 and last journey 0.6 give −0.3, so the journey
		// becomes 1.1 s with no wait.
		if (wait < 0) {
			journeyTime += wait;
			wait = 0;
		}

		return new Vector2(wait, journeyTime);
	}

	private Vector2 getDirection() {
		Vector2[] values = new Vector2[] {
			new Vector2(10, 0),
			new Vector2(-10, 0),
			new Vector2(0, 10),
			new Vector2(0, -10)
		};

		// With a total weight of 10, +x and +z each get 30 % and −x and −z each get 20 %; the
		// integer Range excludes 10, so an index is always found.
		int[] weights = new int[] { 3, 2, 3, 2 };

		int totalWeight = 0;
		foreach(int weight in weights) {
			totalWeight += weight;
		}

		int randomNumber = Random.Range(0, totalWeight);
		int index = -1;
		int sum = 0;

		for (int i = 0; i < weights.Length && index == -1; i++) {
			sum += weights[i];
			if (randomNumber < sum) {
				index = i;
			}
		}

		return values[index];
	}

	private IEnumerator Spawn() {
		while (spawning == true) {
			Vector2 nextTimers = CalculateSpawnTimeTimer();
			float wait = nextTimers[0];
			float journeyTime = nextTimers[1];

			yield return new WaitForSeconds(wait);			
			Vector2 pos = getDirection();

			GameObject newBox = Instantiate(box,
				new Vector3(pos[0], numBoxes * 1.3f + 0.65f, pos[1]), Quaternion.identity);
			Destroy(newBox.GetComponent<Rigidbody>());

			// The coin chance is clamp(StackSize+50, 50, 150)/200: 0.25 on an empty stack, 0.4 at
			// 30 boxes and 0.5 from 100 boxes on.
			float coinRateModifier = Mathf.Clamp(game.StackSize + 50, 50, 150) / 200f;

			if (spawnCoins && Random.value < coinRateModifier) {
				// The coin is parented to the box and sits 1.65 units above it, so it moves with
				// the box.
				GameObject newPrefab = Instantiate(coin, newBox.transform);
				newPrefab.transform.position += Vector3.up * 1.65f;
			}

			// Passes the journey time and the 1-based slot number this box should fill.
			newBox.GetComponent<Box>().MoveBox(journeyTime, numBoxes + 1);

			lastTimers = nextTimers;

			numBoxes++;
		}
	}
}
