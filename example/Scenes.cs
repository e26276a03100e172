using System.Collections.Generic;
using DragonBones;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Builds the scenes Unity would load: MainMenu, Champion, Battle and Achievements. Each is built
/// under an inactive root with its inspector values, then activated, so Awake and OnEnable run as
/// Unity runs them. Other scenes (SideChoice...) are not part of these sources and stay empty.
/// </summary>
public static class Scenes
{
    private static bool registered;

    public static void Register()
    {
        // Registering twice would attach a second handler and build every scene twice.
        if (!registered)
        {
            registered = true;
            SceneManager.sceneLoaded += (Scene scene, LoadSceneMode mode) => Build(scene.name);
        }
    }

    public static bool IsBuilt(string name)
    {
        // Must list exactly the names handled in Build's switch.
        return name == "MainMenu" || name == "Champion" || name == "Battle" || name == "Achievements";
    }

    public static void Build(string name)
    {
        if (!IsBuilt(name))
        {
            // Other scenes still report in, so Run treats the load as done and compares against
            // the empty scene.
            Host.SceneBuilt(null);
            return;
        }
        GameObject root = new GameObject(name);
        // Inactive while built, so no Awake or OnEnable runs before the inspector values are set.
        root.SetActive(false);
        switch (name)
        {
            case "MainMenu":
                BuildMainMenu(root.transform);
                break;
            case "Champion":
                BuildChampion(root.transform);
                break;
            case "Battle":
                BuildBattle(root.transform);
                break;
            case "Achievements":
                BuildAchievements(root.transform);
                break;
        }
        // The snapshot is taken before activation, so what Awake and OnEnable change shows up as
        // changes.
        Host.SceneBuilt(root);
        root.SetActive(true);
    }

    /// <summary>
    /// Prefabs are kept under an inactive holder, out of the running scene.
    /// </summary>
    private static Transform Prefabs(Transform root)
    {
        // The holder's name is what Host uses to leave templates out of listings and snapshots.
        return Child("Prefabs", root, false).transform;
    }

    private static UnityArmatureComponent Armature(string name, Transform parent)
    {
        UnityFactory.factory.Clear(false);
        UnityDragonBonesData data = Resources.Load<UnityDragonBonesData>("For_StartPack/starterpack_Data");
        UnityFactory.factory.LoadData(data, false, 0.01f, 1f);
        UnityArmatureComponent armature = UnityFactory.factory.BuildArmatureComponent("fatality", string.Empty, string.Empty, string.Empty, null, false);
        armature.gameObject.name = name;
        armature.transform.SetParent(parent, false);
        UnityFactory.factory.Clear(false);
        return armature;
    }

    private static Transform Managers(Transform root)
    {
        Transform managers = Child("Managers", root).transform;
        Add<AssetBundles_Manager>("AssetBundles", managers);
        Fill(Add<AudioPlayer>("AudioPlayer", managers));
        Fill(Add<AudioPlayerMusic>("AudioPlayerMusic", managers));
        Add<BattleStats>("BattleStats", managers);
        return managers;
    }

    private static RouletteController Roulette(string name, Transform parent, Transform prefabs, bool lootBox)
    {
        RouletteController roulette = Add<RouletteController>(name, parent);
        roulette.lootBox = lootBox;
        GameObject redBack = Child(name + "Slot", prefabs);
        redBack.AddComponent<RectTransform>();
        redBack.AddComponent<Image>();
        GameObject coin = Child(name + "Coin", prefabs);
        coin.AddComponent<Image>();
        CoinInfo[] coins = new CoinInfo[3];
        // Index-paired: reward 100 has weight 50, 250 has 30, 500 has 20.
        int[] rewards = { 100, 250, 500 };
        int[] weights = { 50, 30, 20 };
        for (int i = 0; i < coins.Length; i++)
        {
            coins[i] = new CoinInfo { reward = rewards[i], probability = weights[i], prefab = coin };
        }
        AvatarInfo[] avatars = new AvatarInfo[6];
        int[] skins = { 3, 4, 5, 6, 7, 9 };
        for (int i = 0; i < avatars.Length; i++)
        {
            avatars[i] = new AvatarInfo { num = skins[i], probability = 10 };
        }
        // Set before Fill, which leaves fields that already have a value.
        Set(roulette, "coins", coins);
        Set(roulette, "avatars", avatars);
        Set(roulette, "redBack", redBack);
        Fill(roulette);
        // Filled as blank children above, then hidden.
        Get<GameObject>(roulette, "panel").SetActive(false);
        Get<GameObject>(roulette, "button").SetActive(false);
        Get<GameObject>(roulette, "buttonX2").SetActive(false);
        return roulette;
    }

