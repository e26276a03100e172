/*
 * On each activation, fills the resume-championship popup from Saver: the championship skin's name
 * and versus avatar, and the cup name, whose term numbering starts at 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinueChampPopup : MonoBehaviour
{
    public Image Avatar;
    public Text CharName;
    public Text ChampName;
    public Text FightCount;
    
    private void OnEnable()
    {
        CharName.text = I2.Loc.LocalizationManager.GetTermTranslation("Characters/char" + Saver.championSkinNum);
        ChampName.text = I2.Loc.LocalizationManager.GetTermTranslation("MenuTexts/champ_name" + (Saver.championSetNum + 1));
        // The displayed fight is the kill count plus one, which is the next fight to be played.
        FightCount.text = I2.Loc.LocalizationManager.GetTermTranslation("MenuTexts/champ_battle_number") + (Saver.championCountKill + 1);

        Avatar.sprite = AssetBundles_Manager.instance.avatarsVS.LoadAsset<Sprite>("Assets/InBundles/avatarVersus/avs_" + Saver.championSkinNum + ".png");
    }
}
