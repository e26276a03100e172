/*
 * Fills the sibling Text component with one of two strings, chosen by the saved language
 * preference when the object starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class LangText : MonoBehaviour
{
	public string eng_text;
	public string rus_text; 

	void Start ()
    {
        SetText();
    }

    void Update ()
    {}

    public void SetText()
    {
		// With no saved key, English is used. A saved value other than RUS or ENG leaves the text
		// unchanged.
		if(PlayerPrefs.HasKey("Language"))
		{
			if(PlayerPrefs.GetString("Language")=="RUS")
			{
				gameObject.GetComponent<Text>().text = rus_text;
			}
			if(PlayerPrefs.GetString("Language")=="ENG")
			{
				gameObject.GetComponent<Text>().text = eng_text;
			}
		}
		else
		{
			gameObject.GetComponent<Text>().text = eng_text;
		}
    }
}
