/*
 * Sets up the main menu scene and routes the player into each fight mode. When the menu loads,
 * Awake reads the result of the last fight from Saver.winFailStatus, then shows the matching win,
 * lose or training panel and updates counters, streaks, championship progress and rewards. After
 * that it resets the status to Nothing, so a later load of the menu without a fight does not score
 * a result twice. The Choice methods record currentMode and open the mode panel. To_Fight then
 * plays the hand animation, may show an ad depending on a skipped-fights counter, and loads the
 * scene for the chosen mode. Language selection is kept in the PlayerPrefs "Language" key as "RUS"
 * or "ENG", and every language path refreshes the mode-unlock UI and the character name.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

using UnityEngine.UI;

public class MainMenu_manager : MonoBehaviour
{
    /// <summary>
    /// Holds the volume labels for the settings UI. Nothing in this class reads the list.
    /// </summary>
    public List<Text> VolumeTexts;
    
    /// <summary>
    /// Set in Awake to the newest menu manager, so other objects reach the menu through this static
    /// field.
    /// </summary>
    public static MainMenu_manager instance;
    
    public GameObject SettingsButton;
    public GameObject BackToTitleButton;
    public GameObject InterfaceButtons;
    public GameObject WinPanel;
    public GameObject LosePanel;
    public GameObject TrainingPanel;
    public GameObject RewardPanel;
    public GameObject TrainingRewardPanel;
    public Text DummiesDestroyedText;
    public GameObject AchievesPanel;
    public NewAchievemenNote AchievesNewIcon;
    public GameObject MoneyCongratsGO;
    public Text MoneyCongrats;
    public GameObject BonusPanel;
    public GameObject PopupBoxerSkin;

    /// <summary>
    /// Index of the character picked in the menu. The Start methods store it one higher as the skin
    /// number, so the default 1 becomes skin 2.
    /// </summary>
    public int id_char = 1;
    
    public enum FightMode { PC, Training, Champion, Friend, Online }
    
    public List<UnlockModeForWins> UnlockableModes;

    public GameObject BattleInfoPrefab;

    [SerializeField] private UnityEngine.UI.Image LangImage;
    public Sprite ENGspr;
    public Sprite RUSspr;

    public AudioSource MusicSRC;
    public AudioSource SoundSRC;
    
    /// <summary>
    /// Set to false only when the last fight was lost.
    /// </summary>
    public bool win = true;
    
    [SerializeField] private GameObject championExitPanel;
    [SerializeField] private GameObject[] cups;
    [SerializeField] private GameObject defoldPanel;
    [SerializeField] private GameObject championPanel;
    /// <summary>
    /// This array and championRewardsSkins are indexed by championCurrentRewardIndex. Both need one
    /// entry for each championship set.
    /// </summary>
    [SerializeField] private int[] championRewardsMoney;
    /// <summary>
    /// A 0 entry means that set gives no skin.
    /// </summary>
    [SerializeField] private int[] championRewardsSkins;
    [SerializeField] private GameObject championNextButton;
    [SerializeField] private GameObject championRewardButton;
    [SerializeField] private GameObject championSkipButton;
    
    [SerializeField] private GameObject modeVsPcPanel;
    [SerializeField] private GameObject settingsPanel;
    [SerializeField] public GameObject winFailePanel;
    [SerializeField] private GameObject noAdsPanel;
    [SerializeField] private GameObject mainMenuPanel;
    [SerializeField] private GameObject freeLootBoxPanel;
    
    [SerializeField] private RectTransform leftHand;
    [SerializeField] private RectTransform rightHand;
    [SerializeField] private float handAnimTime = 0.3f;

    public GameObject BattleResultsPanel;
    public Text TrainingGoldReward;
    public GameObject TrainingX2Button;
    public GameObject WatchADSButton;
    public GameObject PayGoldButton;
    

    public FightMode currentMode;
    
    /// <summary>
    /// Set to the finished championship set in Awake and read by ChampionGetReward. It stays 0 when
    /// no set was finished on this load.
    /// </summary>
    private int championCurrentRewardIndex = 0;
    /// <summary>
    /// The training reward worked out in Awake. GetTrainingX2 reuses it.
    /// </summary>
    private int goldReward = 0;

    public RouletteController FreeChestRoulette;

    public GameObject PVPStatsPanel;
    public Text PVPWinsCount;
    public Text PVPLosesCount;

    public GameObject firstVictoryIcon;
    public Text firstVictoryMoney;

    public GameObject canvStarterPack;
    public GameObject canvSpec;
    public GameObject canvLootBox;

    public NewSurprize surprize;

    public CongratsChamp champCongrats;

    public GameObject logoTutor, groupFreeChest;

    public GpsLogIn gpsLogIn;
    public Text charname_text;

    private void Awake()
    {
        // Assigned before any other step, so code that reaches instance during this Awake finds
        // this manager.
        instance = this;
        // Puts time back to normal speed whatever timeScale the previous scene left.
        Time.timeScale = 1f;
        // Applies the stored or device language before any panel shows text.
        SetLanguage();
        settingsPanel.SetActive(false);
        noAdsPanel.SetActive(false);
        modeVsPcPanel.SetActive(false);
        winFailePanel.SetActive(false);
        mainMenuPanel.SetActive(true);

        // Only the day of the month is compared, so the message count resets whenever that number
        // differs from the last day played.
        if (Saver.LastDayPlayed != System.DateTime.Now.Day)
        {
            PlayerPrefs.SetInt("MessageCount", 1);
        }

        // Invoke finds the method by its name, so renaming PlayLobbyMusic breaks the one-second
        // delayed start of the music.
        Invoke("PlayLobbyMusic", 1f);
        // The scene that just ended writes winFailStatus, and this switch turns it into UI state
        // and saved statistics.
        switch (Saver.winFailStatus)
        {
            case WinFailStatus.Win:

                // Only a fight that is not the first one (the tutorial fight) counts toward games
                // played and allows the popup again.
                if (!Saver.isFirstTime)
                {
                    Saver.GamesCount++;
                    Saver.isPopUpShowed = false;


                    // A normal win shows the battle results, and a championship win shows the
                    // reward panel instead.
                    if (!Saver.isChampionship)
                    {
                        BattleResultsPanel.SetActive(true);
                        RewardPanel.SetActive(false);
                        
                        
                    }
                    else
                    {
                        RewardPanel.SetActive(true);
                        
                    }
                }
                else
                {
                    // First-time win: tutorial completion goes to every analytics service and the
                    // tutorial logo replaces the free chest group.
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("Закончил_Туториал");
                    AppMetrica.Instance.ReportEvent("Закончил_Туториал");
                    AppsFlyer.trackRichEvent("Закончил_Туториал", new Dictionary<string, string>());
                    Facebook.Unity.FB.LogAppEvent("Закончил_Туториал");

                    EnableCanvasTuror();
                }

                EnableCanvasWinOrFail();
                
                if (AudioPlayer.Instance != null)
                {
                    AudioPlayer.Instance.PlayWinSound();
                }

                // With ads on, the ad button is offered; with ads off, the gold payment button is
                // offered.
                if (Saver.isAdsEnabled)
                {
                    WatchADSButton.SetActive(true);
                    PayGoldButton.SetActive(false);
                }
                else
                {
                    WatchADSButton.SetActive(false);
                    PayGoldButton.SetActive(true);
                }
                
                // The PVP stats panel shows only when the fight was an online PVP one. The flag is
                // cleared at once so the same fight is not counted again.
                PVPStatsPanel.SetActive(Saver.IsStartedPVP);
                if (Saver.IsStartedPVP)
                {
                    Saver.PVPWins++;
                    Saver.IsStartedPVP = false;
                    PVPWinsCount.text = Saver.PVPWins.ToString();
                    PVPLosesCount.text = Saver.PVPLoses.ToString();
                    BattleStats.instance.UpdateAchievement(AchievementEnum.Gladiator);
                }
                else
                {
                    // Tutorial wins do not advance the Winner achievement.
                    if (!Saver.isFirstTime)
                        BattleStats.instance.UpdateAchievement(AchievementEnum.Winner);
                }

                Saver.KillStreak++;

                

                WinPanel.SetActive(true);
                LosePanel.SetActive(false);
                TrainingPanel.SetActive(false);
                TrainingRewardPanel.SetActive(false);
                
                if (MenuBoxerSkin.instance != null)
                {
                    MenuBoxerSkin.instance.thisAnimator.animation.Play("win");
                }

                // The championship flag is cleared at once, so a menu reload does not count this
                // win a second time.
                if (Saver.isChampionship)
                {
                    ActiveChampionPanel();
                    Saver.isChampionship = false;
                    Saver.championCountKill++;

                    // Example: with championSetNum 2, championSetLeght 3 and championCountKill
                    // rising to 3, the set is done. Index 2 is taken for the reward, cup 2 turns
                    // white, Champion3 is granted, progress resets and the reward button replaces
                    // next and skip.
                    if (Saver.championCountKill >= Saver.championSetLeght)
                    {
                        Firebase.Analytics.FirebaseAnalytics.LogEvent("Выиграл_Турнир", "Номер_турнира" , Saver.championSetNum);
                        AppMetrica.Instance.ReportEvent("Выиграл_Турнир" + Saver.championSetNum.ToString());
                        AppsFlyer.trackRichEvent("Выиграл_Турнир" + Saver.championSetNum.ToString(), new Dictionary<string, string>());
                        Facebook.Unity.FB.LogAppEvent("Выиграл_Турнир" + Saver.championSetNum.ToString());

                        championCurrentRewardIndex = Saver.championSetNum;
                        
                        cups[Saver.championSetNum].GetComponent<UnityEngine.UI.Image>().color = Color.white;

                        switch (Saver.championSetNum)
                        {
                            case 0:
                                BattleStats.instance.UpdateAchievement(AchievementEnum.Champion1);
                                break;
                            case 1:
                                BattleStats.instance.UpdateAchievement(AchievementEnum.Champion2);
                                break;
                            case 2:
                                BattleStats.instance.UpdateAchievement(AchievementEnum.Champion3);
                                break;
                            case 3:
                                BattleStats.instance.UpdateAchievement(AchievementEnum.Champion4);
                                break;
                            default:
                                break;
                        }

                        // The reset runs after championSetNum has been read for the cup, the
                        // achievement and the reward index.
                        Saver.ResetChampionProgress();
                        ActiveChampionGetReward();
                    }

                    // Per-win coins come from the reward index. A win partway through a set leaves
                    // the index at 0 and pays 50, and finishing set 3 pays 300.
                    switch (championCurrentRewardIndex)
                    {
                        case 0:
                            MoneyController.instance.currentWinCount = 50;
                            break;
                        case 1:
                            MoneyController.instance.currentWinCount = 100;
                            break;
                        case 2:
                            MoneyController.instance.currentWinCount = 200;
                            break;
                        case 3:
                            MoneyController.instance.currentWinCount = 300;
                            break;
                    }

                    Firebase.Analytics.FirebaseAnalytics.LogEvent("Выиграл_бой_в_Турнире");
                    AppMetrica.Instance.ReportEvent("Выиграл_бой_в_Турнире");
                    AppsFlyer.trackRichEvent("Выиграл_бой_в_Турнире", new Dictionary<string, string>());
                    Facebook.Unity.FB.LogAppEvent("Выиграл_бой_в_Турнире");
                    MoneyController.instance.winMoneyAnim();

                }
                else
                {
                    // WinsCount goes up only for wins outside the championship.
                    Saver.WinsCount++;

                    Firebase.Analytics.FirebaseAnalytics.LogEvent("Выиграл_бой");
                    AppMetrica.Instance.ReportEvent("Выиграл_бой");
                    AppsFlyer.trackRichEvent("Выиграл_бой", new Dictionary<string, string>());
                    Facebook.Unity.FB.LogAppEvent("Выиграл_бой");
                }
                
                break;
            case WinFailStatus.Fail:
                // Checked by other code that needs to know the last fight was lost.
                win = false;
                if (!Saver.isFirstTime)
                {
                    Saver.GamesCount++;
                    Saver.isPopUpShowed = false;
                }
                
                EnableCanvasWinOrFail();

                Firebase.Analytics.FirebaseAnalytics.LogEvent("Проиграл_бой");
                AppMetrica.Instance.ReportEvent("Проиграл_бой");
                AppsFlyer.trackRichEvent("Проиграл_бой", new Dictionary<string, string>());
                Facebook.Unity.FB.LogAppEvent("Проиграл_бой");

                if (AudioPlayer.Instance != null)
                {
                    AudioPlayer.Instance.PlayFailSound();
                }

                if (Saver.isAdsEnabled)
                {
                    WatchADSButton.SetActive(true);
                    PayGoldButton.SetActive(false);
                }
                else
                {
                    WatchADSButton.SetActive(false);
                    PayGoldButton.SetActive(true);
                }
                
                PVPStatsPanel.SetActive(Saver.IsStartedPVP);
                if (Saver.IsStartedPVP)
                {
                    Saver.PVPLoses++;
                    PVPWinsCount.text = Saver.PVPWins.ToString();
                    PVPLosesCount.text = Saver.PVPLoses.ToString();
                    Saver.IsStartedPVP = false;
                }
                
                
                // A loss keeps 60 percent of the streak, rounded down: 7 becomes 4 and 1 becomes
                // 0.
                Saver.KillStreak = Mathf.FloorToInt(Saver.KillStreak * 0.6f);

                WinPanel.SetActive(false);
                LosePanel.SetActive(true);
                TrainingPanel.SetActive(false);
                RewardPanel.SetActive(true);
                TrainingRewardPanel.SetActive(false);
                
                if (MenuBoxerSkin.instance != null)
                {
                    MenuBoxerSkin.instance.thisAnimator.animation.Play("defeat");
                }

                // Losing a championship fight ends the whole run.
                if (Saver.isChampionship)
                {
                    Saver.isChampionship = false;
                    Saver.ResetChampionProgress();
                }
                
                break;
            
            case WinFailStatus.Training:
                
                EnableCanvasWinOrFail();

                Firebase.Analytics.FirebaseAnalytics.LogEvent("Прошел_тренеровку");
                AppMetrica.Instance.ReportEvent("Прошел_тренеровку");
                AppsFlyer.trackRichEvent("Прошел_тренеровку", new Dictionary<string, string>());
                Facebook.Unity.FB.LogAppEvent("Прошел_тренеровку");
                
                if (AudioPlayer.Instance != null)
                {
                    AudioPlayer.Instance.PlayWinSound();
                }
                
                PVPStatsPanel.SetActive(Saver.IsStartedPVP);

                WinPanel.SetActive(false);
                LosePanel.SetActive(false);
                TrainingPanel.SetActive(true);
                RewardPanel.SetActive(false);
                TrainingRewardPanel.SetActive(true);
                // The double-reward button only appears when ads are enabled.
                TrainingX2Button.SetActive(Saver.isAdsEnabled);

                if (MenuBoxerSkin.instance != null)
                {
                    MenuBoxerSkin.instance.thisAnimator.animation.Play("win");
                }

                DummiesDestroyedText.text = "x" + Saver.DummiesDestroyed.ToString();

                goldReward = 0;
            
                // Fixed steps up to 5 dummies. After that each extra dummy adds 50, so 7 dummies
                // give 200 + 50 * 2 = 300.
                switch (Saver.DummiesDestroyed)
                {
                    case 0:
                        goldReward = 0;
                        break;
                    case 1:
                        goldReward = 25;
                        break;
                    case 2:
                        goldReward = 50;
                        break;
                    case 3:
                        goldReward = 100;
                        break;
                    case 4:
                        goldReward = 150;
                        break;
                    case 5:
                        goldReward = 200;
                        break;
                    default:
                        goldReward = 200 + (50 * (Saver.DummiesDestroyed - 5));
                        break;
                }

                TrainingGoldReward.text = goldReward.ToString();

                // Sends the training reward to the money controller and starts its win animation.
                MoneyController.instance.currentWinCount = goldReward;
                MoneyController.instance.winMoneyAnim();
                
                break;
            // Nothing means the menu loaded without a finished fight. A pending championship is
            // dropped and a started online fight counts as a PVP loss.
            case WinFailStatus.Nothing:
                if (Saver.isChampionship)
                {
                    Saver.isChampionship = false;
                    Saver.ResetChampionProgress();
                }

                if (Saver.IsStartedPVP)
                {
                    Saver.PVPLoses++;
                    Saver.IsStartedPVP = false;
                }
                
                break;
            default:
                if (Saver.IsStartedPVP)
                {
                    Saver.PVPLoses++;
                    Saver.IsStartedPVP = false;
                }
                break;
        }


        // Until a fight is won today, a first-victory bonus of 150 times SpecX2Mult is shown; a
        // multiplier of 2 shows 300.
        if ((System.DateTime.Today.Day != Saver.LastDayWin) && (firstVictoryMoney != null))
        {
            firstVictoryMoney.text = (150 * Saver.SpecX2Mult).ToString();
            firstVictoryIcon.SetActive(true);
        }
        
        // Google Play sign-in is tried only on the very first launch and only when the user is not
        // signed in yet.
        if (Saver.isFirstTime && !GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated)
        {
            gpsLogIn.SignIn();
        }

        // Cleared after every check above that reads it, so the tutorial path runs only once.
        Saver.isFirstTime = false;
        Saver.isHotSeat = false;

        // Resetting the status stops a later reload of this scene from applying the same result
        // again.
        Saver.winFailStatus = WinFailStatus.Nothing;
        
        System.GC.Collect();
        
        // Cloud saving runs only when the cloud handler exists and the social user is signed in.
        if (GoogleCloudSavesHandler.instance != null)
        {
            if (Social.localUser.authenticated)
            {
                GoogleCloudSavesHandler.instance.OpenAndSave();
            }
        }
    }


    void Start()
    {
        // Runs after Awake's SetLanguage has written the key, so the flag sprite matches the
        // language in use.
        LangImageUpdating();
    }

    /// <summary>
    /// Runs every frame and moves the menu boxer into its results spot while the win/fail panel is
    /// open, and into its title spot otherwise.
    /// </summary>
    public void LateUpdate()
    {
        if (MenuBoxerSkin.instance != null)
        {
            if (winFailePanel.activeSelf)
            {
                MenuBoxerSkin.instance.SetPosition(false);
            }
            else
            {
                MenuBoxerSkin.instance.SetPosition(true);
            }
        }
    }

    /// <summary>
    /// Pays the money and skin for the set finished in Awake. availableCup only grows: index 2 with
    /// availableCup 1 becomes 3, while availableCup 4 stays 4.
    /// </summary>
    public void ChampionGetReward()
    {
        Saver.AddMoney(championRewardsMoney[championCurrentRewardIndex]);

        if (championRewardsSkins[championCurrentRewardIndex] != 0)
        {
            Saver.MakeAvailable(championRewardsSkins[championCurrentRewardIndex], false);
        }

        if (championCurrentRewardIndex >= Saver.availableCup)
        {
            Saver.availableCup = championCurrentRewardIndex + 1;
        }
        
        EnableTitleScreen();
        // The congrats popup gets the same index, money and skin that were just granted.
        champCongrats.ShowCongrats(championCurrentRewardIndex, championRewardsMoney[championCurrentRewardIndex],
            championRewardsSkins[championCurrentRewardIndex]);
    }

    /// <summary>
    /// Shows the cup for the current set and swaps the default panel for the championship panel.
    /// </summary>
    private void ActiveChampionPanel()
    {
        cups[Saver.championSetNum].SetActive(true);
        championPanel.SetActive(true);
        defoldPanel.SetActive(false);
    }
    
    /// <summary>
    /// Once a set is complete, the only way forward is the reward button.
    /// </summary>
    private void ActiveChampionGetReward()
    {
        championSkipButton.SetActive(false);
        championNextButton.SetActive(false);
        championRewardButton.SetActive(true);
    }

    public void EnableCanvasNastroi()
    {
        AudioPlayer.Instance.PlayButtons();
        settingsPanel.SetActive(true);
    }

    public void DisableCanvasNastroi()
    {
        AudioPlayer.Instance.PlayButtons();
        settingsPanel.SetActive(false);
    }
    /// <summary>
    /// Used on the tutorial win to show the tutorial logo instead of the free chest group.
    /// </summary>
    public void EnableCanvasTuror()
    {
        logoTutor.SetActive(true);
        groupFreeChest.SetActive(false);
    }

    /// <summary>
    /// Hides the menu and bonus UI behind the results panel. LateUpdate picks up the new panel
    /// state and moves the boxer.
    /// </summary>
    public void EnableCanvasWinOrFail()
    {
        BonusPanel.SetActive(false);
        winFailePanel.SetActive(true);
        mainMenuPanel.SetActive(false);
        InterfaceButtons.SetActive(false);
        
    }

    public void DisableCanvasWinOrFail()
    {
        winFailePanel.SetActive(false);
    }

    public void EnableCanvasNoADS()
    {
        noAdsPanel.SetActive(true);
    }

    public void DisableCanvasNoADS()
    {
        noAdsPanel.SetActive(false);
    }

    /// <summary>
    /// Returns to the title screen from the results or mode panels, puts the boxer back at idle and
    /// sets the mode back to PC.
    /// </summary>
    public void EnableTitleScreen()
    {
        if (MenuBoxerSkin.instance != null)
        {
            MenuBoxerSkin.instance.SetPosition(true);
            MenuBoxerSkin.instance.thisAnimator.animation.Play("idle");
        }
        
            InterfaceButtons.SetActive(true);
            SettingsButton.SetActive(true);
            BackToTitleButton.SetActive(false);
            mainMenuPanel.SetActive(true);
            modeVsPcPanel.SetActive(false);
            winFailePanel.SetActive(false);
            currentMode = FightMode.PC;
            BonusPanel.SetActive(true);
        
    }

    /// <summary>
    /// Each call adds one pending bonus. With show true the popups open at once. With show false,
    /// opening them is left to the roulette by storing an event in RouletteController.ue. The two
    /// checks exclude each other through show.
    /// </summary>
    public void BonusAfterFight(bool show)
    {
        Saver.BonusToShow++;
        BonusManager.instance.UpdateBonusIcon();
        
        if (NewSurprize.instance != null  && !Saver.isPopUpShowed && show )
        {

            NewSurprize.instance.ShowPopUps();
            Saver.isPopUpShowed = true;
        }

        if ((NewSurprize.instance != null) && (!Saver.isPopUpShowed) && (!show))
        {
            UnityEvent ue = new UnityEvent();
            ue.AddListener(NewSurprize.instance.ShowPopUps);
            RouletteController.ue = ue;
        }
    }

    public void DisableTitleScreen()
    {
        mainMenuPanel.SetActive(false);
        SettingsButton.SetActive(false);
        BackToTitleButton.SetActive(true);
    }

    public void LoadAchievmentsScene()
    {
        AchievesPanel.transform.parent.gameObject.SetActive(true);
        AchievesPanel.GetComponent<AchievementsManager>().Init();
    }

    /// <summary>
    /// Toggles between RUS and ENG. The flag switched stops the second check from switching
    /// straight back after SetEng has rewritten the key. With no stored key, the choice falls back
    /// to the device language.
    /// </summary>
    public void SwitchLanguage()
    {
        AudioPlayer.Instance.PlayButtons();
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Сменил_язык_игры");
        AppMetrica.Instance.ReportEvent("Сменил_язык_игры");
        AppsFlyer.trackRichEvent("Сменил_язык_игры", new Dictionary<string, string>());
        Facebook.Unity.FB.LogAppEvent("Сменил_язык_игры");
        // The first check changes the key, so without this flag the second check would see "ENG"
        // and switch straight back.
        bool switched = false;
        if (PlayerPrefs.HasKey("Language"))
        {
            if (PlayerPrefs.GetString("Language") == "RUS" && (!switched))
            {
                switched = true;
                SetEng();
            }

            if (PlayerPrefs.GetString("Language") == "ENG" && (!switched))
            {
                switched = true;
                SetRus();
            }
        }
        else
        {
            SetLanguage();
        }
       
        LangImageUpdating();
    }
    
    /// <summary>
    /// A stored key wins over the device language. A stored value other than "RUS" or "ENG" matches
    /// no case and changes nothing.
    /// </summary>
    private void SetLanguage()
    {
        if (!PlayerPrefs.HasKey("Language"))
        {

            switch (Application.systemLanguage)
            {
                case SystemLanguage.English:
                    SetEng();
                    break;

                // Russian is the only device language that gives Russian; every other one falls
                // back to English.
                case SystemLanguage.Russian:
                    SetRus();
                    break;

                default:
                    SetEng();
                    break;

            }

        }
        else
        {
            switch (PlayerPrefs.GetString("Language"))
            {
                case "RUS":
                    SetRus();
                    break;

                case "ENG":
                    SetEng();
                    break;
            }

        }
    }

    /// <summary>
    /// Stores the choice and switches the localisation to Russian, then redraws the texts that are
    /// built in code and not by the localiser.
    /// </summary>
    public void SetRus()
    {
        PlayerPrefs.SetString("Language", "RUS");
        LocalizationManager.CurrentLanguage = "Russian";

        foreach (UnlockModeForWins item in UnlockableModes)
        {
            item.UpdateUI();
        }

        if (CharacterSelection.instance != null)
        {
            CharacterSelection.instance.UpdateName(Saver.baseSkinNum);
        }
    }

    /// <summary>
    /// Mirror of SetRus for English, with the same refresh of mode-unlock UI and character name.
    /// </summary>
    public void SetEng()
    {
        PlayerPrefs.SetString("Language", "ENG");
        LocalizationManager.CurrentLanguage = "English";
      
        foreach (UnlockModeForWins item in UnlockableModes)
        {
            item.UpdateUI();
        }
        if (CharacterSelection.instance != null)
        {
            CharacterSelection.instance.UpdateName(Saver.baseSkinNum);
        }
    }
    
    /// <summary>
    /// With no stored key the English flag is shown, which matches SetLanguage's fallback for most
    /// devices.
    /// </summary>
    private void LangImageUpdating()
    {
        if (PlayerPrefs.HasKey("Language"))
        {
            if (PlayerPrefs.GetString("Language") == "RUS")
            {
                LangImage.GetComponent<UnityEngine.UI.Image>().sprite = RUSspr;
            }

            if (PlayerPrefs.GetString("Language") == "ENG")
            {
                LangImage.GetComponent<UnityEngine.UI.Image>().sprite = ENGspr;
            }
        }
        else
        {
            LangImage.GetComponent<UnityEngine.UI.Image>().sprite = ENGspr;
        }
    }

    public void ChoicePCMode()
    {
        currentMode = FightMode.PC;
        DisableTitleScreen();
        modeVsPcPanel.SetActive(true);
        
    }

    /// <summary>
    /// A normal skipped ad advances the overall counter plus the 15 and 30 counters. The daily
    /// version below advances only the overall one.
    /// </summary>
    public void IncAdsCounter()
    {
        Saver.AllSkippedAfterFight++;

        Saver.Ads15SkippedAfterFight++;
        Saver.Ads30SkippedAfterFight++;
    }

    public void IncAdsCounterDaily()
    {
        Saver.AllSkippedAfterFight++;
        Debug.Log("AllSkippedAfterFight " + Saver.AllSkippedAfterFight);
    }

    /// <summary>
    /// An ad plays only after 6 or more skipped fights, with a video ready and ads enabled.
    /// Example: at 6 with an ad ready the counter goes to 0 and the ad plays; at 5 the fight starts
    /// at once. The counter is reset before the ad shows, and call is registered on both events
    /// given to the ad manager.
    /// </summary>
    public void ShowAdsBefore(UnityAction call)
    {
        if ((Saver.AllSkippedAfterFight >= 6) && Advertisement.IsReady("video") && Saver.isAdsEnabled)
        {
            Saver.AllSkippedAfterFight = 0;

            UnityEvent ue = new UnityEvent();
            ue.AddListener(call);

            UnityEvent ue2 = new UnityEvent();
            ue2.AddListener(call);
            
            AdsManager.instance.ShowRewardedAd(ue, "video", null, ue2);
        }
        else
        {
            call();
        }
    }

    /// <summary>
    /// Slides both hands to x 0, waits the same handAnimTime so the slide finishes, and only then
    /// starts the chosen mode.
    /// </summary>
    public void To_Fight()
    {
        leftHand.DOAnchorPosX(0, handAnimTime);
        rightHand.DOAnchorPosX(0, handAnimTime);

        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(handAnimTime);
        seq.AppendCallback(() =>
        {
            switch (currentMode)
            {
                case FightMode.PC:
                    ShowAdsBefore(StartPCMode);
                    break;
                case FightMode.Training:
                    // Training starts without the ad check.
                    StartTrainingMode();
                    break;
                case FightMode.Champion:
                    ShowAdsBefore(StartChampionMode);
                    break;
                case FightMode.Friend:
                    ShowAdsBefore(StartHotSeat);
                    break;
                case FightMode.Online:
                    ShowAdsBefore(StartOnlinePVP);
                    break;
                default:
                    break;
            }
        });
    }
    

    

    /// <summary>
    /// Called by name through Invoke in StartChampionMode.
    /// </summary>
    private void ChampionLoad()
    {
        SceneManager.LoadScene("Champion");
    }
    
    private void _choiceChampion()
    {
        currentMode = FightMode.Champion;
        DisableTitleScreen();
        modeVsPcPanel.SetActive(true);
    }

    /// <summary>
    /// A value of -1 in either field means no championship run is in progress. Otherwise the player
    /// first has to choose between continuing and leaving.
    /// </summary>
    public void ChoiceChampionMode()
    {
        if (Saver.championSkinNum == -1 || Saver.championSetNum == -1)
        {
            _choiceChampion();
        }
        else
        {
            championExitPanel.SetActive(true);
        }
    }

    public void DisableContinueChampPanel()
    {
        championExitPanel.SetActive(false);
    }

    /// <summary>
    /// Resets the saved run before choosing the mode again, so StartChampionMode takes the newly
    /// picked skin.
    /// </summary>
    public void LeaveChampion()
    {
        Saver.ResetChampionProgress();
        championExitPanel.SetActive(false);
        _choiceChampion();
    }

    public void ChoiceOnlinePVP()
    {
        currentMode = FightMode.Online;
        DisableTitleScreen();
        modeVsPcPanel.SetActive(true);
    }

    public void ChoiceTraining()
    {
        currentMode = FightMode.Training;
        DisableTitleScreen();
        modeVsPcPanel.SetActive(true);
    }

    public void ChoiceHotSeat()
    {
        currentMode = FightMode.Friend;
        DisableTitleScreen();
        modeVsPcPanel.SetActive(true);
    }

    /// <summary>
    /// Saves the picked skin and clears its new mark. isRandomEnemy tells the next scene to pick
    /// the opponent.
    /// </summary>
    private void StartPCMode()
    {
        Saver.baseSkinNum = id_char + 1;
        Saver.RemoveNewSign(Saver.baseSkinNum);
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Начал_бой_против_компьютера");
        AppMetrica.Instance.ReportEvent("Начал_бой_против_компьютера");
        AppsFlyer.trackRichEvent("Начал_бой_против_компьютера", new Dictionary<string, string>());
        Facebook.Unity.FB.LogAppEvent("Начал_бой_против_компьютера");
        Saver.isRandomEnemy = true;
        SceneManager.LoadScene("SideChoice");
    }
    
    private void StartTrainingMode()
    {
        Saver.baseSkinNum = id_char + 1;
        Saver.RemoveNewSign(Saver.baseSkinNum);
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Начал_тренеровку");
        AppMetrica.Instance.ReportEvent("Начал_тренеровку");
        AppsFlyer.trackRichEvent("Начал_тренеровку", new Dictionary<string, string>());
        Facebook.Unity.FB.LogAppEvent("Начал_тренеровку");
        Saver.isRandomEnemy = false;
        SceneManager.LoadScene("SideChoiceTraining");
    }
    
    /// <summary>
    /// IsStartedPVP stays set until the menu's Awake reads it, so leaving without a result still
    /// counts as a PVP loss.
    /// </summary>
    private void StartOnlinePVP()
    {
        Saver.baseSkinNum = id_char + 1;
        Saver.RemoveNewSign(Saver.baseSkinNum);
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Начал_бой_в_Онлайн_ПВП");
        AppMetrica.Instance.ReportEvent("Начал_бой_в_Онлайн_ПВП");
        AppsFlyer.trackRichEvent("Начал_бой_в_Онлайн_ПВП", new Dictionary<string, string>());
        Facebook.Unity.FB.LogAppEvent("Начал_бой_в_Онлайн_ПВП");
        Saver.isRandomEnemy = true;
        Saver.IsStartedPVP = true;
        SceneManager.LoadScene("SideChoiceOnlinePVP");
    }

    /// <summary>
    /// Hot seat does not set baseSkinNum, and isHotSeat is cleared again in the menu's Awake.
    /// </summary>
    private void StartHotSeat()
    {
        Saver.isRandomEnemy = false;
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Начал_бой_в_режиме_ХотСит");
        AppMetrica.Instance.ReportEvent("Начал_бой_в_режиме_ХотСит");
        AppsFlyer.trackRichEvent("Начал_бой_в_режиме_ХотСит", new Dictionary<string, string>());
        Facebook.Unity.FB.LogAppEvent("Начал_бой_в_режиме_ХотСит");
        Saver.isHotSeat = true;
        SceneManager.LoadScene("SideChoiceHotSeat");
    }

    /// <summary>
    /// A run in progress keeps its skin. Only a fresh run takes the picked character. The scene
    /// loads 0.7 seconds later.
    /// </summary>
    private void StartChampionMode()
    {
        if (Saver.championSkinNum == -1)
        {
            Saver.championSkinNum = id_char + 1;
            Saver.RemoveNewSign(Saver.championSkinNum);
        }
        
        Invoke("ChampionLoad", 0.7f);
    }
    
    /// <summary>
    /// Continues the run by forcing Champion mode and going through the normal To_Fight path,
    /// including the ad check.
    /// </summary>
    public void nextChampion()
    {
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Продолжил_Турнир");
        AppMetrica.Instance.ReportEvent("Продолжил_Турнир");
        AppsFlyer.trackRichEvent("Продолжил_Турнир", new Dictionary<string, string>());
        Facebook.Unity.FB.LogAppEvent("Продолжил_Турнир");
        currentMode = FightMode.Champion;
        To_Fight();
    }
    
    /// <summary>
    /// Costs 600 coins; with fewer coins nothing happens.
    /// </summary>
    public void BuyBonusChest()
    {
        if (Saver.money >= 600)
        {
            Saver.money -= 600;
            FreeChestRoulette.RouletteStart();
            EnableTitleScreen();
        }
    }
    
    public void ShowNewSkinPopup(int skinNo)
    {
        AudioPlayer.Instance.PlayApplause();
        PopupBoxerSkin.SetActive(true);
        PopUpBoxer.instance.SetSkin(skinNo);
    }

    /// <summary>
    /// Reloading the active scene runs Awake again on the wiped saves.
    /// </summary>
    public void DeleteAllSaves()
    {
        Saver.DeleteAll();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Skin numbers start at 1, so the loop covers 1 to charsCount inclusive.
    /// </summary>
    public void UnlockAllCharacters()
    {
        for (int i = 1; i < (Saver.charsCount + 1); i++)
        {
            Saver.MakeAvailable(i, true);
        }
    }
    
    public void AddGold()
    {
        Saver.AddMoney(5000);
    }
    
    /// <summary>
    /// Opens the store page and grants the rating reward 0.7 seconds later.
    /// </summary>
    public void RateGame()
    {
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Нажал_на_Оценить_Игру");
        AppMetrica.Instance.ReportEvent("Нажал_на_Оценить_Игру");
        AppsFlyer.trackRichEvent("Нажал_на_Оценить_Игру", new Dictionary<string, string>());
        Facebook.Unity.FB.LogAppEvent("Нажал_на_Оценить_Игру");
            
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.SymeLia.Punchmasters");

        Invoke("RateGameLater", 0.7f);
    }

    /// <summary>
    /// The 1000-coin reward is paid only once, since isRated stays true after the first time.
    /// </summary>
    private void RateGameLater()
    {
        if (!Saver.isRated)
        {
            Saver.AddMoney(1000);
        }
        
        Saver.isRated = true;
    }

    public void AddWins()
    {
    }

    /// <summary>
    /// The label shows double the reward, while the money controller gets goldReward again, the
    /// same amount Awake already sent once.
    /// </summary>
    public void GetTrainingX2()
    {
        Firebase.Analytics.FirebaseAnalytics.LogEvent("Получил_Х2_после_тренеровки");
        AppMetrica.Instance.ReportEvent("Получил_Х2_после_тренеровки");
        AppsFlyer.trackRichEvent("Получил_Х2_после_тренеровки", new Dictionary<string, string>());
        Facebook.Unity.FB.LogAppEvent("Получил_Х2_после_тренеровки");
        MoneyCongrats.text = (goldReward * 2).ToString();
        MoneyCongratsGO.SetActive(true);
        MoneyController.instance.currentWinCount = goldReward;
        MoneyController.instance.winMoneyAnim();
    }

    /// <summary>
    /// Skipped when no music player exists in the scene.
    /// </summary>
    private void PlayLobbyMusic()
    {
        if (AudioPlayerMusic.Instance != null)
        {
            AudioPlayerMusic.Instance.PlayLobbyMusic();
        }
    }
}
