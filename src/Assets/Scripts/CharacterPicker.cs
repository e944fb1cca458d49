using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CharacterPicker : MonoBehaviour {
	CharacterSelectController csc;
	// Use this for initialization
	void Start () {
        csc = GetComponentInParent<CharacterSelectController>();
    }
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Entry point for UI click events. It passes the picked object to the parent controller found
    /// in Start.
    /// </summary>
    public void CharacterClicked() {
            csc.OnSelect(gameObject);
    }

    public void OnMouseUp() {
        // Check every other form of click happenning in screen space overlay
        if (!EventSystem.current.IsPointerOverGameObject()) {
            csc.OnSelect(gameObject);
        }
    }
}
