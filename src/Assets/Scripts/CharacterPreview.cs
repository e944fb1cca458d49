/*
 * Animates a skin preview in the character menu. It bobs vertically with a per-skin phase, grows
 * and spins while selected, and dips slightly while pressed. On Reveal it shakes around its
 * position with Perlin noise for half a second while particles play. Select and UnSelect toggle
 * the outline, and UnSelect restores scale and rotation.
 */
using UnityEngine;

public class CharacterPreview : MonoBehaviour {

	private bool selected = false;
	private GameObject outline;
	private bool touched;

	private Vector3 originalScale = Vector3.one;
	private Quaternion originalRotation = Quaternion.identity;
	private float originalY;

	private float outlineScale = 1.0f;
	private float swayPhase;

	private bool revealing = false;
	private float revealTimer;
	private float revealXPhase;
	private float revealYPhase;
	private Vector3 revealPosition;

    public ParticleSystem revealParticles;

	// Use this for initialization
	void Start () {
		originalScale = this.transform.localScale;
		originalRotation = this.transform.localRotation;

		outline = transform.Find ("outline").gameObject;
		outline.SetActive (false);

		originalY = transform.localPosition.y;
		int skin = GetComponent<CharacterLook> ().skin;
		// The phase is (skin % 3 + skin / 3) * PI/5 with integer division, so neighbouring
		// previews bob out of step. For example, skin 4 gives (1 + 1) * PI/5.
		swayPhase = (skin % 3) * Mathf.PI / 5 + (skin / 3) * Mathf.PI / 5;
	}

	// Update is called once per frame
	void Update () {
		float shrink = 1.0f; //start at 1

		if (selected) {
			transform.Rotate (Vector3.up, Time.deltaTime * 180.0f, Space.Self);

			shrink = 1.2f;
			// The outline grows at 2 per second from 1 up to 1.2 while selected; UnSelect sets it
			// back to 1.
			outlineScale = Mathf.Clamp(outlineScale + Time.deltaTime * 2, 1, 1.2f);
		}

		if (touched) {
			// Pressing multiplies the scale by 0.95, so a selected preview shows 1.2 * 0.95 =
			// 1.14.
			shrink *= 0.95f;
		}

		this.GetComponent<Transform>().localScale = originalScale * shrink;
		outline.transform.localScale = new Vector3 (outlineScale, outlineScale, outlineScale);

		// Releasing the mouse anywhere ends the press, not only over this preview.
		if (!Input.GetMouseButton (0)) {
			touched = false;
		}

		// The bob has an amplitude of 7 at 4 rad/s of real time, so it keeps moving when timeScale
		// is 0.
		transform.localPosition = new Vector3(transform.localPosition.x, originalY + 7.0f*Mathf.Sin(Time.realtimeSinceStartup * 4.0f + swayPhase), transform.localPosition.z);
	
		if (revealing) {
			// The timer runs at double speed, so the shake lasts half a second.
			revealTimer += Time.deltaTime * 2.0f;
			if (revealTimer > 1.0f) {
				revealing = false;
				revealTimer = 1.0f;
			}

			float noiseSample = revealTimer * 2.5f;
			// The shake amplitude follows a raised cosine from 0 up to 60 and back. revealTimer
			// 0.5 gives (0.5 + 0.5) * 60 = 60, and at 1 it is 0, so the shake ends exactly at
			// revealPosition.
			float noiseFactor = (0.5f - 0.5f * Mathf.Cos( Mathf.Pow( 1.0f - revealTimer, 1) * 2 * Mathf.PI)) * 60.0f;
			// PerlinNoise values near 0..1 are remapped to -1..1. The random phases chosen in
			// Reveal give each reveal its own path.
			float noiseX = noiseFactor * (Mathf.PerlinNoise(noiseSample, revealYPhase) * 2 - 1);
			float noiseY = noiseFactor * (Mathf.PerlinNoise(revealXPhase, noiseSample) * 2 - 1);

			Vector3 tempVec = revealPosition;
			tempVec.x += noiseX;
			tempVec.y += noiseY;
			transform.localPosition = tempVec;
		}
	}

	public void OnMouseOver()
	{
		if (Input.GetMouseButtonDown(0)) {
			touched = true;	
		}
	}

	public void OnMouseExit()
	{
		touched = false;
	}

    public void Select()
    {
        selected = true;
        outline.SetActive(true);
    }

    public void UnSelect()
    {
        selected = false;
        transform.localScale = originalScale;
        transform.localRotation = originalRotation;
        outline.SetActive(false);
        outlineScale = 1.0f;
    }

	public void Reveal() {
		revealing = true;
		revealTimer = 0.0f;
		revealPosition = transform.localPosition;
		revealXPhase = UnityEngine.Random.Range(0.0f, 1.0f);
		revealYPhase = UnityEngine.Random.Range(0.0f, 1.0f);

        revealParticles.Play();
	}
}
