using UnityEngine;

/** Initializes a small animation that creates particle effects when a box achieves a perfect state */
public class ParticleFx : MonoBehaviour {
	public GameObject particlePrefabSmall;
	public GameObject particlePrefabMedium;
	public GameObject particleBigSquare;

	float time = 0f;
	public enum WinType {Small, Medium, Big}

	// Start is called before the first frame update
	void Start() {

	}

	// Instantiates prefab animations in a circle around the players perfect box, and random orientation / time
	public void addParticles(WinType winType) {

		// Add the circle of small particles
		Quaternion particleRotation = Quaternion.AngleAxis(90, Vector3.right);
		// Places four small particles at 90° steps on a unit circle in the XZ plane. For example,
		// i = 1 gives angle 0.25, position (0, 0, -1) and a yaw of 90°.
		for (int i = 0; i < 4; i++) {
			
			float angle = 1.0f / 4 * i;
			Vector3 pos = new Vector3(Mathf.Cos(2 * Mathf.PI * angle), 0, -Mathf.Sin(2 * Mathf.PI * angle));
			float rot = angle * 360;
			// Each particle is yawed about Y by its own angle, on top of the shared 90° tilt about
			// X.
			GameObject smallParticle = Instantiate(particlePrefabSmall, pos, Quaternion.AngleAxis(rot, Vector3.up) * particleRotation);
			// Passing false keeps pos as a local offset from this effect's centre.
			smallParticle.transform.SetParent(this.gameObject.transform, false);

		}

		// Add the medium particle burst
		if (winType == WinType.Medium || winType == WinType.Big) {
			GameObject mediumParticle = Instantiate(particlePrefabMedium, Vector3.zero, particleRotation);
			mediumParticle.transform.SetParent(this.gameObject.transform, false);
		}

		// Add the large particle burst
		if (winType == WinType.Big) {
			GameObject bigParticle = Instantiate(particleBigSquare, Vector3.zero, particleRotation);
			bigParticle.transform.SetParent(this.gameObject.transform, false);
			bigParticle.transform.localScale = new Vector3(0.035f, 0.035f, 0.035f);
		}

		// The whole effect is raised after the children are attached, so they move up 0.75 with
		// it.
		transform.Translate(0f, 0.75f, 0f);
	}

	// Update is called once per frame
	void Update() {
		time += Time.deltaTime;


		// After two seconds, delete the particle
		if (time > 2f) {
			Destroy(gameObject);
		}
	}
}
