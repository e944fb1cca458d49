/*
 * A popup that shows how a skin is unlocked. SetContent stores the skin index and picks the text
 * by the runtime type of that skin's data. Any left mouse press hides the popup. Unlock unlocks
 * and selects the stored skin when it reports available, then has the parent
 * CharacterSelectController refresh the list.
 */
using UnityEngine;
using UnityEngine.UI;

public class RequirementWindow : MonoBehaviour {

    
    public Text progress;

    /// <summary>
    /// -1 means SetContent has not run yet, and Unlock does nothing in that state.
    /// </summary>
    int skin = -1;

    // Update is called once per frame
    public void Update () {
        if(Input.GetMouseButtonDown(0))
        {
            gameObject.SetActive(false);
        }
	}

    public void SetContent(int i)
    {
        skin = i;

        Skin skinData = GameData.Skins.Data(skin);

        if (skinData is Skin.Buy)
        {
            ShowCreditBuy();
        }
        else
        if(skinData is Skin.Ach)
        {
            ShowAchievement();
        }else
        {
            ShowError();
        }

    }

    void ShowAchievement()
    {
        Skin skinData = GameData.Skins.Data(skin);
        Achievement achievement = GameData.Achievements.Data(skinData.Achievement);
        // The text comes from the achievement whose id the skin data names.
        progress.text = achievement.Desc();
    }

    void ShowError()
    {
        progress.text = "error";
    }
    

    void ShowCreditBuy()
    {
    }

    public void Unlock()
    {

        if (skin != -1)
        {
            Skin skinData = GameData.Skins.Data(skin);

            if (skinData.IsAvailable())
            {
                GameData.Skins.Unlock(skin);
                GameData.Skins.Select(skin);

                GetComponentInParent<CharacterSelectController>().UpdateSkins();
                gameObject.SetActive(false);
            }
        }
    }
}
