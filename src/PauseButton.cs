/*
 * Handles the battle pause and leave buttons. ShowPauseMenu freezes time except in a started PVP
 * match, and ClosePauseMenu restores it. LoadMainMenu logs a leave event to the analytics
 * services. It then opens a confirmation panel for a championship or online PVP, or tears down the
 * battle and loads MainMenu at once. The Reset methods are the confirmed exits: each records a
 * loss and then does the same teardown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class PauseButton : MonoBehaviour
{
	public GameObject PauseMenu;
	public GameObject LeaveChampionshipUI;
    public GameObject LeaveOnlinePVP;

    public void ShowPauseMenu ()
	{
        if (AudioPlayer.Instance != null)
        {
            AudioPlayer.Instance.PlayButtons();
        }
		PauseMenu.SetActive (true);
		if (!Saver.IsStartedPVP)
		{
			// Time is frozen only outside a started PVP match, so an online fight keeps running
			// behind the menu.
			Time.timeScale = 0.0f;
		}
	}

	public void ClosePauseMenu ()
	{
		PauseMenu.SetActive (false);
		// Speed is set back to 1 in every mode, which undoes the freeze from ShowPauseMenu.
		Time.timeScale = 1.0f;
	}

	public void ResetChampionship ()
	{
        if (AudioPlayer.Instance)
        {
            AudioPlayer.Instance.PlayButtons();
        }
		// winFailStatus is set through the static Saver, so the value survives the scene load
		// below.
		Saver.winFailStatus = WinFailStatus.Fail;
		Time.timeScale = 1.0f;
		// The battle singletons are destroyed before the load, and BattleInfo.PreDestroy runs
		// before its object goes.
		if (UIBattle.instance != null)
		{
            Destroy (UIBattle.instance.gameObject);
        }
        if (BattleInfo.instance != null)
        {
			BattleInfo.instance.PreDestroy ();
            Destroy (BattleInfo.instance.gameObject);
        }
        if (BoxerSpriteInfo.instance != null)
        {
            Destroy (BoxerSpriteInfo.instance.gameObject);
        }
        SceneManager.LoadScene ("MainMenu");
    }

    public void ResetOnlinePVP ()
    {
        if (AudioPlayer.Instance)
        {
            AudioPlayer.Instance.PlayButtons();
        }
		// Unlike ResetChampionship, this leaves Time.timeScale alone, since ShowPauseMenu does not
		// lower it while PVP is started.
		Saver.winFailStatus = WinFailStatus.Fail;
		if (UIBattle.instance != null)
        {
            Destroy (UIBattle.instance.gameObject);
        }
        if (BattleInfo.instance != null)
        {
			BattleInfo.instance.PreDestroy ();
            Destroy (BattleInfo.instance.gameObject);
        }
        if (BoxerSpriteInfo.instance != null)
        {
            Destroy (BoxerSpriteInfo.instance.gameObject);
        }
        SceneManager.LoadScene ("MainMenu");
    }

	public void CloseChampUI ()
	{
        if (AudioPlayer.Instance)
        {
            AudioPlayer.Instance.PlayButtons();
        }
		LeaveChampionshipUI.SetActive (false);
	}

	public void LoadMainMenu ()
	{
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Покинул_бой");
        AppMetrica.Instance.ReportEvent("Покинул_бой");
        AppsFlyer.trackRichEvent("Покинул_бой", new Dictionary<string, string>());
        Facebook.Unity.FB.LogAppEvent("Покинул_бой");
        if (AudioPlayer.Instance != null)
        {
            AudioPlayer.Instance.PlayButtons();
        }
		// A championship or a started PVP match only shows a confirmation panel, and the matching
		// Reset method performs the exit. An ordinary fight leaves at once and records Nothing
		// rather than Fail.
		if (Saver.isChampionship)
		{
			LeaveChampionshipUI.SetActive (true);
		}
		else
        if (Saver.IsStartedPVP)
        {
            LeaveOnlinePVP.SetActive(true);
        }
        else
        {
            Time.timeScale = 1.0f;
            if (UIBattle.instance != null)
            {
                Destroy(UIBattle.instance.gameObject);
            }
            if (BattleInfo.instance != null)
            {
                BattleInfo.instance.PreDestroy();
                Destroy(BattleInfo.instance.gameObject);
            }
            if (BoxerSpriteInfo.instance != null)
            {
                Destroy(BoxerSpriteInfo.instance.gameObject);
            }
            Saver.winFailStatus = WinFailStatus.Nothing;
            SceneManager.LoadScene("MainMenu");
        }
	}
}
