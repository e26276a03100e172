/*
 * Shows the championship victory popup: the cup and coin graphic for the given cup index, an
 * optional hero prize with its localized name and portrait, and the coin amount, then activates
 * itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class CongratsChamp : MonoBehaviour
{
    public GameObject[] cups;
    public GameObject[] coins;
    
    public GameObject hero;
    public Image heroSkin;
    public Text heroText;
    public Text moneyText;

    public void ShowCongrats(int index, int money, int heroId = 0)
    {
        // Only the cup and coin objects at index are switched on; the others keep their current
        // state, and nothing is shown when index is outside the cups array.
        for (int i = 0; i < cups.Length; i++)
        {
            if (i == index)
            {
                cups[index].SetActive(true);
                coins[index].SetActive(true);
            }
        }

        // heroId 0 means no hero prize; otherwise the hero object is shown with that hero.
        if (heroId == 0)
        {
            hero.SetActive(false);
        }
        else
        {
            hero.SetActive(true);
            heroText.text = I2.Loc.LocalizationManager.GetTermTranslation("Characters/char" + heroId);
            heroSkin.sprite = AssetBundles_Manager.instance.avatarSelect.LoadAsset<Sprite>("Assets/InBundles/avatarSelect/avatar" + heroId + ".png");
        }

        moneyText.text = money + I2.Loc.LocalizationManager.GetTermTranslation("MenuTexts/coins");
        gameObject.SetActive(true);
    }
}