    public static void BuildMainMenu(Transform root)
    {
        Transform prefabs = Prefabs(root);
        Transform managers = Managers(root);
        Fill(Add<MoneyController>("MoneyController", managers));
        BonusManager bonus = Fill(Add<BonusManager>("BonusManager", managers));
        bonus.BonusUI.SetActive(false);
        NewSurprize surprize = Add<NewSurprize>("NewSurprize", managers);
        Add<AdsManager>("AdsManager", managers).GameId = "menu";
        Add<Purchase>("Purchase", managers);
        Add<GoogleCloudSavesHandler>("CloudSaves", managers);
        MenuBoxerSkin menuBoxer = Add<MenuBoxerSkin>("MenuBoxer", managers);
        menuBoxer.thisAnimator = Armature("MenuBoxerArmature", menuBoxer.transform);
        menuBoxer.ResultPosition = new Vector3(300, 0, 0);

        Transform canvas = Child("Canvas", root).transform;
        MainMenu_manager menu = Add<MainMenu_manager>("Menu", canvas);

        // Panels the menu opens later start hidden, as the scene saves them.
        foreach (string panel in new[] { "modeVsPcPanel", "settingsPanel", "winFailePanel", "noAdsPanel", "championPanel", "BackToTitleButton",
            "PopupBoxerSkin", "canvStarterPack", "canvSpec", "canvLootBox", "MoneyCongratsGO", "logoTutor", "firstVictoryIcon",
            "BattleResultsPanel", "championRewardButton", "TrainingX2Button" })
        {
            // These must be set before Fill(menu) below, or Fill would add visible replacements in
            // their place.
            Set(menu, panel, Child(panel, canvas, false));
        }

        ContinueChampPopup continuePopup = Fill(Add<ContinueChampPopup>("ContinueChampPopup", canvas, false));
        Set(menu, "championExitPanel", continuePopup.gameObject);

        GameObject[] cups = new GameObject[4];
        for (int i = 0; i < cups.Length; i++)
        {
            // The cups start black and hidden.
            Image cup = Add<Image>("Cup" + i, canvas, false);
            cup.color = Color.black;
            cups[i] = cup.gameObject;
        }
        Set(menu, "cups", cups);
        // One entry per cup, four each, matching the four cups.
        Set(menu, "championRewardsMoney", new[] { 1000, 2000, 4000, 8000 });
        Set(menu, "championRewardsSkins", new[] { 0, 20, 25, 40 });

        CongratsChamp congrats = Add<CongratsChamp>("CongratsChamp", canvas, false);
        congrats.cups = Objects("CongratsCup", 4, congrats.transform, false).ToArray();
        congrats.coins = Objects("CongratsCoins", 4, congrats.transform, false).ToArray();
        menu.champCongrats = Fill(congrats);

        Transform popup = Get<GameObject>(menu, "PopupBoxerSkin").transform;
        Fill(Add<PopUpBoxer>("PopUpBoxer", popup));

        menu.FreeChestRoulette = Roulette("FreeChestRoulette", canvas, prefabs, false);

        GameObject achievements = Child("Achievements", canvas, false);
        AchievementsManager achievementsManager = Add<AchievementsManager>("AchievesPanel", achievements.transform);
        achievementsManager.Rows = Many<Text>("Row", 7, achievementsManager.transform);
        menu.AchievesPanel = achievementsManager.gameObject;
        menu.AchievesNewIcon = Fill(Add<NewAchievemenNote>("AchievesNewIcon", canvas));

        UnlockModeForWins online = Fill(Add<UnlockModeForWins>("UnlockOnline", canvas));
        online.WinsNeeded = 3;
        UnlockModeForWins hotSeat = Fill(Add<UnlockModeForWins>("UnlockHotSeat", canvas));
        hotSeat.WinsNeeded = 1;
        menu.UnlockableModes = new List<UnlockModeForWins> { online, hotSeat };

        menu.gpsLogIn = Add<GpsLogIn>("GpsLogIn", canvas);
        menu.surprize = surprize;
        // Filled last, so only fields still empty get blank objects.
        Fill(menu);

        // Runs after Fill(menu); BuildStarterPack reads canvStarterPack, which was set above.
        BuildCarousel(Get<GameObject>(menu, "modeVsPcPanel").transform, prefabs);
        BuildShop(canvas, prefabs);
        BuildStarterPack(menu.canvStarterPack.transform, prefabs);

        foreach (string label in new[] { "SStext", "SMtext", "lenta_winfail", "lenta_charname", "lenta_chardescr" })
        {
            Text text = Add<Text>(label, canvas);
            text.gameObject.AddComponent<SpecialLangText>().special_name = label;
        }
        LangText play = Add<LangText>("PlayLabel", canvas);
        play.gameObject.AddComponent<Text>();
        play.eng_text = "PLAY";
        play.rus_text = "ИГРАТЬ";

        Text info = Add<Text>("InformationWindow", canvas, false);
        InformationWindow window = info.gameObject.AddComponent<InformationWindow>();
        window.infoText = info;
        window.info = info.gameObject.AddComponent<I2.Loc.Localize>();

        Image tinted = Add<Image>("TintedButton", canvas);
        tinted.color = new Color(1f, 0.5f, 0f);
        Image follower = Add<Image>("FollowerIcon", tinted.transform);
        follower.gameObject.AddComponent<ColorToParent>();

        ShaderRect shaderRect = Add<ShaderRect>("ShaderRect", canvas);
        shaderRect.targetMat = Asset<Material>("StripMaterial");
        shaderRect.ReferencedRect = Add<RectTransform>("ReferencedRect", shaderRect.transform);
        shaderRect.ReferencedRect.sizeDelta = new Vector2(1000, 200);
        shaderRect.targetRect = Add<RectTransform>("TargetRect", shaderRect.transform);
        shaderRect.targetRect.sizeDelta = new Vector2(200, 200);
    }

