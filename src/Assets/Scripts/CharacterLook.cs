/*
 * Picks a texture for a character model from its skin index and applies it to the mesh under the
 * "char64" child. Unlocked skins use their own texture. Locked bought skins show the egg or
 * purchase texture, available achievement skins show the achievement texture, and other
 * achievement skins show the shop texture.
 */
using UnityEngine;

public class CharacterLook : MonoBehaviour {
	public int skin;
	// Use this for initialization
	void Awake () {
		UpdateSkin ();
	}

	public void UpdateSkin () {
		// This stays "error" if a locked skin is neither Skin.Buy nor Skin.Ach.
		string characterSkin = "error";


        if (GameData.Skins.Unlocked(skin))
		{
			characterSkin = GameData.Skins.Data (skin).Texture;
		}
		else
		{
            if (GameData.Skins.Data(skin) is Skin.Buy)
			{
                if (GameData.Skins.Data(skin).IsEaster())
                {
                    characterSkin = "c_egg";
                }
				else
                {
                    characterSkin = "c_purchase";
                }
			}
            else if (GameData.Skins.Data(skin) is Skin.Ach)
            {
                if (GameData.Skins.Data(skin).IsAvailable())
                {
                    characterSkin = "c_achievement";
                    // Also notifies the menu controller. DontRequireReceiver avoids an error if no
                    // component handles the message.
                    GameObject.FindGameObjectWithTag("MenuController").SendMessage("NewAchievementAquired", SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    characterSkin = "c_shop";
                }
            }
		}
        GameObject mesh = transform.Find("char64").gameObject.GetComponentInChildren<MeshRenderer>().gameObject;
        mesh.GetComponent<Renderer>().material.SetTexture("_MainTex", Resources.Load<Texture> ("Textures/" + characterSkin));
	}
}
