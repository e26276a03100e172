/*
 * Drives the Battle scene through its components and checks what each action leaves on screen and
 * in the fighters: skin sprites, damage bundles per side, damage stages, defeat, pausing, fatality
 * effects, camera shake, the training dummy and the side marker. Each test starts from Play.Fresh
 * and reaches objects through Play.Find and the scene singletons. Time moves through Host.Frames,
 * so every timing assertion is measured from the call just before it. Static state such as Saver
 * flags is set inside a test before the call that reads it.
 */
using DragonBones;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The fight scene, from the scene as it loads to what the player sees.
/// </summary>
public class BattleTests
{
    /// <summary>
    /// Path prefix for boxer assets; a skin number and a file name are appended, so skin 2's head
    /// becomes Boxer + "2/head.png".
    /// </summary>
    private const string Boxer = "Assets/InBundles/boxer";

    /// <summary>
    /// Index 0 is the left fighter and 1 the right, as the tests that compare Setup(1) hits with
    /// RightBoxer show.
    /// </summary>
    private static BoxerSpriteSetup Setup(int n)
    {
        return Play.Find<BoxerSpriteSetup>(n);
    }

    /// <summary>
    /// Reads the sprite now on the part's SpriteRenderer, which is what a hit or a reset swaps.
    /// </summary>
    private static Sprite Shown(Component part)
    {
        return part.GetComponent<SpriteRenderer>().sprite;
    }

    /// <summary>
    /// The damage sprite that bundle gives; it must have one, so sameness tells the bundle used.
    /// </summary>
    private static Sprite Adds(AssetBundle bundle, int skin, int damage)
    {
        // Skin and damage number build the path, e.g. skin 2 and damage 40 give Boxer +
        // "2/damage_40.png".
        Sprite sprite = bundle.LoadAsset<Sprite>(Boxer + skin + "/damage_" + damage + ".png");
        Assert.NotNull(sprite);
        return sprite;
    }

    /// <summary>
    /// Searches only the armature's direct children by exact name and returns null when none
    /// matches, so nested slots are not found.
    /// </summary>
    private static Transform Slot(Transform armature, string name)
    {
        foreach (Transform child in armature)
        {
            if (child.name == name)
            {
                return child;
            }
        }
        return null;
    }

    private static string Scene()
    {
        return SceneManager.GetActiveScene().name;
    }

    /// <summary>
    /// Left wears skin 1 and right skin 2, and every damageable part holds eight stages loaded from
    /// its own side's bundle.
    /// </summary>
    [Fact]
    public void FightersWearTheirSkinsAndTheirSidesDamage()
    {
        Play.Fresh("Battle");
        BoxerSpriteSetup left = Setup(0);
        BoxerSpriteSetup right = Setup(1);
        Assert.Equal(Boxer + "1/body.png", left.Body.sprite.name);
        Assert.Equal(Boxer + "1/footR2.png", left.Foot_R.sprite.name);
        Assert.Equal(Boxer + "1/helm.png", left.Helm.sprite.name);
        Assert.Equal(Boxer + "1/body_adds.png", left.BodyAdds.sprite.name);
        Assert.Equal(Boxer + "2/head.png", right.Head.sprite.name);
        Assert.Equal(Boxer + "2/fistL.png", right.Fist_L.sprite.name);
        Assert.Equal(8, left.Mouth.DamageProgression.Count);
        // Stage 2 of the left Mouth is damage_27 from the player bundle, and stage 7 of the right
        // body is damage_40 from the enemy bundle; Assert.Same proves which bundle each came from.
        Assert.Same(Adds(BattleInfo.instance.PlayerSkinAdds, 1, 27), left.Mouth.DamageProgression[2]);
        Assert.Same(Adds(BattleInfo.instance.EnemySkinAdds, 2, 40), right.Body_Damage.DamageProgression[7]);
    }