    private static void BuildCarousel(Transform panel, Transform prefabs)
    {
        GameObject avatar = Child("AvatarPrefab", prefabs);
        avatar.AddComponent<RectTransform>();
        SelectorAvatar selector = avatar.AddComponent<SelectorAvatar>();
        Fill(selector);
        // The avatar template starts with both player markers and the new sign hidden.
        selector.Player1.gameObject.SetActive(false);
        selector.Player2.gameObject.SetActive(false);
        selector.NewSign.gameObject.SetActive(false);
        selector.SkinImage.gameObject.AddComponent<SendSiblingIndexToCharSelector>();

        // Built off and switched on only once its fields are set; it still stays hidden while
        // modeVsPcPanel is off.
        GameObject carousel = Child("CharacterSelection", panel, false);
        ScrollRect scroll = carousel.AddComponent<ScrollRect>();
        RectTransform content = Add<RectTransform>("Content", carousel.transform);
        content.gameObject.AddComponent<HorizontalLayoutGroup>().spacing = 300;
        scroll.content = content;

        CharacterSelection selection = carousel.AddComponent<CharacterSelection>();
        selection.charData = Resources.Load<CharactersData>("CharactersData");
        selection.AvatarPrefab = avatar;
        selection.CenterPoint = Add<Transform>("CenterPoint", panel);
        selection.MinVelocitySquared = 1;
        string[] buttons = { "SelectButton", "UnlockCoinsButton", "BuyButton", "VideosButton", "Tip1", "Tip2", "Tip3", "Tip4", "Tip5", "Tip6",
            "FirstPlayerButton", "SecondPlayerButton", "Tip7" };
        selection.Buttons = new List<GameObject>();
        foreach (string button in buttons)
        {
            selection.Buttons.Add(Child(button, carousel.transform, false));
        }
        selection.BackDrops = new List<Sprite> { Asset<Sprite>("Owned"), Asset<Sprite>("Paid"), Asset<Sprite>("Coins"), Asset<Sprite>("Other") };
        Fill(selection);
        selection.PVPStatsPanel.SetActive(false);
        carousel.SetActive(true);
    }

    private static void BuildShop(Transform canvas, Transform prefabs)
    {
        ShopManager shop = Add<ShopManager>("ShopManager", canvas);
        shop.RouletteLootBox = Roulette("LootBoxRoulette", canvas, prefabs, true);
        Fill(shop);
        // These are made by Fill(shop) just above, so they exist only after it.
        foreach (GameObject hidden in new[] { shop.ShopBack, shop.ShopCanvas, shop.ShopBackButton, shop.GotNoAds, shop.GotSarterPack,
            shop.GotSpecX2, shop.GotLadiesPack, shop.GotAllChars })
        {
            hidden.SetActive(false);
        }
    }

