/*
 * Decides what a tap on a skin does. An owned skin is selected, and an affordable or earned one is
 * bought or claimed. Any other skin is refused. Achievement skins also open the requirement
 * window. After a purchase the player preview changes 0.4 s later and the list's skins are
 * refreshed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterSelector : MonoBehaviour {
	public CharacterLook player;
    public GameObject reqWindow;

    public void Start() {
		HideRequirements();
    }

    public enum Selection {
        Failure,
        Success,
        Purchase
    }

    public Selection CharacterSelected(int i) {
        
        Skin skin = GameData.Skins.Data(i);

        if (GameData.Skins.Data(i).IsAchievement()) {
            ShowRequirements(i);
        }

        // Select succeeds and persists only for an owned skin; otherwise IsAvailable decides
        // between unlocking, which spends the price of a bought skin, and Failure.
        if (!GameData.Skins.Select(i)) {
            if (skin.IsAvailable()) {
                GameData.Skins.Unlock(i);
                SendMessageUpwards("NewPurchase", SendMessageOptions.DontRequireReceiver);
                StartCoroutine(ChangeSkinDelayed(i));
                return Selection.Purchase;
            } else {
                return Selection.Failure;
            }
        }

		ChangePlayerSkin(i);

		return Selection.Success;
    }

    /// <summary>
    /// The 0.4 s wait leaves time for the preview's Reveal before the player's skin and the list
    /// are refreshed.
    /// </summary>
    private IEnumerator ChangeSkinDelayed(int skin) {
        yield return new WaitForSeconds(0.4f);
        ChangePlayerSkin(skin);
        GetComponent<CharacterSelectController>().UpdateSkins();
    }

	private void ChangePlayerSkin(int i) {
		GameData.Skins.Select(i);

		player.skin = i;
		player.UpdateSkin();
	}

	private void HideRequirements() {
        reqWindow.SetActive(false);
	}

	public void ShowRequirements(int i) {
        reqWindow.SetActive(true);
		reqWindow.GetComponent<RequirementWindow>().SetContent(i);
	}
}
