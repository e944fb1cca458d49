/*
 * Drives the player character. A key press during the game state starts a jump whose height
 * follows jumpCurve over jumpLength seconds. Each frame an overlap box against the "box" layer
 * decides whether the character landed on a box or was hit by one. A landing stacks the box, snaps
 * the character on top and resolves the box's coins, adding credits for touched ones. A hit calls
 * Die, which frees and launches the rigidbody, and two seconds later Game is told the round is
 * over. Reset restores the frozen, animated state for a new round.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Character : MonoBehaviour {
    public Animator anims;

	/// <summary>
	/// Seconds since death. It counts up to 2 and then stops, so GameRoundOver is called once per
	/// death.
	/// </summary>
	private float deadTimer;
	private bool dead = false;
	/// <summary>
	/// Position at the end of the previous Update. A box counts as landed on only if the character
	/// was above its top last frame.
	/// </summary>
	Vector3 lastPosition = Vector3.zero;
	AudioSource audioSource;

	public Game game;

	public AnimationCurve jumpCurve;
    public float jumpLength;
    public AnimationCurve boast1;

    public CharacterComboEffect comboEffect;
    public GameObject jumpEffect;

    /// <summary>
    /// Normalized jump progress from 0 to 1, advanced by deltaTime / jumpLength.
    /// </summary>
    private float jumpTime;
	private float jumpStart;

	private bool isJumping = false;

    /// <summary>
    /// Set through combo(); it selects the trick animation for the next jump.
    /// </summary>
    private int comboPoints;

    public GameObject startCube;

    List<AudioClip> jumpAudios = new List<AudioClip>();
    List<AudioClip> landAudios = new List<AudioClip>();
    List<AudioClip> landNoComboAudios = new List<AudioClip>();
    List<AudioClip> deathAudios = new List<AudioClip>();
    List<AudioClip> comboJumpAudios = new List<AudioClip>();
    SoundFxHandler soundFxHandler;

    void Awake()
    {
        // The current skin is applied in Awake so the model is textured before the first frame.
        GetComponentInChildren<CharacterLook>().skin = GameData.Skins.Current();
        GetComponentInChildren<CharacterLook>().UpdateSkin();
        soundFxHandler = GetComponent<SoundFxHandler>();
    }

    // Use this for initialization
    void Start () {
        audioSource = GetComponent<AudioSource>();

        // Each sound list is loaded from Resources/Sounds with one name per array. Each list
        // therefore holds one clip, and the random picks below always take index 0.
        string[] audios = { "jump5" };
        foreach (string a in audios)
        {
            AudioClip audio = Resources.Load<AudioClip>("Sounds/" + a);
            jumpAudios.Add(audio);
        }

        string[] landAudioStringArray = { "land2" };
        foreach (string a in landAudioStringArray)
        {
            AudioClip audio = Resources.Load<AudioClip>("Sounds/" + a);
            landAudios.Add(audio);
        }

        string[] landNoComboAudioStringArray = {"land_nocombo2"};
        foreach (string a in landNoComboAudioStringArray)
        {
            AudioClip audio = Resources.Load<AudioClip>("Sounds/" + a);
            landNoComboAudios.Add(audio);
        }

        string[] deathAudioStringArray = { "death2" };
        foreach (string a in deathAudioStringArray)
        {
            AudioClip audio = Resources.Load<AudioClip>("Sounds/" + a);
            deathAudios.Add(audio);
        }

        string[] comboJumpAudioStringArray = { "sfx_sounds_interaction18" };
        foreach (string a in comboJumpAudioStringArray)
        {
            AudioClip audio = Resources.Load<AudioClip>("Sounds/" + a);
            comboJumpAudios.Add(audio);
        }

        // The intro pan plays until StartGame switches to Idle.
        anims.Play("StartPan");
    }

    public void StartGame()
    {
        anims.Play("Idle");
        Jump();

        startCube.GetComponent<BoxAppear>().StartGame();
    }

    void Jump()
	{
        jumpTime = 0.0f;
		// Jump height is measured from the y at take-off, so a jump from a higher box rises from
		// there.
		jumpStart = this.transform.position.y;

		isJumping = true;

        // Thresholds are checked highest first: 5+ plays the backflip, 4 the barrel roll and 3 the
        // combo animation. Below 3, no trick animation is started.
        if (comboPoints >= 5)
        {
            anims.Play("Backflip");
        }

        else if (comboPoints >= 4)
        {
            anims.Play("Barrelroll");
        }
        else if (comboPoints >= 3)
        {
            anims.Play("Combo");
        }
        if (soundFxHandler.SoundFXEnabled)
        {
            audioSource.PlayOneShot(jumpAudios[UnityEngine.Random.Range(0, jumpAudios.Count)]);
        }
    }

    void Update()
	{
		if (!dead) {

            if (game.CurrentGameState == GameState.game) {
				// A new jump starts only after the previous one has ended, either by running out
				// its time or by landing on a box.
				if (Input.anyKeyDown == true && isJumping == false) {
					Jump ();
				}
			}

			//move parabolically
			if (isJumping && !dead) {
				jumpTime += Time.deltaTime / jumpLength;
				// Reaching the end of the curve ends the jump, and the clamp keeps the last sample
				// at exactly 1.
				if (jumpTime >= 1.0f) {
					isJumping = false;
                    if (soundFxHandler.SoundFXEnabled)
                    {
                        audioSource.PlayOneShot(landAudios[UnityEngine.Random.Range(0, landAudios.Count)]);
                    }

                }
                jumpTime = Mathf.Clamp(jumpTime, 0.0f, 1.0f);
                // Only y follows the curve; the two-argument constructor sets z to 0.
                transform.position = new Vector3 (transform.position.x, jumpStart + jumpCurve.Evaluate(jumpTime));
			}

			//check if we intersect with a box
			Collider[] colliders = Physics.OverlapBox(transform.position + Vector3.up, new Vector3(1, 1, 1),
				Quaternion.identity, LayerMask.GetMask("box"));

			foreach (var collider in colliders) {
				float height = collider.gameObject.GetComponent<BoxCollider> ().size.y / 2;
				// The character has landed if last frame's y was above the box top (centre plus
				// half the collider height). For example, a box at y 3 with size.y 1 needs
				// lastPosition.y over 3.5.
				if (lastPosition.y > collider.gameObject.transform.position.y + height) {
					//it's a stack!
					Box box = collider.gameObject.GetComponent<Box>();
					box.Stack ();

					// Puts the feet on the box top and ends the jump, so the next key press can
					// start another.
					transform.position = new Vector3(transform.position.x, collider.gameObject.transform.position.y + height);
					isJumping = false;

                    // A combo of 0 plays the no-combo landing clip; otherwise the regular landing
                    // clip plays.
                    if (game.CurrentCombo == 0)
                    {
                        if (soundFxHandler.SoundFXEnabled)
                        {
                            audioSource.PlayOneShot(landNoComboAudios[UnityEngine.Random.Range(0, landNoComboAudios.Count)]);
                        }
                    } else
                    {
                        if (soundFxHandler.SoundFXEnabled)
                        {
                            audioSource.PlayOneShot(landAudios[UnityEngine.Random.Range(0, landAudios.Count)]);
                        }
                    }

                    // The box's own coins are matched against coins overlapping the character.
                    // Each match flies to the menu counter and adds one credit, and the rest play
                    // the miss effect.
                    CoinCollect[] coins = box.GetComponentsInChildren<CoinCollect>();
                    List<BoxCollider> boxColliders = new List<BoxCollider>();
                    foreach (CoinCollect coin in coins)
                    {
                        BoxCollider bcoin = coin.GetComponentInChildren<BoxCollider>();
                        boxColliders.Add(bcoin);
                    }

                    Collider[] touchedCoins = Physics.OverlapBox(transform.position + Vector3.up, new Vector3(1, 1, 1), Quaternion.identity, LayerMask.GetMask("coin"));
                    List<BoxCollider> touchedColliders = new List<BoxCollider>();
                    foreach (Collider collider2 in touchedCoins)
                    {
                        BoxCollider bcoin = collider2.GetComponent<BoxCollider>();
                        touchedColliders.Add(bcoin);
                    }

                    foreach (BoxCollider boxCollider in boxColliders)
                    {
                        if (touchedColliders.Contains(boxCollider))
                        {
                            // Moving the coin to layer 0 takes it off the "coin" layer, so later
                            // overlap checks on that mask skip it.
                            boxCollider.gameObject.layer = 0;
                            boxCollider.transform.parent.GetComponent<CoinCollect>().Collect(true, this.transform);

                            game.Credits += 1;
                        }
                        else
                        {

                            boxCollider.gameObject.layer = 0;
                            boxCollider.transform.parent.GetComponent<CoinCollect>().Collect(false, this.transform);

                        }
                    }
                }
                else if (transform.position.y <= collider.gameObject.transform.position.y)
                {
					Die (collider.gameObject.transform.position);
                }
                
            }
			// Stored after the checks so the next frame compares against this frame's position.
			lastPosition = this.transform.position;
		} else {
			if (deadTimer < 2) {

				deadTimer += Time.deltaTime;
				// After two seconds of tumbling, Game is told the round is over.
				if (game != null && deadTimer >= 2) {
					game.GameRoundOver ();
				}
			}
		}
	}

	/// <summary>
	/// Disables the animator so physics owns the pose and removes all rigidbody constraints. It
	/// then pushes the body away from p and upward, enables gravity, and stops spawning.
	/// </summary>
	void Die(Vector3 p) {

        anims.enabled = false;
		dead = true;
		// This is the direction from the box to the character, so the push sends the character
		// away from the box.
		Vector3 centerOfBox = transform.position - p;
		GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.None;
		GetComponent<Rigidbody>().AddForceAtPosition ((centerOfBox).normalized * 20, p, ForceMode.VelocityChange);

		GetComponent<Rigidbody>().AddForce (Vector3.up * 15, ForceMode.VelocityChange);
		GetComponent<Rigidbody> ().useGravity = true;
        if (soundFxHandler.SoundFXEnabled)
        {
            audioSource.PlayOneShot(deathAudios[UnityEngine.Random.Range(0, deathAudios.Count)]);
        }
		Camera.main.GetComponent<CameraMover> ().PlayerDied ();

		game.StopSpawn ();
	}

    public void ReadyToStack()
    {
    }

	/// <summary>
	/// Undoes Die: it re-enables animation, clears velocities, refreezes the body, turns gravity
	/// off, restores the character layer and moves the camera straight to the stack height.
	/// </summary>
	public void Reset(Vector3 pos) {
		anims.enabled = true;
		deadTimer = 0;
		isJumping = false;
		dead = false;
		lastPosition = Vector3.zero;
		transform.position = pos;
        transform.rotation = Quaternion.identity;
		GetComponent<Rigidbody> ().velocity = Vector3.zero;
		GetComponent<Rigidbody> ().angularVelocity = Vector3.zero;
		// All position axes are frozen, so movement comes only from setting transform.position
		// directly.
		GetComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
		GetComponent<Rigidbody> ().useGravity = false;
		gameObject.layer = LayerMask.NameToLayer ("character");
        Camera.main.GetComponent<CameraMover>().ResetOnStack();
	}

	void OnCollisionEnter(Collision collision)
	{
	}

    public void combo(int combo)
    {
        comboPoints = combo;
    }
}