    private static void BuildStarterPack(Transform panel, Transform prefabs)
    {
        GameObject helm = Child("HelmPrefab", prefabs);
        helm.AddComponent<SpriteRenderer>();
        int[] skins = { 8, 15, 34 };
        for (int i = 0; i < skins.Length; i++)
        {
            // Skins 8, 15 and 34 get dances 1, 2 and 3.
            StarterPackBoxer boxer = Add<StarterPackBoxer>("StarterPackBoxer" + skins[i], panel);
            boxer.skinNum = skins[i];
            boxer.danceNumber = i + 1;
            boxer.Scale = Vector3.one;
            boxer.HelmSprite = helm;
        }
    }

    public static void BuildChampion(Transform root)
    {
        Transform prefabs = Prefabs(root);
        Transform managers = Managers(root);
        Fill(Add<BattleFade>("BattleFade", managers)).Curtain.SetActive(false);

        ChampionController controller = Add<ChampionController>("ChampionController", managers);
        controller.Cup1Enemies = new[] { 2, 3, 4 };
        controller.Cup2Enemies = new[] { 5, 6, 7, 9 };
        controller.Cup3Enemies = new[] { 11, 12, 13, 14, 16 };
        controller.Cup4Enemies = new[] { 17, 18, 19, 21, 22, 23 };
        // The point template lives under Prefabs, so its labels are hidden on the template itself.
        ChampionPointGenerator point = Fill(Add<ChampionPointGenerator>("FightPoint", prefabs));
        point.fightLabel.SetActive(false);
        point.redX.SetActive(false);
        controller.PointPrefab = point;
        controller.PointsParent = Add<Transform>("FightList", root);

        ChampionCupSelector selector = Add<ChampionCupSelector>("ChampionCupSelector", root);
        RectTransform parent = Add<RectTransform>("Cups", selector.transform);
        parent.sizeDelta = new Vector2(900, 600);
        Set(selector, "parent", parent);
        RectTransform[] cups = new RectTransform[4];
        for (int i = 0; i < cups.Length; i++)
        {
            cups[i] = Add<RectTransform>("Cup" + i, parent);
        }
        Set(selector, "cups", cups);
        // Indexed by cup like the prizes: the first cup costs 0 and pays 1000; the last costs
        // 3000, pays 8000 and gives skin 40.
        Set(selector, "prices", new[] { 0, 500, 1500, 3000 });
        selector.prizes = new List<ChampPrize>
        {
            new ChampPrize { hasHero = false, money = 1000, MoneySpriteIndex = 0 },
            new ChampPrize { hasHero = true, HeroSkin = 20, money = 2000, MoneySpriteIndex = 1 },
            new ChampPrize { hasHero = true, HeroSkin = 25, money = 4000, MoneySpriteIndex = 1 },
            new ChampPrize { hasHero = true, HeroSkin = 40, money = 8000, MoneySpriteIndex = 2 },
        };
        // Three images, matching MoneySpriteIndex values 0 to 2.
        selector.MoneyImageGO = Objects("MoneyImage", 3, selector.transform).ToArray();
        Fill(selector);
    }

    // Only what LoadMainScene needs: nothing in these sources fills achievement rows there.
    public static void BuildAchievements(Transform root)
    {
        Fill(Add<AudioPlayer>("AudioPlayer", root));
        Add<LoadMainScene>("BackButton", root);
    }

