/*
 * Keeps the game's saved state in PlayerPrefs, with no cache: each property getter reads its own
 * key on every access, each setter writes it at once, and a key that was never set reads as the
 * getter's default. Booleans are stored as the ints 1 and 0 through GetBool and SetBool. Unlocks
 * are one "SkinAvailable" key per skin, and skin 1 is always available. The carousel order is a
 * comma-separated "SortOrder" string; until MakeAvailable first writes it, GetSortOrder derives
 * the order from the unlock flags. MakeAvailable also notifies the CharacterSelection and
 * MainMenu_manager singletons when they exist.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saved state. Every value is kept in PlayerPrefs under its own key.
/// </summary>
public static class Saver
{
    /// <summary>
    /// Skins are numbered 1 to charsCount, so every loop over skins here runs 52 times.
    /// </summary>
    public const int charsCount = 52;

    /// <summary>
    /// Defaults differ per key: for example, money starts at 0, baseSkinNum at 1 and
    /// championSkinNum at -1.
    /// </summary>
    public static int money { get { return PlayerPrefs.GetInt("money", 0); } set { PlayerPrefs.SetInt("money", value); } }
    public static int baseSkinNum { get { return PlayerPrefs.GetInt("baseSkinNum", 1); } set { PlayerPrefs.SetInt("baseSkinNum", value); } }
    public static int championSkinNum { get { return PlayerPrefs.GetInt("championSkinNum", -1); } set { PlayerPrefs.SetInt("championSkinNum", value); } }
    public static int championSetNum { get { return PlayerPrefs.GetInt("championSetNum", -1); } set { PlayerPrefs.SetInt("championSetNum", value); } }
    public static int championCountKill { get { return PlayerPrefs.GetInt("championCountKill", 0); } set { PlayerPrefs.SetInt("championCountKill", value); } }
    public static int championSetLeght { get { return PlayerPrefs.GetInt("championSetLeght", 0); } set { PlayerPrefs.SetInt("championSetLeght", value); } }
    public static int availableCup { get { return PlayerPrefs.GetInt("availableCup", 0); } set { PlayerPrefs.SetInt("availableCup", value); } }
    public static int PVPWins { get { return PlayerPrefs.GetInt("PVPWins", 0); } set { PlayerPrefs.SetInt("PVPWins", value); } }
    public static int PVPLoses { get { return PlayerPrefs.GetInt("PVPLoses", 0); } set { PlayerPrefs.SetInt("PVPLoses", value); } }
    public static int LeftPlayerSkin { get { return PlayerPrefs.GetInt("LeftPlayerSkin", 1); } set { PlayerPrefs.SetInt("LeftPlayerSkin", value); } }
    public static int RightPlayerSkin { get { return PlayerPrefs.GetInt("RightPlayerSkin", 1); } set { PlayerPrefs.SetInt("RightPlayerSkin", value); } }
    public static int LastDayPlayed { get { return PlayerPrefs.GetInt("LastDayPlayed", 0); } set { PlayerPrefs.SetInt("LastDayPlayed", value); } }
    public static int LastDayWin { get { return PlayerPrefs.GetInt("LastDayWin", 0); } set { PlayerPrefs.SetInt("LastDayWin", value); } }
    public static int GamesCount { get { return PlayerPrefs.GetInt("GamesCount", 0); } set { PlayerPrefs.SetInt("GamesCount", value); } }
    public static int WinsCount { get { return PlayerPrefs.GetInt("WinsCount", 0); } set { PlayerPrefs.SetInt("WinsCount", value); } }
    public static int KillStreak { get { return PlayerPrefs.GetInt("KillStreak", 0); } set { PlayerPrefs.SetInt("KillStreak", value); } }
    public static int DummiesDestroyed { get { return PlayerPrefs.GetInt("DummiesDestroyed", 0); } set { PlayerPrefs.SetInt("DummiesDestroyed", value); } }
    public static int AllSkippedAfterFight { get { return PlayerPrefs.GetInt("AllSkippedAfterFight", 0); } set { PlayerPrefs.SetInt("AllSkippedAfterFight", value); } }
    public static int Ads15SkippedAfterFight { get { return PlayerPrefs.GetInt("Ads15SkippedAfterFight", 0); } set { PlayerPrefs.SetInt("Ads15SkippedAfterFight", value); } }
    public static int Ads30SkippedAfterFight { get { return PlayerPrefs.GetInt("Ads30SkippedAfterFight", 0); } set { PlayerPrefs.SetInt("Ads30SkippedAfterFight", value); } }
    public static int BonusToShow { get { return PlayerPrefs.GetInt("BonusToShow", 0); } set { PlayerPrefs.SetInt("BonusToShow", value); } }
    public static int EnemySkinNum { get { return PlayerPrefs.GetInt("EnemySkinNum", 1); } set { PlayerPrefs.SetInt("EnemySkinNum", value); } }

    /// <summary>
    /// These read through GetBool, so a stored int other than 1 reads as false; the default applies
    /// only while the key is absent.
    /// </summary>
    public static bool isHotSeat { get { return GetBool("isHotSeat", false); } set { SetBool("isHotSeat", value); } }
    public static bool isChampionship { get { return GetBool("isChampionship", false); } set { SetBool("isChampionship", value); } }
    public static bool isFirstTime { get { return GetBool("isFirstTime", true); } set { SetBool("isFirstTime", value); } }
    public static bool isPopUpShowed { get { return GetBool("isPopUpShowed", false); } set { SetBool("isPopUpShowed", value); } }
    public static bool isAdsEnabled { get { return GetBool("isAdsEnabled", true); } set { SetBool("isAdsEnabled", value); } }
    public static bool IsStartedPVP { get { return GetBool("IsStartedPVP", false); } set { SetBool("IsStartedPVP", value); } }
    public static bool isRandomEnemy { get { return GetBool("isRandomEnemy", false); } set { SetBool("isRandomEnemy", value); } }
    public static bool isRated { get { return GetBool("isRated", false); } set { SetBool("isRated", value); } }
    public static bool isTookLootBoxFree { get { return GetBool("isTookLootBoxFree", false); } set { SetBool("isTookLootBoxFree", value); } }
    public static bool isSpecX2Bought { get { return GetBool("isSpecX2Bought", false); } set { SetBool("isSpecX2Bought", value); } }
    public static bool isAllCharsBought { get { return GetBool("isAllCharsBought", false); } set { SetBool("isAllCharsBought", value); } }
    public static bool isStartBought { get { return GetBool("isStartBought", false); } set { SetBool("isStartBought", value); } }
    public static bool isLadiesBought { get { return GetBool("isLadiesBought", false); } set { SetBool("isLadiesBought", value); } }

    public static WinFailStatus winFailStatus
    {
        // The enum is stored as its int value, and Nothing is returned until a status has been
        // set.
        get { return (WinFailStatus)PlayerPrefs.GetInt("winFailStatus", (int)WinFailStatus.Nothing); }
        set { PlayerPrefs.SetInt("winFailStatus", (int)value); }
    }

    public static int SpecX2Mult
    {
        // Callers multiply by this, so a reward is doubled only while isSpecX2Bought is stored as
        // true.
        get { return isSpecX2Bought ? 2 : 1; }
    }

    public static int unlockedSkinsCount
    {
        // This does one PlayerPrefs read per skin and is never below 1, since skin 1 always
        // counts.
        get
        {
            int count = 0;
            for (int skin = 1; skin <= charsCount; skin++)
            {
                if (SkinIsAvailable(skin))
                {
                    count++;
                }
            }
            return count;
        }
    }

    private static bool GetBool(string key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    private static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    /// <summary>
    /// Skin 1 is available from the start.
    /// </summary>
    public static bool SkinIsAvailable(int skin)
    {
        // The test for skin 1 comes first, so that skin needs no key and no stored value can lock
        // it.
        return skin == 1 || GetBool("SkinAvailable" + skin, false);
    }

    /// <summary>
    /// Unlocks the skin and moves it to the end of the unlocked block of the carousel order. An
    /// open carousel is told to move its avatar; with showPopup the menu shows the new fighter.
    /// </summary>
    public static void MakeAvailable(int skin, bool showPopup)
    {
        // An early return on repeat calls keeps the order free of duplicates and skips both
        // notifications.
        if (SkinIsAvailable(skin))
        {
            return;
        }

        // The order is read before the flag is set, so a derived order still has the skin in the
        // locked block and oldPosition is its place before the move.
        List<int> order = GetSortOrder();
        int oldPosition = order.IndexOf(skin);
        SetBool("SkinAvailable" + skin, true);
        order.Remove(skin);
        // After the flag is set, the count includes this skin, so count - 1 is the last slot of
        // the unlocked block. Example: skins 1 and 5 are unlocked and the order is
        // 1,5,2,3,4,6,7,…; unlocking 7 gives oldPosition 6 and a count of 3, so 7 is inserted at
        // index 2, giving 1,5,7,2,3,4,6,….
        order.Insert(unlockedSkinsCount - 1, skin);
        // This is the only place that writes "SortOrder"; from then on GetSortOrder parses this
        // string.
        PlayerPrefs.SetString("SortOrder", string.Join(",", order));

        // The carousel is only told while it is active, and it receives the skin's position from
        // before the move.
        if (CharacterSelection.instance != null && CharacterSelection.instance.gameObject.activeInHierarchy)
        {
            CharacterSelection.instance.SwitchAvatars(oldPosition, skin);
            CharacterSelection.instance.ShowNewSign(skin);
        }

        if (showPopup && MainMenu_manager.instance != null)
        {
            MainMenu_manager.instance.ShowNewSkinPopup(skin);
        }
    }

    /// <summary>
    /// Carousel order: unlocked fighters first, in the order they were unlocked, then the locked
    /// ones by number.
    /// </summary>
    private static List<int> GetSortOrder()
    {
        List<int> order = new List<int>();
        // A stored entry that is not an integer makes int.Parse throw.
        if (PlayerPrefs.HasKey("SortOrder"))
        {
            foreach (string skin in PlayerPrefs.GetString("SortOrder").Split(','))
            {
                order.Add(int.Parse(skin));
            }
        }
        else
        {
            // With only skin 1 unlocked, this yields 1,2,…,52. The derived list is not saved.
            for (int skin = 1; skin <= charsCount; skin++)
            {
                if (SkinIsAvailable(skin))
                {
                    order.Add(skin);
                }
            }
            for (int skin = 1; skin <= charsCount; skin++)
            {
                if (!SkinIsAvailable(skin))
                {
                    order.Add(skin);
                }
            }
        }
        // Each call builds a new list, so callers may change it without touching the stored order.
        return order;
    }

    public static int GetSkinInSortPosition(int position)
    {
        // A position outside 0 to count - 1 throws ArgumentOutOfRangeException.
        return GetSortOrder()[position];
    }

    public static int GetSortingPositionForChar(int skin)
    {
        // Returns -1 for a skin that is not in the order.
        return GetSortOrder().IndexOf(skin);
    }

    /// <summary>
    /// A fighter is new until it is first taken into a fight.
    /// </summary>
    public static bool BoxerIsNew(int skin)
    {
        // The stored flag is inverted ("NotNew"), so a missing key means new and no key has to be
        // written up front.
        return !GetBool("NotNew" + skin, false);
    }

    public static void RemoveNewSign(int skin)
    {
        SetBool("NotNew" + skin, true);
    }

    public static void ResetChampionProgress()
    {
        // Restores these three to their getter defaults; championSetLeght is left as it is.
        championSkinNum = -1;
        championSetNum = -1;
        championCountKill = 0;
    }

    public static void AddMoney(int amount)
    {
        // A read followed by a write; a negative amount subtracts, and nothing bounds the result.
        money += amount;
    }

    public static void DeleteAll()
    {
        // Clears every PlayerPrefs key, including keys this class does not define. Afterwards
        // every property reads its default, and the order is derived again with only skin 1
        // unlocked.
        PlayerPrefs.DeleteAll();
    }
}
