using UnityEngine;

public class CharacterPreviewList : MonoBehaviour {
	public GameObject charPreview;

	// Use this for initialization
	void Start () {
		CreatePreviews ();
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void CreatePreviews () {
		// Six previews are placed 3 units apart along the +x, -z diagonal.
		for (int i = 0; i < 6; ++i) {
			Instantiate(charPreview, new Vector3(i*3, 0, -i*3), Quaternion.identity);
		}
	}
}
