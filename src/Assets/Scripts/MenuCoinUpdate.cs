using UnityEngine;
using UnityEngine.UI;

public class MenuCoinUpdate : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Adds this round's coins, because they reach the store only at EndRound.
		string c = "" + (GameData.Statistics.Credits + GameData.Statistics.Round.Credits);
		this.GetComponent<Text>().text = c;
	}
}
