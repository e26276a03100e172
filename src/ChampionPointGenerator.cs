/*
 * Fills one entry of the championship fight list: the localized battle-number label followed by
 * the number, the skin's name, and its small avatar sprite loaded from the asset bundle by
 * skinLoadNum.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChampionPointGenerator : MonoBehaviour
{
    [SerializeField] private Text fightNumber;
    [SerializeField] private Text skinName;
    [SerializeField] private Image skinImage;

    public GameObject fightLabel;
    public GameObject redX;

    public void createItem(int fightNumber, string skinName, int skinLoadNum)
    {
        this.fightNumber.text = I2.Loc.LocalizationManager.GetTermTranslation("MenuTexts/champ_battle_number") + fightNumber;
        this.skinName.text = skinName;
        skinImage.sprite = AssetBundles_Manager.instance.avatarSmall.LoadAsset<Sprite>("Assets/InBundles/avatars/avatar" + skinLoadNum + ".png");
    }
}
