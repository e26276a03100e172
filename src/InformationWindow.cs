/*
 * Shows the window with a localized term, using font size 42 for one term and 55 otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class InformationWindow: MonoBehaviour
{
    public Localize info;
    public Text infoText;
    
    public void ShowInfo(string term)
	{
		info.SetTerm(term);
		infoText.fontSize = (string.Equals(term, "MenuTexts/infoProfiChest")) ? 42 : 55;
		gameObject.SetActive(true);
	}
}
