/*
 * Styles a shop entry for the skin of its child CharacterLook, using the challenge color for
 * achievement skins and the buy color otherwise. Unlocked skins hide both panels. Locked
 * achievement skins show the achievement's progress on a slider, with the fill turning
 * achievedColor at 1 or more. Locked purchasable skins show the price. BuyUpdate reruns Start to
 * refresh the entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterBuy : MonoBehaviour {

	private int skin;

    public GameObject pricePanel;
    public GameObject achPanel;

    public Color buyColor;
    public Color challengeColor;
	public Color achievedColor;

	public Image achievementFill;

    public Text price;

	// Use this for initialization
	void Start () {
		skin = this.GetComponentInChildren<CharacterLook> ().skin;
        if (GameData.Skins.Data(skin).IsAchievement())
        {
            this.GetComponent<Image>().color = challengeColor;
        }
        else
        {
            this.GetComponent<Image>().color = buyColor;
        }
        

        if (GameData.Skins.Unlocked(skin))
        {
            pricePanel.SetActive(false);
            achPanel.SetActive(false);
        }
        else
        {
            // The price panel is switched on here, but each branch below sets it again, so the
            // branch decides its final state.
            pricePanel.SetActive(true);

            if (GameData.Skins.Data(skin).IsAchievement())
            {
                pricePanel.SetActive(false);
                achPanel.SetActive(true);

                achPanel.GetComponentInChildren<Slider>().value = GameData.Achievements.Data(GameData.Skins.Data(skin).Achievement).Progress();
                if(GameData.Achievements.Data(GameData.Skins.Data(skin).Achievement).Progress() >= 1.0)
                {
                    achievementFill.color = achievedColor;
                }
            }
            else
            {
                pricePanel.SetActive(true);
                achPanel.SetActive(false);

                price.text = GameData.Skins.Data(skin).Price.ToString();
            }
        }
    }

    public void BuyUpdate () {
        Start();
	}

	// Update is called once per frame
	void Update () {
	
	}
}
