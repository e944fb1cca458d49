/*
 * Animates a coin after the character lands on its box. Collect(true) sends it, shrinking to half
 * size, from just above the character to the "MenuCoin" object. Collect(false) detaches it, plays
 * the miss effects and sets a target three units above it. In both cases Update follows moveCurve2
 * with t in seconds and destroys the coin after one second.
 */
using UnityEngine;
using System.Collections.Generic;

public class CoinCollect : MonoBehaviour {

	private Transform target;
	private float t = 0.0f;

	private AudioSource audioSource;

	private Vector3 collectStartScale;
	private bool useScaler = false;
	public AnimationCurve moveCurve;
	public AnimationCurve moveCurve2;

	Vector3 collectStartPosition;
    Transform characterTransform;
    SoundFxHandler soundFxHandler;


    List<AudioClip> audios = new List<AudioClip>();

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        soundFxHandler = GetComponent<SoundFxHandler>();
        // Index 0 is the success clip and index 1 the failure clip, as Collect uses them.
        string[] audioNames = { "coin_success3", "coin_failure2" };
        foreach (string a in audioNames)
        {
            AudioClip audio = Resources.Load<AudioClip>("Sounds/" + a);
            audios.Add(audio);
        }
    }
	// Update is called once per frame
	void Update () {
		if (target != null) {
			t += Time.deltaTime;
			float b = moveCurve2.Evaluate(t);
            // While a character is set, the start point is re-read every frame 1.85 units above
            // it, so the coin leaves from the moving character. In the miss case it stays at the
            // detach position.
            if (characterTransform)
            {
                collectStartPosition = characterTransform.transform.position + Vector3.up * 1.85f;
            }
			transform.position = Vector3.Lerp (collectStartPosition, target.position, b);

			if (useScaler) {
				transform.localScale = Vector3.Lerp (collectStartScale, new Vector3 (0.5f, 0.5f, 0.5f), b);
			}
			
			// t counts seconds, so the coin is destroyed just over one second after Collect.
			if (t > 1) {
				Destroy (this.gameObject);
			}
		}
	}

    public void Collect(bool collide, Transform _characterTransform)
    {
        if (collide)
        {
            if (soundFxHandler.SoundFXEnabled)
            {
                audioSource.PlayOneShot(audios[0]);
            }
            collectStartScale = transform.localScale;
            characterTransform = _characterTransform;
            useScaler = true;
            // Detaching keeps the world position, so the coin no longer moves with its box.
            transform.SetParent(null, true);
            target = GameObject.Find("MenuCoin").GetComponent<Transform>();
        }
        else
        {
            if (soundFxHandler.SoundFXEnabled)
            {
                audioSource.PlayOneShot(audios[1]);
            }
            transform.SetParent(null, true);
            GameObject o = new GameObject();

            // The new empty object is parented with local placement and translated 3 up in its own
            // space. It sits three units above the coin and, as a child, moves along with it.
            target = o.GetComponent<Transform>();
            target.transform.SetParent(gameObject.transform, false);
            target.transform.Translate(Vector3.up * 3);
            collectStartScale = transform.localScale;
            collectStartPosition = transform.position;
            GetComponentInParent<ParticleSystem>().Play();
            GetComponentInParent<CoinRotate>().stopRotate();
            GetComponentInChildren<CoinScaler>().hide();
        }
	}
}