    public static void BuildBattle(Transform root)
    {
        Transform prefabs = Prefabs(root);
        Transform managers = Managers(root);
        // The objects kept across loads (DontDestroyOnLoad) are roots of the scene.
        BoxerSpriteInfo spriteInfo = Add<BoxerSpriteInfo>("BoxerSpriteInfo", null);
        spriteInfo.L_SkinNumber = 1;
        spriteInfo.R_SkinNumber = 2;
        Add<BattleInfo>("BattleInfo", null);
        TestingBundlesLoader loader = Add<TestingBundlesLoader>("TestingBundlesLoader", managers);
        loader.playerSkin = 1;
        loader.enemySkin = 2;

        BattleController battle = Add<BattleController>("BattleController", root);
        battle.IsLeftPlayer = true;
        battle.LeftBoxer = Boxer("LeftBoxer", 1, root, false);
        battle.RightBoxer = Boxer("RightBoxer", 2, root, true);
        // Another root of its own, like BoxerSpriteInfo and BattleInfo. Run keeps comparing
        // objects whose top name is not the scene's across a load.
        Add<UIBattle>("UIBattle", null);

        PauseButton pause = Fill(Add<PauseButton>("PauseButton", root));
        pause.PauseMenu.SetActive(false);
        pause.LeaveChampionshipUI.SetActive(false);
        pause.LeaveOnlinePVP.SetActive(false);

        FatalityAnimationController fatality = Add<FatalityAnimationController>("FatalityAnimationController", root);
        fatality.BackgroundTransform = Add<Transform>("Background", root);
        Armature("BackgroundArmature", fatality.BackgroundTransform);
        fatality.FatalityAnimator = Armature("FatalityAnimator", fatality.transform);
        fatality.PreFatalityAnimator = Armature("PreFatalityAnimator", fatality.transform);

        Transform camera = Add<Transform>("Camera", root);
        camera.localPosition = new Vector3(0, 0, -10);
        CameraShaker shaker = Add<CameraShaker>("CameraShaker", root);
        shaker.CameraTransform = camera;
        shaker.allShakes = new List<Shake>
        {
            new Shake { shakeTime = 0.2f, Duration = 0.5f, Force = 2f, ShakeRate = 0.1f },
            new Shake { shakeTime = 1f, Duration = 0.3f, Force = 1f, ShakeRate = 0.05f },
        };
        // One flag per shake, two to match allShakes.
        shaker.isUsed = new List<bool> { false, false };
        shaker.effect = AnimationCurve.Linear(0, 1, 1, 0);

        GameObject blood = Child("BloodEffect", prefabs);
        blood.AddComponent<ParticleSystem>();
        FatalityAdditions additions = Add<FatalityAdditions>("FatalityAdditions", root);
        additions.IsFatality = true;
        additions.allSpawns = new List<AnimSpawn>
        {
            new AnimSpawn { SpawnPrefab = blood, SpawnAt = 0.5f, DestroyAfter = 1f, AttachTo = "head", IsLinked = true, RotationZ = 30 },
            new AnimSpawn { SpawnPrefab = blood, SpawnAt = 1f, AttachTo = "body", RotationZ = 0 },
        };
        // One flag per spawn, two to match allSpawns.
        additions.IsSpawnUsed = new List<bool> { false, false };
        additions.allSpawnedGO = new List<GameObject>();
        additions.ParticlesCollisionPlane = Add<Transform>("Floor", root);

        DummyDestroy dummy = Add<DummyDestroy>("TrainingDummy", root);
        dummy.ForceMult = 5;
        dummy.allSprites = Many<SpriteRenderer>("DummyPart", 3, dummy.transform);
        dummy.allBodies = new List<Rigidbody2D>();
        dummy.allJoints = new List<FixedJoint2D>();
        // Every part gets one body and one joint, so the three lists stay index-aligned.
        foreach (SpriteRenderer part in dummy.allSprites)
        {
            dummy.allBodies.Add(part.gameObject.AddComponent<Rigidbody2D>());
            dummy.allJoints.Add(part.gameObject.AddComponent<FixedJoint2D>());
        }
    }

    private static BoxerController Boxer(string name, int skin, Transform root, bool isAI)
    {
        BoxerController boxer = Add<BoxerController>(name, root);
        boxer.IsAI = isAI;
        Fill(boxer);
        // Added before Defeat below, whose GetComponent needs it.
        boxer.BodyCollider.AddComponent<Rigidbody2D>();
        // GroundJoint is a body made by Fill(boxer).
        boxer.GroundJoint.bodyType = RigidbodyType2D.Kinematic;
        boxer.GroundJoint.gameObject.AddComponent<TransformLerp>();

        BoxerSpriteSetup setup = boxer.gameObject.AddComponent<BoxerSpriteSetup>();
        setup.SkinNumber = skin;
        Fill(setup);
        // All five parts are made by Fill(setup). Body_Damage gets a renderer and a boxer but no
        // part type.
        foreach (DamageToParts part in new[] { setup.Nose, setup.Mouth, setup.R_Eye, setup.L_Eye, setup.Body_Damage })
        {
            part.gameObject.AddComponent<SpriteRenderer>();
            part.thisBoxer = boxer;
        }
        setup.Nose.thisPartType = DamageToParts.PartType.Nose;
        setup.Mouth.thisPartType = DamageToParts.PartType.Mouth;
        setup.R_Eye.thisPartType = DamageToParts.PartType.R_Eye;
        setup.L_Eye.thisPartType = DamageToParts.PartType.L_Eye;

        Defeat defeat = boxer.gameObject.AddComponent<Defeat>();
        defeat.allRB = new List<Rigidbody2D> { boxer.BodyCollider.GetComponent<Rigidbody2D>(), boxer.GroundJoint };
        foreach (Rigidbody2D body in defeat.allRB)
        {
            body.drag = 1;
            body.angularDrag = 1;
        }
        Add<YourSideIndication>("YourSide", boxer.transform).thisBoxer = boxer;
        return boxer;
    }
}
