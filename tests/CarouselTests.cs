/*
 * Exercises fighter selection in the main menu. A mode method is invoked by name on
 * MainMenu_manager, and the carousel is dragged 300 units per slot. The tests then read
 * CharacterSelection, its content children and Saver to see which fighter is picked, which buttons
 * show and how unlocking reorders the list. Slots follow Saver's sort order, with unlocked
 * fighters first, so after an unlock slot numbers and skin numbers no longer match.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The fighter carousel: snapping, buttons per fighter, unlocking and two-player picks.
/// </summary>
public class CarouselTests
{
    /// <summary>
    /// choice names a public parameterless MainMenu_manager method, called through reflection;
    /// Play.Settle lets the opening finish before the singleton is read.
    /// </summary>
    private static CharacterSelection Open(string choice = "ChoicePCMode")
    {
        MainMenu_manager menu = Play.Find<MainMenu_manager>();
        menu.GetType().GetMethod(choice).Invoke(menu, null);
        Play.Settle();
        return CharacterSelection.instance;
    }

    /// <summary>
    /// A drag of −300 per slot moves that many fighters along, so 2 slots is −600.
    /// </summary>
    private static void DragTo(CharacterSelection selection, int slots)
    {
        Host.Drag(selection.gameObject, -300 * slots);
        Play.Settle();
    }

    private static Transform Content(CharacterSelection selection)
    {
        return Play.Field<Transform>(selection, "content");
    }

    /// <summary>
    /// Returns active button indices in ascending order, so the list comparisons are
    /// order-sensitive.
    /// </summary>
    private static List<int> ActiveButtons(CharacterSelection selection)
    {
        List<int> active = new List<int>();
        for (int i = 0; i < selection.Buttons.Count; i++)
        {
            if (selection.Buttons[i].activeSelf)
            {
                active.Add(i);
            }
        }
        return active;
    }

    [Fact]
    public void DraggingSnapsToTheNearestFighter()
    {
        Play.Fresh("MainMenu");
        CharacterSelection selection = Open();
        // There is one content child per fighter, and the left arrow is hidden on slot 0.
        Assert.Equal(Saver.charsCount, Content(selection).childCount);
        Assert.False(selection.Arrow_L.activeSelf);

        // −320 is 20 past one slot and snaps back to x −300, slot 1, which is skin 2 on a fresh
        // save, with buttons 1 and 2 and a price of 500.
        Host.Drag(selection.gameObject, -320);
        Play.Settle();

        Assert.Equal(1, selection.closestAvatarInt);
        Assert.Equal(-300f, Content(selection).position.x, 1);
        Assert.Equal(2, Saver.baseSkinNum);
        Assert.Equal(1, Play.Find<MainMenu_manager>().id_char);
        Assert.Equal("Bran Charston", selection.CharName.text);
        Assert.Equal("Assets/InBundles/boxer2/body.mat", Play.Find<MenuBoxerSkin>().thisAnimator.GetComponentInChildren<MeshRenderer>().material.name);
        Assert.Equal(new List<int> { 1, 2 }, ActiveButtons(selection));
        Assert.Equal("500", selection.CreditsPriceText.text);

        // Moving on to slot 2 shows the left arrow and picks skin 3.
        DragTo(selection, 1);
        Assert.True(selection.Arrow_L.activeSelf);
        Assert.Equal(3, Saver.baseSkinNum);
    }

    /// <summary>
    /// Clicking the avatar at index 3 from slot 0 moves only to slot 1, not to slot 3.
    /// </summary>
    [Fact]
    public void ClickingAnAvatarMovesOneSlotTowardIt()
    {
        Play.Fresh("MainMenu");
        CharacterSelection selection = Open();
        Content(selection).GetChild(3).GetComponentInChildren<SendSiblingIndexToCharSelector>().SendIndex();
        Play.Settle();

        Assert.Equal(1, selection.closestAvatarInt);
        Assert.Equal(2, Saver.baseSkinNum);
    }

    /// <summary>
    /// In tournament mode the pick at slot 2 goes to championSkinNum, 3, and baseSkinNum stays 1.
    /// </summary>
    [Fact]
    public void ATournamentFighterIsKeptApartFromTheUsualOne()
    {
        Play.Fresh("MainMenu");
        Saver.isChampionship = true;
        CharacterSelection selection = Open("ChoiceChampionMode");
        DragTo(selection, 2);

        Assert.Equal(3, Saver.championSkinNum);
        Assert.Equal(1, Saver.baseSkinNum);
    }

    /// <summary>
    /// Dragging skin − 1 slots lands on that skin on a fresh save, and each row lists the only
    /// buttons that may be active, e.g. skin 30 shows 2 and 6; the name must also match the
    /// SpecialLangText at index 3.
    /// </summary>
    [Theory]
    [InlineData(1, new[] { 0 })]
    [InlineData(10, new[] { 3 })]
    [InlineData(20, new[] { 4 })]
    [InlineData(25, new[] { 5 })]
    [InlineData(30, new[] { 2, 6 })]
    [InlineData(40, new[] { 7 })]
    [InlineData(45, new[] { 8 })]
    [InlineData(48, new[] { 2, 9 })]
    [InlineData(50, new[] { 12 })]
    [InlineData(52, new[] { 2 })]
    public void EachUnlockMethodShowsItsButtons(int skin, int[] buttons)
    {
        Play.Fresh("MainMenu");
        CharacterSelection selection = Open();
        DragTo(selection, skin - 1);

        Assert.Equal(skin, Saver.baseSkinNum);
        Assert.Equal(new List<int>(buttons), ActiveButtons(selection));
        Assert.Equal(selection.CharName.text, Play.Find<SpecialLangText>(3).GetComponent<UnityEngine.UI.Text>().text.Trim());
    }

    /// <summary>
    /// Skin 3 costs 750, since 1000 leaves 250; unlocking moves it into the unlocked block at child
    /// 1, pushes skin 2 to child 2 and opens the new-fighter popup with its avatar.
    /// </summary>
    [Fact]
    public void CoinsUnlockAFighterAndMoveItToTheUnlockedBlock()
    {
        Play.Fresh("MainMenu");
        Saver.money = 1000;
        CharacterSelection selection = Open();
        DragTo(selection, 2);
        selection.UnlockSkin();

        Assert.Equal(250, Saver.money);
        Assert.True(Saver.SkinIsAvailable(3));
        Assert.Equal(3, Content(selection).GetChild(1).GetComponent<SelectorAvatar>().skinNo);
        Assert.Equal(2, Content(selection).GetChild(2).GetComponent<SelectorAvatar>().skinNo);
        Assert.Equal(3, Saver.GetSkinInSortPosition(1));
        Assert.True(Play.Find<MainMenu_manager>().PopupBoxerSkin.activeSelf);
        Assert.Equal("Assets/InBundles/avatarSelect/avatar3.png", PopUpBoxer.instance.Avatar.sprite.name);
        Play.Settle();
        Assert.Equal(new List<int> { 0 }, ActiveButtons(selection));

        // Reopened after a load, the carousel sits on the saved fighter and moves on from there.
        Play.Load("MainMenu");
        selection = Open();
        Assert.Equal(-300f, Content(selection).position.x, 1);
        DragTo(selection, 1);
        Assert.Equal(2, Saver.baseSkinNum);
    }

    /// <summary>
    /// 400 is below skin 2's price of 500, so UnlockSkin changes nothing, and BuySkin without a
    /// completed purchase also leaves it locked with no popup.
    /// </summary>
    [Fact]
    public void TooFewCoinsOrAnUnpaidPurchaseUnlockNothing()
    {
        Play.Fresh("MainMenu");
        Saver.money = 400;
        CharacterSelection selection = Open();
        DragTo(selection, 1);
        selection.UnlockSkin();
        selection.BuySkin();
        Play.Settle();

        Assert.Equal(400, Saver.money);
        Assert.False(Saver.SkinIsAvailable(2));
        Assert.False(Play.Find<MainMenu_manager>().PopupBoxerSkin.activeSelf);
    }

    /// <summary>
    /// Skin 1 starts unlocked; unlocking 5 and then 3 gives 1, 5, 3 followed by the locked 2, 4, 6
    /// by number, so skin 3 sits at position 2 and three fighters are unlocked.
    /// </summary>
    [Fact]
    public void SortOrderPutsUnlockedFightersFirstInUnlockOrder()
    {
        Play.Fresh("MainMenu");
        Saver.MakeAvailable(5, false);
        Saver.MakeAvailable(3, false);

        Assert.Equal(new[] { 1, 5, 3, 2, 4, 6 }, new[] { 0, 1, 2, 3, 4, 5 }.ToList().ConvertAll(Saver.GetSkinInSortPosition).ToArray());
        Assert.Equal(2, Saver.GetSortingPositionForChar(3));
        Assert.Equal(3, Saver.unlockedSkinsCount);
    }

    /// <summary>
    /// Button 10 picks player one, and after that no button shows until the carousel moves; then
    /// button 11 picks player two and button 0 follows.
    /// </summary>
    [Fact]
    public void TwoPlayersPickDifferentFighters()
    {
        Play.Fresh("MainMenu");
        Saver.MakeAvailable(2, false);
        CharacterSelection selection = Open("ChoiceHotSeat");
        Assert.Equal(new List<int> { 10 }, ActiveButtons(selection));

        selection.SelectFirstPlayer();
        Assert.Equal(1, Saver.LeftPlayerSkin);
        Assert.True(Content(selection).GetChild(0).GetComponent<SelectorAvatar>().Player1.gameObject.activeSelf);
        Assert.Empty(ActiveButtons(selection));

        DragTo(selection, 1);
        Assert.Equal(new List<int> { 11 }, ActiveButtons(selection));
        selection.SelectSecondPlayer();
        Assert.Equal(2, Saver.RightPlayerSkin);
        Assert.True(Content(selection).GetChild(1).GetComponent<SelectorAvatar>().Player2.gameObject.activeSelf);
        Assert.Equal(new List<int> { 0 }, ActiveButtons(selection));

        // Turning the selection off and on again clears both player markers.
        selection.gameObject.SetActive(false);
        selection.gameObject.SetActive(true);
        Assert.False(Content(selection).GetChild(0).GetComponent<SelectorAvatar>().Player1.gameObject.activeSelf);
        Assert.False(Content(selection).GetChild(1).GetComponent<SelectorAvatar>().Player2.gameObject.activeSelf);
    }
}
