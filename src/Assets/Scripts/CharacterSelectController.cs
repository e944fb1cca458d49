/*
 * Scrolls the character list with drags and keeps it sliding with decaying speed after release,
 * through a DRAG, SLIDE and NONE state machine run in Update. It also keeps one character
 * highlighted. Clicks reach OnSelect, which hands the choice to CharacterSelector. After a
 * purchase, CharacterSelector calls UpdateSkins on this GameObject to refresh every preview.
 */
using UnityEngine;

public class CharacterSelectController : MonoBehaviour {
    public MenuDrag drag;
	public RectTransform characterListRect;
	public MenuPageSwitch page;
	public CharacterSelector selector;
	private Vector3 origo;
	private float dragSpeed;
    private float dragSpeedDelta;
    private float lastPosition;
	private GameObject selected;

    private enum DragState {
        DRAG,
        SLIDE,
        NONE
    }

    private DragState dragged = DragState.NONE;
	private bool dragMotion;
    // Use this for initialization
    void Start() {
        origo = characterListRect.localPosition;
        lastPosition = origo.y;
    }

    private Vector3 setNewPosition(Vector3 pos) {
        Vector3 newPos = pos;
        // The list's local y stays between -960 and 6700, and both drag and slide positions pass
        // through here.
        newPos.y = Mathf.Clamp(newPos.y, -960, 6700);
        characterListRect.localPosition = newPos;

        return newPos;
    }

    void Update() {
        if (page.Page == MenuPageSwitch.Pages.CHARACTER && drag.Drag) {
			dragged = DragState.DRAG;

            // During a drag the position is rebuilt each frame from origo, the position where the
            // drag began, plus the drag offset scaled by 1920, instead of being added to the last
            // frame's position.
            Vector3 newPos = setNewPosition(new Vector3(characterListRect.localPosition.x, origo.y + drag.DragVector.y * 1920, 0));
            dragSpeed = newPos.y - lastPosition;
            dragSpeedDelta = Time.deltaTime;
            lastPosition = newPos.y;
        } else if (dragged == DragState.DRAG) {
			dragged = DragState.SLIDE;
            // origo becomes the release position, so the slide continues from where the drag
            // stopped.
            origo = characterListRect.localPosition;
        } else if (Input.GetMouseButton(0)) {
            dragged = DragState.NONE;
        }

        if (dragged == DragState.SLIDE) {
            dragSpeed *= 0.95f;
            // dragSpeed is the distance of the last drag frame and dragSpeedDelta is that frame's
            // length, so this rescales the distance to the current frame: 40 units over 0.02 s,
            // decayed to 38, gives 19 units in a 0.01 s frame.
            float actWay = dragSpeed / dragSpeedDelta * Time.deltaTime;
            origo = setNewPosition(new Vector3(origo.x, origo.y + actWay, 0));
        }

        // Until something is selected, the child showing the stored current skin is highlighted.
        if (!selected) {
            CharacterLook[] cls = GetComponentsInChildren<CharacterLook>();

            foreach (CharacterLook cl in cls) {
                if (cl.skin == GameData.Skins.Current()) {
                    cl.GetComponent<CharacterPreview>().Select();
                    selected = cl.gameObject;
                }
            }
        }
    }

    void OnEnable() {
        CharacterLook[] cls = GetComponentsInChildren<CharacterLook>();
        GameObject.FindGameObjectWithTag("MenuController").SendMessage("HideNewAchievement", SendMessageOptions.DontRequireReceiver);
        foreach (CharacterLook cl in cls) {
            cl.UpdateSkin();
        }

        BroadcastMessage("BuyUpdate", SendMessageOptions.DontRequireReceiver);
    }

    public void OnSelect(GameObject c) {
		// Clicks arriving while the list is being dragged are ignored.
		if (dragged == DragState.DRAG) {
			return;
		}
        CharacterSelector.Selection selType = selector.CharacterSelected(c.GetComponentInChildren<CharacterLook>().skin);

        if (selected != c && selType != CharacterSelector.Selection.Failure) {
            if (selected) {
            selected.GetComponentInChildren<CharacterPreview>().UnSelect();
            }
            selected = c;
            selected.GetComponentInChildren<CharacterPreview>().Select();

            selector.CharacterSelected(c.GetComponentInChildren<CharacterLook>().skin);

            if (selType == CharacterSelector.Selection.Purchase) {
                selected.GetComponentInChildren<CharacterPreview>().Reveal();
            }
        }
    }

    public void UpdateSkins() {
        OnEnable();
    }
}
