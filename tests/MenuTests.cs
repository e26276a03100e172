/*
 * Covers the main menu's handling of fight results and its panels. Play.Fight ends a fight with a
 * WinFailStatus, and the tests read Saver counters, money and panel states to see how each status
 * is settled. They then exercise mode choice, ads, language, unlocks, rewards, achievements and
 * debug buttons. Private fields are reached by name through Play.Field, and labels through the
 * SpecialLangText whose special_name matches.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The main menu: fight results, modes, language, rewards, achievements and the panels' buttons.
/// </summary>
public class MenuTests
{
    private static MainMenu_manager Menu()
    {
        return Play.Find<MainMenu_manager>();
    }

    private static GameObject Panel(string field)
    {
        return Play.Field<GameObject>(Menu(), field);
    }

    /// <summary>
    /// Returns the text of the first SpecialLangText with that special_name, or null when none
    /// exists.
    /// </summary>
    private static string Label(string name)
    {
        foreach (SpecialLangText label in Host.Components(typeof(SpecialLangText)))
        {
            if (label.special_name == name)
            {
                return label.GetComponent<Text>().text;
            }
        }
        return null;
    }

    /// <summary>
    /// One win adds one to games, wins, streak and the Winner achievement and resets the status to
    /// Nothing, so reloading the menu does not count it again.
    /// </summary>
    [Fact]
    public void WinIsSettledOnceInTheMenu()
    {
        Play.Fresh("MainMenu");
        Play.Fight(WinFailStatus.Win);

        Assert.True(Menu().WinPanel.activeSelf);
        Assert.True(Panel("winFailePanel").activeSelf);
        Assert.Equal(1, Saver.GamesCount);
        Assert.Equal(1, Saver.WinsCount);
        Assert.Equal(1, Saver.KillStreak);
        Assert.Equal(1, Play.Find<BattleStats>().GetCount(AchievementEnum.Winner));
        Assert.Equal(WinFailStatus.Nothing, Saver.winFailStatus);
        Assert.False(Play.Find<UnlockModeForWins>(1).LockPanel.activeSelf);

        Play.Load("MainMenu");
        Assert.Equal(1, Saver.WinsCount);
    }

    /// <summary>
    /// A tournament win at fight 2 of 4 adds a kill and pays 50 but leaves WinsCount at 0 and keeps
    /// the reward button hidden.
    /// </summary>
    [Fact]
    public void TournamentFightWinAdvancesAndPaysFifty()
    {
        Play.Fresh("MainMenu");
        Saver.isChampionship = true;
        Saver.championSetNum = 1;
        Saver.championSetLeght = 4;
        Play.Fight(WinFailStatus.Win);

        Assert.Equal(1, Saver.championCountKill);
        Assert.False(Saver.isChampionship);
        Assert.Equal(50, Saver.money);
        Assert.Equal("50", Play.Find<MoneyController>().MoneyText.text);
        Assert.True(Panel("championPanel").activeSelf);
        Assert.False(Panel("championRewardButton").activeSelf);
        Assert.Equal(0, Saver.WinsCount);
    }

    /// <summary>
    /// With set 2 of length 3 and two kills, this win ends the cup: cup 2 turns white, reward
    /// replaces next, 200 is paid, Champion3 counts, and set and kills reset.
    /// </summary>
    [Fact]
    public void FinalTournamentFightLightsTheCupAndOffersTheReward()
    {
        Play.Fresh("MainMenu");
        Saver.isChampionship = true;
        Saver.championSetNum = 2;
        Saver.championSetLeght = 3;
        Saver.championCountKill = 2;
        Play.Fight(WinFailStatus.Win);

        Assert.Equal(Color.white, Play.Field<GameObject[]>(Menu(), "cups")[2].GetComponent<Image>().color);
        Assert.True(Panel("championRewardButton").activeSelf);
        Assert.False(Panel("championNextButton").activeSelf);
        Assert.Equal(200, Saver.money);
        Assert.Equal(1, Play.Find<BattleStats>().GetCount(AchievementEnum.Champion3));
        Assert.Equal(-1, Saver.championSetNum);
        Assert.Equal(0, Saver.championCountKill);
    }

    /// <summary>
    /// The streak keeps 60 percent, so 7 × 0.6 = 4.2 leaves 4; a fail also ends the tournament and
    /// clears championSkinNum.
    /// </summary>
    [Fact]
    public void FailKeepsSixtyPercentOfTheStreakAndEndsTheTournament()
    {
        Play.Fresh("MainMenu");
        Saver.KillStreak = 7;
        Saver.isChampionship = true;
        Saver.championSkinNum = 4;
        Saver.championSetNum = 0;
        Play.Fight(WinFailStatus.Fail);
        Host.Frames(Host.FrameTime);

        Assert.True(Menu().LosePanel.activeSelf);
        Assert.False(Menu().WinPanel.activeSelf);
        Assert.Equal(4, Saver.KillStreak);
        Assert.False(Saver.isChampionship);
        Assert.Equal(-1, Saver.championSkinNum);
        Assert.Equal("FAILURE", Label("lenta_winfail"));
    }

    /// <summary>
    /// From the rows, 0 dummies pay 0, 5 pay 200 and 8 pay 350; the count is shown as "x" plus the
    /// number.
    /// </summary>
    [Theory]
    [InlineData(0, 0)]
    [InlineData(5, 200)]
    [InlineData(8, 350)]
    public void TrainingPaysGoldForDummies(int dummies, int gold)
    {
        Play.Fresh("MainMenu");
        Saver.DummiesDestroyed = dummies;
        Play.Fight(WinFailStatus.Training);

        Assert.True(Menu().TrainingPanel.activeSelf);
        Assert.Equal("x" + dummies, Menu().DummiesDestroyedText.text);
        Assert.Equal(gold.ToString(), Menu().TrainingGoldReward.text);
        Assert.Equal(gold, Saver.money);
    }

    /// <summary>
    /// Nothing after a started online fight counts one PVP loss, clears the flag, drops the
    /// tournament and shows no result panel.
    /// </summary>
    [Fact]
    public void NothingCountsAStartedOnlineFightAsLostAndDropsTheTournament()
    {
        Play.Fresh("MainMenu");
        Saver.IsStartedPVP = true;
        Saver.isChampionship = true;
        Saver.championSetNum = 1;
        Play.Fight(WinFailStatus.Nothing);

        Assert.Equal(1, Saver.PVPLoses);
        Assert.False(Saver.IsStartedPVP);
        Assert.False(Saver.isChampionship);
        Assert.Equal(-1, Saver.championSetNum);
        Assert.False(Panel("winFailePanel").activeSelf);
    }

    /// <summary>
    /// ChoiceOnlinePVP and then To_Fight lead to SideChoiceOnlinePVP, and the later win counts in
    /// PVPWins and the Gladiator achievement.
    /// </summary>
    [Fact]
    public void OnlineFightStartedFromTheMenuIsCountedWhenWon()
    {
        Play.Fresh("MainMenu");
        Menu().ChoiceOnlinePVP();
        Menu().To_Fight();
        Play.Settle();
        Assert.Equal("SideChoiceOnlinePVP", SceneManager.GetActiveScene().name);

        Play.Fight(WinFailStatus.Win);
        Assert.Equal(1, Saver.PVPWins);
        Assert.True(Menu().PVPStatsPanel.activeSelf);
        Assert.Equal(1, Play.Find<BattleStats>().GetCount(AchievementEnum.Gladiator));
    }

    /// <summary>
    /// At 0.2 s the menu is still loaded, and by 0.35 s the hand has moved from −500 to 0; only hot
    /// seat sets isHotSeat, and only the tournament sets championSkinNum to 1.
    /// </summary>
    [Theory]
    [InlineData("ChoicePCMode", "SideChoice")]
    [InlineData("ChoiceTraining", "SideChoiceTraining")]
    [InlineData("ChoiceHotSeat", "SideChoiceHotSeat")]
    [InlineData("ChoiceChampionMode", "Champion")]
    public void ToFightClosesTheHandsThenStartsTheMode(string choice, string scene)
    {
        Play.Fresh("MainMenu");
        Menu().GetType().GetMethod(choice).Invoke(Menu(), null);
        Assert.True(Panel("modeVsPcPanel").activeSelf);
        RectTransform hand = Play.Field<RectTransform>(Menu(), "leftHand");
        hand.anchoredPosition = new Vector2(-500, 0);
        Menu().To_Fight();
        Host.Frames(0.2f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Host.Frames(0.15f);
        Assert.Equal(0f, hand.anchoredPosition.x);

        Play.Settle();
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.Equal(scene == "SideChoiceHotSeat", Saver.isHotSeat);
        Assert.Equal(scene == "Champion" ? 1 : -1, Saver.championSkinNum);
    }

    /// <summary>
    /// The skip counter goes back to 0 only when it has reached 6 with ads enabled; 5 with ads, or
    /// 6 without, is kept, and the mode scene loads in every row.
    /// </summary>
    [Theory]
    [InlineData(5, true, 5)]
    [InlineData(6, true, 0)]
    [InlineData(6, false, 6)]
    public void AnAdIsShownOnlyAfterSixSkips(int skips, bool adsEnabled, int skipsAfter)
    {
        Play.Fresh("MainMenu");
        Saver.AllSkippedAfterFight = skips;
        Saver.isAdsEnabled = adsEnabled;
        Menu().ChoicePCMode();
        Menu().To_Fight();
        Play.Settle();

        Assert.Equal("SideChoice", SceneManager.GetActiveScene().name);
        Assert.Equal(skipsAfter, Saver.AllSkippedAfterFight);
    }

    /// <summary>
    /// Set 1 with two kills shows Silver Cup and Fight 3 for skin 5; LeaveChampion later abandons
    /// the tournament with set −1 and opens the mode panel.
    /// </summary>
    [Fact]
    public void ATournamentInProgressOpensTheContinuePopup()
    {
        Play.Fresh("MainMenu");
        Saver.championSkinNum = 5;
        Saver.championSetNum = 1;
        Saver.championCountKill = 2;
        Menu().ChoiceChampionMode();

        ContinueChampPopup popup = Play.Find<ContinueChampPopup>();
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal("Marco Rossi", popup.CharName.text);
        Assert.Equal("Silver Cup", popup.ChampName.text);
        Assert.Equal("Fight 3", popup.FightCount.text);
        Assert.Equal("Assets/InBundles/avatarVersus/avs_5.png", popup.Avatar.sprite.name);

        Menu().DisableContinueChampPanel();
        Assert.False(popup.gameObject.activeSelf);
        Menu().ChoiceChampionMode();
        Menu().LeaveChampion();
        Assert.Equal(-1, Saver.championSetNum);
        Assert.True(Panel("modeVsPcPanel").activeSelf);
    }

    /// <summary>
    /// SwitchLanguage toggles between English and Russian, and the labels update after one frame;
    /// the LangText here is reread through a direct SetText call.
    /// </summary>
    [Fact]
    public void SwitchLanguageRereadsTheLabels()
    {
        Play.Fresh("MainMenu");
        Menu().ChoicePCMode();
        Play.Settle();
        Menu().SwitchLanguage();
        Host.Frames(Host.FrameTime);

        Assert.Equal("Russian", I2.Loc.LocalizationManager.CurrentLanguage);
        Assert.Equal("Даг Гринхорн", CharacterSelection.instance.CharName.text);
        Assert.Equal("Побед для открытия: 3", Play.Find<UnlockModeForWins>().LockText.text);
        Assert.Same(Menu().RUSspr, Play.Field<Image>(Menu(), "LangImage").sprite);
        Assert.Equal("Звук: вкл", Label("SStext"));
        LangText play = Play.Find<LangText>();
        play.SetText();
        Assert.Equal("ИГРАТЬ", play.GetComponent<Text>().text);

        Menu().SwitchLanguage();
        Host.Frames(Host.FrameTime);
        Assert.Equal("Dag Greenhorn", CharacterSelection.instance.CharName.text);
        Assert.Equal("Sound: on", Label("SStext"));
    }

    /// <summary>
    /// After WinsCount is raised to 3, SetEng refreshes the menu and the online lock panel goes
    /// off.
    /// </summary>
    [Fact]
    public void ModesUnlockWithWins()
    {
        Play.Fresh("MainMenu");
        UnlockModeForWins online = Play.Find<UnlockModeForWins>();
        Assert.True(online.LockPanel.activeSelf);

        Saver.WinsCount = 3;
        Menu().SetEng();
        Assert.False(online.LockPanel.activeSelf);
    }

    /// <summary>
    /// Set 1 of length 1 ends at once: the win pays 100 and the reward 2000, totalling 2100,
    /// unlocks skin 20 and sets availableCup to 2.
    /// </summary>
    [Fact]
    public void ChampionRewardPaysAndOpensTheNextCup()
    {
        Play.Fresh("MainMenu");
        Saver.isChampionship = true;
        Saver.championSetNum = 1;
        Saver.championSetLeght = 1;
        Play.Fight(WinFailStatus.Win);
        Menu().ChampionGetReward();

        CongratsChamp congrats = Play.Find<CongratsChamp>();
        Assert.True(congrats.gameObject.activeSelf);
        Assert.True(congrats.cups[1].activeSelf);
        Assert.Equal("2000 coins", congrats.moneyText.text);
        Assert.Equal("Assets/InBundles/avatarSelect/avatar20.png", congrats.heroSkin.sprite.name);
        Assert.Equal(100 + 2000, Saver.money);
        Assert.True(Saver.SkinIsAvailable(20));
        Assert.Equal(2, Saver.availableCup);
    }

    /// <summary>
    /// Winning cup 0 again with availableCup 3 does not lower it, and no hero is shown;
    /// ShowCongrats with hero skin 20 shows one.
    /// </summary>
    [Fact]
    public void AnEarlierCupWonAgainKeepsTheCupsOpened()
    {
        Play.Fresh("MainMenu");
        Saver.availableCup = 3;
        Saver.isChampionship = true;
        Saver.championSetNum = 0;
        Saver.championSetLeght = 1;
        Play.Fight(WinFailStatus.Win);
        Menu().ChampionGetReward();

        Assert.Equal(3, Saver.availableCup);
        CongratsChamp congrats = Play.Find<CongratsChamp>();
        Assert.False(congrats.hero.activeSelf);
        congrats.ShowCongrats(1, 2000, 20);
        Assert.True(congrats.hero.activeSelf);
    }

    /// <summary>
    /// x2 doubles the eight-dummy reward from 350 to 700; RateGame opens one URL and pays 1000 only
    /// after settling, and a second rating pays nothing.
    /// </summary>
    [Fact]
    public void DoubleTrainingRewardAndRatingPay()
    {
        Play.Fresh("MainMenu");
        Saver.DummiesDestroyed = 8;
        Play.Fight(WinFailStatus.Training);
        Menu().GetTrainingX2();
        Assert.Equal("700", Menu().MoneyCongrats.text);
        Assert.Equal(700, Saver.money);

        Menu().RateGame();
        Assert.Single(Application.openedURLs);
        Assert.Equal(700, Saver.money);
        Play.Settle();
        Assert.Equal(1700, Saver.money);
        Menu().RateGame();
        Play.Settle();
        Assert.Equal(1700, Saver.money);
    }

    /// <summary>
    /// Winner preset to 9 reaches 10 with the win and shows the new icon; leaving Achievements
    /// through LoadMainScene deletes NewAchievement, and the icon stays off.
    /// </summary>
    [Fact]
    public void ReachingAnAchievementShowsItsIconUntilTheAchievementsSceneIsLeft()
    {
        Play.Fresh("MainMenu");
        PlayerPrefs.SetInt("AchievementWinner", 9);
        Play.Fight(WinFailStatus.Win);
        Host.Frames(Host.FrameTime);
        Assert.True(Menu().AchievesNewIcon.Icon.activeSelf);

        Menu().LoadAchievmentsScene();
        Assert.True(Menu().AchievesPanel.transform.parent.gameObject.activeSelf);
        Assert.Equal("10/10", Play.Find<AchievementsManager>().Rows[0].text);

        Play.Load("Achievements");
        Play.Find<LoadMainScene>().LoadMainMenu();
        Host.Frames(Host.FrameTime);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.False(PlayerPrefs.HasKey("NewAchievement"));
        Assert.False(Menu().AchievesNewIcon.Icon.activeSelf);
    }

    [Fact]
    public void SettingsNoAdsAndDebugButtons()
    {
        Play.Fresh("MainMenu");
        Menu().EnableCanvasNastroi();
        Assert.True(Panel("settingsPanel").activeSelf);
        Menu().DisableCanvasNastroi();
        Assert.False(Panel("settingsPanel").activeSelf);
        Menu().EnableCanvasNoADS();
        Assert.True(Panel("noAdsPanel").activeSelf);
        Menu().DisableCanvasNoADS();
        Assert.False(Panel("noAdsPanel").activeSelf);
        Menu().DisableTitleScreen();
        Assert.False(Panel("mainMenuPanel").activeSelf);
        Menu().EnableTitleScreen();
        Assert.True(Panel("mainMenuPanel").activeSelf);

        // AddGold gives 5000 and UnlockAllCharacters opens every fighter; the two ad counters end
        // at 2 and 1.
        Menu().AddGold();
        Menu().UnlockAllCharacters();
        Menu().IncAdsCounter();
        Menu().IncAdsCounterDaily();
        Assert.Equal(5000, Saver.money);
        Assert.Equal(Saver.charsCount, Saver.unlockedSkinsCount);
        Assert.Equal(2, Saver.AllSkippedAfterFight);
        Assert.Equal(1, Saver.Ads15SkippedAfterFight);

        MainMenu_manager before = Menu();
        // DeleteAllSaves reloads the menu, so the old manager compares equal to null after a
        // frame, and money and unlocks are back to their start.
        Menu().DeleteAllSaves();
        Host.Frames(Host.FrameTime);
        Assert.True(before == null);
        Assert.Equal(0, Saver.money);
        Assert.Equal(1, Saver.unlockedSkinsCount);
    }

    /// <summary>
    /// MakeAvailable with true opens the new-fighter popup; the info window uses font 42 for the
    /// pro chest text and 55 for the plain chest.
    /// </summary>
    [Fact]
    public void NewFighterPopupAndInformationWindow()
    {
        Play.Fresh("MainMenu");
        Saver.MakeAvailable(5, true);
        Assert.True(Menu().PopupBoxerSkin.activeSelf);
        Assert.Equal("Marco Rossi", PopUpBoxer.instance.CharName.text);
        Assert.Equal("Assets/InBundles/avatarSelect/avatar5.png", PopUpBoxer.instance.Avatar.sprite.name);

        InformationWindow window = Play.Find<InformationWindow>();
        window.ShowInfo("MenuTexts/infoProfiChest");
        Assert.True(window.gameObject.activeSelf);
        Assert.Equal("The pro chest holds rarer fighters and more coins.", window.infoText.text);
        Assert.Equal(42, window.infoText.fontSize);
        window.ShowInfo("MenuTexts/infoChest");
        Assert.Equal(55, window.infoText.fontSize);
    }

    /// <summary>
    /// The first starter-pack boxer's armature is its direct child and wears skin 8's head material
    /// and helm, the third shows no sprite, and the animation is still running after settling.
    /// </summary>
    [Fact]
    public void StarterPackFightersDanceInTheirSkins()
    {
        Play.Fresh("MainMenu");
        Menu().canvStarterPack.SetActive(true);
        Host.Frames(Host.FrameTime);

        StarterPackBoxer boxer = Play.Find<StarterPackBoxer>();
        Transform head = null;
        foreach (Transform part in boxer.thisAnimator.transform)
        {
            if (part.name == "head")
            {
                head = part;
            }
        }
        Assert.Same(boxer.transform, boxer.thisAnimator.transform.parent);
        Assert.Equal("Assets/InBundles/boxer8/head.mat", head.GetComponent<MeshRenderer>().material.name);
        Assert.Equal("Assets/InBundles/boxer8/helm.png", head.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
        Assert.Null(Play.Find<StarterPackBoxer>(2).GetComponentInChildren<SpriteRenderer>().sprite);

        Play.Settle();
        Assert.False(boxer.thisAnimator.animation.isCompleted);
    }

    /// <summary>
    /// After one frame ShaderRect has written 0.4 and 0.6 to the material's _MinX and _MaxX, and
    /// the ColorToParent image shows (1, 0.5, 0).
    /// </summary>
    [Fact]
    public void SmallHelpersFollowTheirReferences()
    {
        Play.Fresh("MainMenu");
        Host.Frames(Host.FrameTime);

        ShaderRect shaderRect = Play.Find<ShaderRect>();
        Assert.Equal(0.4f, shaderRect.targetMat.GetFloat("_MinX"), 3);
        Assert.Equal(0.6f, shaderRect.targetMat.GetFloat("_MaxX"), 3);

        ColorToParent follower = Play.Find<ColorToParent>();
        Assert.Equal(new Color(1f, 0.5f, 0f), follower.GetComponent<Image>().color);
    }
}