    /// <summary>
    /// A part shows stage HitCount − 1: two hits on the right Nose show damage_2, the second entry
    /// of a list that starts at damage_1.
    /// </summary>
    [Fact]
    public void HitsMarkThePartAndAreWrittenToTheBoxer()
    {
        Play.Fresh("Battle");
        DamageToParts nose = Setup(1).Nose;
        nose.OnHit();
        nose.OnHit();
        Assert.Equal(2, nose.HitCount);
        Assert.Equal(2, BattleController.instance.RightBoxer.NoseDamage);
        Assert.Equal(Boxer + "2/damage_2.png", Shown(nose).name);

        BattleController.instance.LeftBoxer.L_EyeDamage = 3;
        DamageToParts eye = Setup(0).L_Eye;
        // Reset reads the count back from the boxer, so L_EyeDamage 3 gives HitCount 3 and stage
        // index 2, which is damage_19 in a list that starts at damage_17.
        eye.Reset();
        Assert.Equal(3, eye.HitCount);
        Assert.Equal(Boxer + "1/damage_19.png", Shown(eye).name);
    }

    [Fact]
    public void DefeatStopsBothFightersAndFreesTheLoser()
    {
        Play.Fresh("Battle");
        BoxerController left = BattleController.instance.LeftBoxer;
        BoxerController right = BattleController.instance.RightBoxer;
        // All four fists are put into a drag first, so the test sees that defeat cancels drags and
        // does not just disable the components.
        FistDraggable[] fists = { left.RFistDraggable, left.LFistDraggable, right.RFistDraggable, right.LFistDraggable };
        foreach (FistDraggable fist in fists)
        {
            fist.OnBeginDrag(new PointerEventData(null));
            Assert.True(fist.IsDragging);
        }

        Defeat defeat = right.GetComponent<Defeat>();
        defeat.OnDefeat();
        // One frame lets defeat take effect: the loser's ground joint turns Dynamic while the
        // winner's stays Kinematic, and neither side is left under AI.
        Host.Frames(Host.FrameTime);
        Assert.False(left.IsAI);
        Assert.False(right.IsAI);
        // A fist passes only when its drag is cancelled and its component is disabled.
        Assert.All(fists, fist => Assert.False(fist.IsDragging || fist.enabled));
        Assert.Equal(RigidbodyType2D.Dynamic, right.GroundJoint.bodyType);
        Assert.Equal(RigidbodyType2D.Kinematic, left.GroundJoint.bodyType);
        Assert.False(right.GroundJoint.GetComponent<TransformLerp>().enabled);
        // The loser has two rigidbodies in allRB, and both lose all linear and angular drag.
        Assert.Equal(2, defeat.allRB.Count);
        Assert.All(defeat.allRB, body => Assert.True(body.drag == 0 && body.angularDrag == 0));
    }

