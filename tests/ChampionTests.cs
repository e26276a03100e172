/*
 * Checks the tournament scene. ChampionCupSelector shows each cup's name, prize, fee and lock, and
 * StartChampion writes the chosen cup's fight set into Saver and fills ChampionController's list
 * of fight points. Private UI fields are read by name through Play.Field, so these field names
 * must stay as they are.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The tournament cup picker and the fight list.
/// </summary>
public class ChampionTests
{
    private static ChampionCupSelector Selector()
    {
        return Play.Find<ChampionCupSelector>();
    }

    private static T Part<T>(string field)
    {
        return Play.Field<T>(Selector(), field);
    }

    /// <summary>
    /// The first cup is free; starting it sets set 0 of length 3 against skin 2, and the first of
    /// three entries reads Fight 1 with that fighter's name and avatar.
    /// </summary>
    [Fact]
    public void PickingAFreeCupStartsItsFightList()
    {
        Play.Fresh("Champion");
        Assert.Equal("Bronze Cup", Part<Text>("cupName").text);
        Assert.Equal("1000 coins", Selector().PrizeMoney.text);
        Assert.False(Selector().PrizeHero.activeSelf);
        Assert.True(Part<Text>("buttleFreeText").gameObject.activeSelf);

        Selector().StartChampion();
        Play.Settle();

        Assert.False(Part<GameObject>("panel").activeSelf);
        Assert.Equal(0, Saver.championSetNum);
        Assert.True(Saver.isChampionship);
        Assert.Equal(3, Saver.championSetLeght);
        Assert.Equal(2, Saver.EnemySkinNum);
        Transform list = ChampionController.instance.PointsParent;
        Assert.Equal(3, list.childCount);
        ChampionPointGenerator first = list.GetChild(0).GetComponent<ChampionPointGenerator>();
        Assert.True(first.fightLabel.activeSelf);
        Assert.Equal("Fight 1", Play.Field<Text>(first, "fightNumber").text);
        Assert.Equal("Bran Charston", Play.Field<Text>(first, "skinName").text);
        Assert.Equal("Assets/InBundles/avatars/avatar2.png", Play.Field<Image>(first, "skinImage").sprite.name);
    }

    /// <summary>
    /// ToRight moves the cup strip one place, to −600, and shows Silver Cup with a 500 fee; without
    /// progress its fight button is hidden.
    /// </summary>
    [Fact]
    public void LockedCupsAndTheFeeNeedProgressAndCoins()
    {
        Play.Fresh("Champion");
        Selector().ToRight();
        Play.Settle();
        Assert.Equal("Silver Cup", Part<Text>("cupName").text);
        Assert.Equal(-600f, Part<RectTransform>("parent").anchoredPosition.x, 1);
        Assert.True(Selector().PrizeHero.activeSelf);
        Assert.Equal("500", Part<Text>("buttleBuyText").text);
        Assert.False(Part<GameObject>("buttleButton").activeSelf);
        Assert.True(Part<GameObject>("prevMessage").activeSelf);

        // With availableCup 1 the button shows, yet 400 coins start nothing and set stays −1,
        // while 700 pays 500, leaves 200 and starts set 1.
        Saver.availableCup = 1;
        Saver.money = 400;
        Play.Load("Champion");
        Selector().ToRight();
        Assert.True(Part<GameObject>("buttleButton").activeSelf);
        Selector().StartChampion();
        Play.Settle();
        Assert.Equal(400, Saver.money);
        Assert.Equal(-1, Saver.championSetNum);

        Saver.money = 700;
        Selector().StartChampion();
        Play.Settle();
        Assert.Equal(200, Saver.money);
        Assert.Equal(1, Saver.championSetNum);
    }

    /// <summary>
    /// Set 1 with two kills opens straight into a four-entry list, with index 1 crossed and index 2
    /// marked as the next fight, against skin 7.
    /// </summary>
    [Fact]
    public void ATournamentInProgressResumesWithWonFightsCrossed()
    {
        Play.Fresh("MainMenu");
        Saver.championSetNum = 1;
        Saver.championCountKill = 2;
        Play.Load("Champion");

        Assert.False(Selector().CupsPanel.activeSelf);
        Transform list = ChampionController.instance.PointsParent;
        Assert.Equal(4, list.childCount);
        Assert.True(list.GetChild(1).GetComponent<ChampionPointGenerator>().redX.activeSelf);
        Assert.False(list.GetChild(2).GetComponent<ChampionPointGenerator>().redX.activeSelf);
        Assert.True(list.GetChild(2).GetComponent<ChampionPointGenerator>().fightLabel.activeSelf);
        Assert.Equal(7, Saver.EnemySkinNum);
    }

    /// <summary>
    /// BackButton clears championSkinNum at once but waits for the curtain: at 0.1 s the scene is
    /// still Champion, and MainMenu arrives only after settling.
    /// </summary>
    [Fact]
    public void BackClearsTheFighterAndReturnsAfterTheCurtain()
    {
        Play.Fresh("Champion");
        Saver.championSkinNum = 4;
        Selector().BackButton();
        Host.Frames(0.1f);
        Assert.True(BattleFade.instance.Curtain.activeSelf);
        Assert.Equal("Champion", SceneManager.GetActiveScene().name);
        Assert.Equal(-1, Saver.championSkinNum);

        Play.Settle();
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
