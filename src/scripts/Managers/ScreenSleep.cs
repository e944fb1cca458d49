using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenSleep : MonoBehaviour {
	// Start is called before the first frame update
	void Start() {
		// This is a global screen setting, so it stays in effect after this object is gone.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
}
