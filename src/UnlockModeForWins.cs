using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Locks a mode button until the player has won enough fights.
/// </summary>
public class UnlockModeForWins : MonoBehaviour
{
    public int WinsNeeded;
    public GameObject LockPanel;
    public Text LockText;

    // MainMenu_manager.Awake refreshes the locks before it counts a fight's win, so they are
    // refreshed again once the menu is awake.
    void Start()
    {
        UpdateUI();
    }

    public void UpdateUI()
    {
        LockPanel.SetActive(Saver.WinsCount < WinsNeeded);
        LockText.text = LocalizationManager.GetTermTranslation("MenuTexts/wins_to_unlock") + WinsNeeded;
    }
}
