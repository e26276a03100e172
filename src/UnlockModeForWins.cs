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

    public void UpdateUI()
    {
        LockPanel.SetActive(Saver.WinsCount < WinsNeeded);
        LockText.text = LocalizationManager.GetTermTranslation("MenuTexts/wins_to_unlock") + WinsNeeded;
    }
}
