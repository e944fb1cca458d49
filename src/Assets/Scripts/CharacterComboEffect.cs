using UnityEngine;

public class CharacterComboEffect : MonoBehaviour {

    public ParticleSystem p1;
    public ParticleSystem p2;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Starts both particle systems together.
    /// </summary>
    public void Play()
    {
        p1.Play();
        p2.Play();
    }
}
