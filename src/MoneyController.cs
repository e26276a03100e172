using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pays a fight's reward and shows the new sum.
/// </summary>
public class MoneyController : MonoBehaviour
{
    public static MoneyController instance;

    public int currentWinCount;
    public Text MoneyText;

    private void Awake()
    {
        instance = this;
        MoneyText.text = Saver.money.ToString();
    }

    public void winMoneyAnim()
    {
        Saver.AddMoney(currentWinCount);
        MoneyText.text = Saver.money.ToString();
    }
}
