using UnityEngine;

/// <summary>
/// Opens one offer: the starter pack until it is bought, then the x2 profit, then the loot box.
/// </summary>
public class NewSurprize : MonoBehaviour
{
    public static NewSurprize instance;

    private void Awake()
    {
        instance = this;
    }

    public void ShowPopUps()
    {
        if (!Saver.isStartBought)
        {
            MainMenu_manager.instance.canvStarterPack.SetActive(true);
        }
        else if (!Saver.isSpecX2Bought)
        {
            MainMenu_manager.instance.canvSpec.SetActive(true);
        }
        else
        {
            MainMenu_manager.instance.canvLootBox.SetActive(true);
        }
    }
}
