/*
 * Fills the new-fighter popup with the fighter's avatar from the avatarSelect bundle and its
 * localized name. AssetBundles_Manager must have loaded its bundles before SetSkin is called.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The new-fighter popup: the fighter's avatar and name.
/// </summary>
public class PopUpBoxer : MonoBehaviour
{
    public static PopUpBoxer instance;

    public Image Avatar;
    public Text CharName;

    private void Awake()
    {
        instance = this;
    }

    public void SetSkin(int skinNo)
    {
        Avatar.sprite = AssetBundles_Manager.instance.avatarSelect.LoadAsset<Sprite>("Assets/InBundles/avatarSelect/avatar" + skinNo + ".png");
        CharName.text = LocalizationManager.GetTermTranslation("Characters/char" + skinNo);
    }
}
