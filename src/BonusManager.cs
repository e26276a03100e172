using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bonus icon with the count of bonuses waiting, and the bonus panel.
/// </summary>
public class BonusManager : MonoBehaviour
{
    public static BonusManager instance;

    public GameObject BonusIcon;
    public Text BonusCount;
    public GameObject BonusUI;

    private void Awake()
    {
        instance = this;
        UpdateBonusIcon();
    }

    public void UpdateBonusIcon()
    {
        BonusIcon.SetActive(Saver.BonusToShow > 0);
        BonusCount.text = Saver.BonusToShow.ToString();
    }

    public void CloseBonusUI()
    {
        BonusUI.SetActive(false);
    }
}
