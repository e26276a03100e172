/*
 * Returns to the main menu with a button sound, clearing the new-achievement flag only when
 * leaving the Achievements scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadMainScene : MonoBehaviour 
{
	public void LoadMainMenu()
	{
		AudioPlayer.Instance.PlayButtons();
		if(SceneManager.GetActiveScene().name == "Achievements" && PlayerPrefs.HasKey("NewAchievement"))	
			PlayerPrefs.DeleteKey("NewAchievement");
		
		SceneManager.LoadScene("MainMenu");
	}
}
