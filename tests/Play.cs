using I2.Loc;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from a fresh install: no saves, English, unpaid store, the scene loaded by the
/// example host as Unity would load it.
/// </summary>
public static class Play
{
    public static void Fresh(string scene)
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("Language", "ENG");
        LocalizationManager.CurrentLanguage = "English";
        TestStore.PurchasesPayForTests = false;
        Application.openedURLs.Clear();
        RouletteController.ue = null;
        Host.Start(scene);
    }

    /// <summary>
    /// Leaves a fight result the way the fight scene does and comes back to the menu.
    /// </summary>
    public static void Fight(WinFailStatus status)
    {
        Saver.winFailStatus = status;
        Load("MainMenu");
    }

    public static void Load(string scene)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        Host.Frames(Host.FrameTime);
    }

    public static T Find<T>(int n = 0) where T : Component
    {
        return Host.Find<T>(n);
    }

    public static T Field<T>(object target, string field)
    {
        return SceneKit.Get<T>(target, field);
    }

    public static void Settle()
    {
        Host.Frames(Host.SettleTime);
    }
}