    [Fact]
    public void PausingFreezesTimeAndLeavingGoesBackToTheMenu()
    {
        Play.Fresh("Battle");
        PauseButton pause = Play.Find<PauseButton>();
        pause.ShowPauseMenu();
        Assert.True(pause.PauseMenu.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        pause.ClosePauseMenu();
        Assert.False(pause.PauseMenu.activeSelf);
        Assert.Equal(1f, Time.timeScale);

        pause.ShowPauseMenu();
        // Win is set just before leaving, to show that LoadMainMenu clears it back to Nothing
        // instead of carrying it to the menu.
        Saver.winFailStatus = WinFailStatus.Win;
        pause.LoadMainMenu();
        Assert.Equal(WinFailStatus.Nothing, Saver.winFailStatus);
        Assert.Equal(1f, Time.timeScale);
        // The singletons are checked with == null after a frame because a destroyed Unity object
        // is not a C# null but compares equal to null.
        Host.Frames(Host.FrameTime);
        Assert.True(UIBattle.instance == null);
        Assert.True(BattleInfo.instance == null);
        Assert.True(BoxerSpriteInfo.instance == null);
        Assert.Equal("MainMenu", Scene());
    }

    // The host's report: a load against the scene as built, then changes stamped with their time.
    [Fact]
    public void TheReportShowsWhatALineDidAndWhen()
    {
        Play.Fresh("MainMenu");
        // The right YourSide marker is off with no time stamp, at load, while the left one goes
        // off at about 2.5 s.
        string report = Host.Run("load Battle");
        Assert.Contains("  off: Battle/RightBoxer/YourSide\n", report);
        Assert.Contains("  off: Battle/LeftBoxer/YourSide (2.5", report);

        // The blood effect is made at 0.50 s and destroyed near 1.5 s, so it lives about one
        // second.
        report = Host.Run("FatalityAdditions InitAndStart");
        Assert.Contains("  made: Battle/FatalityAnimationController/FatalityAnimator/head/BloodEffect(Clone) (0.50s)", report);
        Assert.Contains("  destroyed: Battle/FatalityAnimationController/FatalityAnimator/head/BloodEffect(Clone) (1.5", report);
    }

    /// <summary>
    /// The first effect is due between 0.44 s and 0.56 s, on the head slot, turned 30 degrees and
    /// colliding with ParticlesCollisionPlane.
    /// </summary>
    [Fact]
    public void FatalityEffectsAppearOnTheirPartsInTimeAndGo()
    {
        Play.Fresh("Battle");
        FatalityAdditions additions = Play.Find<FatalityAdditions>();
        Transform fatality = FatalityAnimationController.instance.FatalityAnimator.transform;
        additions.InitAndStart();
        Host.Frames(0.44f);
        Assert.Empty(additions.allSpawnedGO);
        Host.Frames(0.12f);
        GameObject blood = Assert.Single(additions.allSpawnedGO);
        Assert.Same(Slot(fatality, "head"), blood.transform.parent);
        Assert.Equal(30f, blood.transform.localRotation.eulerAngles.z, 3);
        Assert.Same(additions.ParticlesCollisionPlane, blood.GetComponent<ParticleSystem>().collision.GetPlane(0));

        // By 1.06 s a second effect is attached to the armature itself, placed exactly at the body
        // slot's position.
        Host.Frames(0.5f);
        Assert.Equal(2, additions.allSpawnedGO.Count);
        GameObject kept = additions.allSpawnedGO[1];
        Assert.Same(fatality, kept.transform.parent);
        Assert.True(Slot(fatality, "body").position == kept.transform.position);
        // By 1.56 s the blood is gone while the second effect remains.
        Host.Frames(0.5f);
        Assert.True(blood == null);
        Assert.True(kept != null);

        // Destroying the FatalityAdditions component is what removes the remaining effect, one
        // frame later.
        Object.Destroy(additions);
        Host.Frames(Host.FrameTime);
        Assert.True(kept == null);
    }

    /// <summary>
    /// Camera rest is (0, 0, -10), and the shaken background is the first child of the fatality
    /// controller's BackgroundTransform.
    /// </summary>
    [Fact]
    public void EachShakeMovesCameraAndBackgroundApartForItsDuration()
    {
        Play.Fresh("Battle");
        CameraShaker shaker = Play.Find<CameraShaker>();
        shaker.InitShake();
        Transform camera = shaker.CameraTransform;
        Transform background = shaker.BackgroundTransform;
        Assert.Same(FatalityAnimationController.instance.BackgroundTransform.GetChild(0), background);
        Vector3 rest = new Vector3(0, 0, -10);
        // At 0.1 s nothing has moved yet.
        Host.Frames(0.1f);
        Assert.True(camera.localPosition == rest);

        // At 0.4 s the camera is off rest by more than 0.01 and the background sits at exactly the
        // opposite offset.
        Host.Frames(0.3f);
        Vector3 offset = camera.localPosition - rest;
        Assert.True(offset.magnitude > 0.01f);
        Assert.True(background.localPosition == -1 * offset);
        // At 0.9 s both are back at rest and only isUsed[0] is set.
        Host.Frames(0.5f);
        Assert.True(camera.localPosition == rest);
        Assert.True(background.localPosition == Vector3.zero);
        Assert.True(shaker.isUsed[0] && !shaker.isUsed[1]);

        // A second shake is under way at 1.14 s and has set isUsed[1] by 1.54 s.
        Host.Frames(0.24f);
        Assert.True((camera.localPosition - rest).magnitude > 0.01f);
        Host.Frames(0.4f);
        Assert.True(shaker.isUsed[1]);
    }

    /// <summary>
    /// All parts share one tint that is not white, with its brightest channel at 1 and its dimmest
    /// between 0.5 and 0.7, so (1, 0.6, 0.55) passes while pure red fails.
    /// </summary>
    [Fact]
    public void DummyHasOnePastelTintAndBreaksApart()
    {
        Play.Fresh("Battle");
        DummyDestroy dummy = Play.Find<DummyDestroy>();
        Color tint = dummy.allSprites[0].color;
        Assert.All(dummy.allSprites, part => Assert.Equal(tint, part.color));
        Assert.NotEqual(Color.white, tint);
        Assert.Equal(1f, System.Math.Max(tint.r, System.Math.Max(tint.g, tint.b)), 4);
        Assert.InRange(System.Math.Min(tint.r, System.Math.Min(tint.g, tint.b)), 0.4999f, 0.7001f);

        // After a frame every joint is destroyed, and each body is moving and is on the L_Body
        // layer.
        dummy.DestroyJoints();
        Host.Frames(Host.FrameTime);
        Assert.All(dummy.allJoints, joint => Assert.True(joint == null));
        foreach (Rigidbody2D body in dummy.allBodies)
        {
            Assert.True(body.velocity.magnitude > 0);
            Assert.Equal(LayerMask.NameToLayer("L_Body"), body.gameObject.layer);
        }
    }

    /// <summary>
    /// The left boxer is the human; the other marker is off from the start, and the human's stays
    /// on past 2 s and is off by 2.6 s.
    /// </summary>
    [Fact]
    public void SideMarkerStaysAWhileOnlyForTheHuman()
    {
        Play.Fresh("Battle");
        YourSideIndication human = Play.Find<YourSideIndication>(0);
        YourSideIndication ai = Play.Find<YourSideIndication>(1);
        Assert.Same(BattleController.instance.LeftBoxer, human.thisBoxer);
        Assert.False(ai.gameObject.activeSelf);
        Host.Frames(2f);
        Assert.True(human.gameObject.activeSelf);
        Host.Frames(0.6f);
        Assert.False(human.gameObject.activeSelf);
    }

    /// <summary>
    /// Ten hits stop at eight, the list length, in both HitCount and the boxer's BodyDamage, and
    /// the sprite is the last stage, damage_40.
    /// </summary>
    [Fact]
    public void HitsStopCountingAtTheLastStage()
    {
        Play.Fresh("Battle");
        DamageToParts body = Setup(0).Body_Damage;
        for (int i = 0; i < 10; i++)
        {
            body.OnHit();
        }
        Assert.Equal(8, body.HitCount);
        Assert.Equal(8, BattleController.instance.LeftBoxer.BodyDamage);
        Assert.Equal(Boxer + "1/damage_40.png", Shown(body).name);
    }

    /// <summary>
    /// Reset with 8 shows index 7, damage_32 in a list that starts at damage_25.
    /// </summary>
    [Fact]
    public void ResetFromEightShowsTheLastStageAndFromZeroKeepsTheSprite()
    {
        Play.Fresh("Battle");
        BoxerSpriteSetup right = Setup(1);
        BattleController.instance.RightBoxer.MouthDamage = 8;
        right.Mouth.Reset();
        Assert.Equal(Boxer + "2/damage_32.png", Shown(right.Mouth).name);

        // Reset with 0 after one hit sets HitCount to 0 but leaves the stage 0 sprite, damage_9,
        // on screen.
        right.R_Eye.OnHit();
        BattleController.instance.RightBoxer.R_EyeDamage = 0;
        right.R_Eye.Reset();
        Assert.Equal(0, right.R_Eye.HitCount);
        Assert.Equal(Boxer + "2/damage_9.png", Shown(right.R_Eye).name);
    }

    /// <summary>
    /// Skin 2 has no helm or body_adds sprite, so after switching from skin 1 the body changes
    /// while Helm and BodyAdds keep skin 1's sprites.
    /// </summary>
    [Fact]
    public void SkinWithoutHelmOrBodyExtrasKeepsThePreviousOnes()
    {
        Play.Fresh("Battle");
        BoxerSpriteSetup right = Setup(1);
        right.SkinNumber = 1;
        right.Setup();
        right.SkinNumber = 2;
        right.Setup();
        Assert.Equal(Boxer + "2/body.png", right.Body.sprite.name);
        Assert.Equal(Boxer + "1/helm.png", right.Helm.sprite.name);
        Assert.Equal(Boxer + "1/body_adds.png", right.BodyAdds.sprite.name);
    }

    [Fact]
    public void PlayerOnTheRightGetsThePlayersAddsOnTheRight()
    {
        Play.Fresh("Battle");
        // Once the two bundles are swapped and the human moves to the right, the left fighter
        // takes from EnemySkinAdds and the right from PlayerSkinAdds, so the side flags pick the
        // bundle.
        BattleInfo info = BattleInfo.instance;
        (info.PlayerSkinAdds, info.EnemySkinAdds) = (info.EnemySkinAdds, info.PlayerSkinAdds);
        BattleController.instance.IsLeftPlayer = false;
        BattleController.instance.IsRightPlayer = true;
        Setup(0).Setup();
        Setup(1).Setup();
        Assert.Same(Adds(info.EnemySkinAdds, 1, 1), Setup(0).Nose.DamageProgression[0]);
        Assert.Same(Adds(info.PlayerSkinAdds, 2, 9), Setup(1).R_Eye.DamageProgression[0]);
    }

    /// <summary>
    /// With hot seat on, the left fighter takes PlayerSkinAdds even though IsRightPlayer is set.
    /// </summary>
    [Fact]
    public void HotSeatGivesTheLeftThePlayersAdds()
    {
        Play.Fresh("Battle");
        Saver.isHotSeat = true;
        BattleController.instance.IsLeftPlayer = false;
        BattleController.instance.IsRightPlayer = true;
        Setup(0).Setup();
        Setup(1).Setup();
        Assert.Same(Adds(BattleInfo.instance.PlayerSkinAdds, 1, 17), Setup(0).L_Eye.DamageProgression[0]);
        Assert.Same(Adds(BattleInfo.instance.EnemySkinAdds, 2, 25), Setup(1).Mouth.DamageProgression[0]);
    }

    /// <summary>
    /// In an online fight the pause menu leaves timeScale at 1, and leaving first shows
    /// LeaveOnlinePVP while the scene stays; only ResetOnlinePVP records Fail and reaches MainMenu.
    /// </summary>
    [Fact]
    public void OnlineFightKeepsRunningAndAsksBeforeLeaving()
    {
        Play.Fresh("Battle");
        Saver.IsStartedPVP = true;
        PauseButton pause = Play.Find<PauseButton>();
        pause.ShowPauseMenu();
        Assert.Equal(1f, Time.timeScale);
        pause.LoadMainMenu();
        Host.Frames(Host.FrameTime);
        Assert.True(pause.LeaveOnlinePVP.activeSelf);
        Assert.True(UIBattle.instance != null);
        Assert.Equal("Battle", Scene());

        pause.ResetOnlinePVP();
        Assert.Equal(WinFailStatus.Fail, Saver.winFailStatus);
        Host.Frames(Host.FrameTime);
        Assert.Equal("MainMenu", Scene());
    }

    /// <summary>
    /// In a tournament, leaving asks through LeaveChampionshipUI; CloseChampUI stays in Battle, and
    /// ResetChampionship records Fail, restores timeScale 1 and loads MainMenu.
    /// </summary>
    [Fact]
    public void TournamentAsksBeforeLeavingAndCountsItAFail()
    {
        Play.Fresh("Battle");
        Saver.isChampionship = true;
        PauseButton pause = Play.Find<PauseButton>();
        pause.ShowPauseMenu();
        pause.LoadMainMenu();
        Assert.True(pause.LeaveChampionshipUI.activeSelf);
        pause.CloseChampUI();
        Assert.False(pause.LeaveChampionshipUI.activeSelf);
        Host.Frames(Host.FrameTime);
        Assert.Equal("Battle", Scene());

        pause.ResetChampionship();
        Assert.Equal(WinFailStatus.Fail, Saver.winFailStatus);
        Assert.Equal(1f, Time.timeScale);
        Host.Frames(Host.FrameTime);
        Assert.Equal("MainMenu", Scene());
    }

    /// <summary>
    /// Spawn 0 is moved to SpawnAt 2 and spawn 1 to 100, so exactly one effect appears between 0.44
    /// s and 0.54 s; a second argument of 0 leaves it on layer 0.
    /// </summary>
    [Fact]
    public void DividerBringsEffectsForwardOnLayerZero()
    {
        Play.Fresh("Battle");
        FatalityAdditions additions = Play.Find<FatalityAdditions>();
        additions.allSpawns[0].SpawnAt = 2;
        additions.allSpawns[1].SpawnAt = 100;
        additions.InitAndStartGIF(FatalityAnimationController.instance.PreFatalityAnimator.transform, 0, 4);
        Host.Frames(0.44f);
        Assert.Empty(additions.allSpawnedGO);
        Host.Frames(0.1f);
        Assert.Equal(0, Assert.Single(additions.allSpawnedGO).layer);
    }

    /// <summary>
    /// Flipping the controller's x scale adds 180 degrees, so the usual 30 becomes 210.
    /// </summary>
    [Fact]
    public void MirroredFatalityTurnsEffectsHalfAround()
    {
        Play.Fresh("Battle");
        FatalityAnimationController.instance.transform.localScale = new Vector3(-1, 1, 1);
        FatalityAdditions additions = Play.Find<FatalityAdditions>();
        additions.InitAndStart();
        Host.Frames(0.6f);
        Assert.Equal(210f, Assert.Single(additions.allSpawnedGO).transform.localRotation.eulerAngles.z, 3);
    }

    [Fact]
    public void NonZeroLayerSendsEffectsToLayer13()
    {
        Play.Fresh("Battle");
        Transform fatality = FatalityAnimationController.instance.FatalityAnimator.transform;
        FatalityAdditions additions = Play.Find<FatalityAdditions>();
        // A non-zero second argument, here 5, is applied to the armature's slots, while the
        // spawned effect goes to layer 13.
        additions.InitAndStartGIF(fatality, 5, 1);
        Assert.Equal(5, Slot(fatality, "head").gameObject.layer);
        Host.Frames(0.6f);
        Assert.Equal(13, Assert.Single(additions.allSpawnedGO).layer);
    }

    /// <summary>
    /// Starting the background at z 5 shows that shaking returns it to where it started, not to
    /// zero, once both shakes end by 1.6 s.
    /// </summary>
    [Fact]
    public void ShakesEndWithCameraAndBackgroundExactlyAtRest()
    {
        Play.Fresh("Battle");
        CameraShaker shaker = Play.Find<CameraShaker>();
        Transform background = FatalityAnimationController.instance.BackgroundTransform.GetChild(0);
        background.localPosition = new Vector3(0, 0, 5);
        shaker.InitShake();
        Host.Frames(0.4f);
        Assert.True(background.localPosition != new Vector3(0, 0, 5));
        Host.Frames(1.2f);
        Assert.Equal(new Vector3(0, 0, -10), shaker.CameraTransform.localPosition);
        Assert.Equal(new Vector3(0, 0, 5), background.localPosition);
    }
}
