/*
 * Each test opens the main menu through Play.Fresh, drives the shop, the menu and the chest
 * roulettes through their public methods, then checks the static Saver values and which UI objects
 * are active. Play.Fresh leaves the test store unpaid, so tests that expect grants set
 * TestStore.PurchasesPayForTests to true after calling it. Private roulette fields are read
 * through Play.Field and written through SceneKit.Set. The tests share static state, which is why
 * the assembly turns off parallel test runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The shop and its purchases, the chest roulette and its weighted pick.
/// </summary>
public class ShopTests
{
    /// <summary>
    /// Minimal IWeighted entry for the weighted-pick test; name identifies which entry was chosen
    /// and stays null in a default value.
    /// </summary>
    private struct Weighted : IWeighted
    {
        public int probability { get; set; }
        public string name;
    }

    /// <summary>
    /// Calls every purchase entry point once, so the unpaid-store test can check that none of them
    /// grants anything.
    /// </summary>
    private static void StartAll(ShopManager shop)
    {
        shop.StartBuyNoAds();
        shop.StartBuyAllChars();
        shop.StartBuyGold(5000);
        shop.StartBuyLadies();
        shop.StartBuySpecX2();
        shop.StartBuyStarterPack();
        shop.StartBuyLootbox();
    }

    [Fact]
    public void ShopShowsButtonsByBoughtFlagsAndTheStoreRefusesUnpaid()
    {
        Play.Fresh("MainMenu");
        ShopManager shop = Play.Find<ShopManager>();
        shop.ShopEnable();
        Assert.True(shop.ShopCanvas.activeSelf);
        Assert.True(shop.StarterPackBuyButton.activeSelf);
        Assert.False(shop.StarterPackClosed.activeSelf);

        StartAll(shop);
        // Lets frames pass so any deferred purchase result would land before the assertions.
        Play.Settle();
        // A typed line cannot call the grants that only a paid purchase calls, nor the roulette.
        Assert.Contains("is refused", Host.Run("ShopManager BuyGold 5000"));
        Assert.Contains("is refused", Host.Run("ShopManager BuyStarterPack"));
        Assert.Contains("is refused", Host.Run("RouletteController#1 RouletteStart"));

        // These are the fresh-install values: no coins, one skin, ads on, no pack flags set.
        Assert.Equal(0, Saver.money);
        Assert.Equal(1, Saver.unlockedSkinsCount);
        Assert.True(Saver.isAdsEnabled);
        Assert.False(Saver.isStartBought || Saver.isSpecX2Bought || Saver.isLadiesBought || Saver.isAllCharsBought);
        Assert.False(Play.Field<GameObject>(shop.RouletteLootBox, "panel").activeSelf);
        Assert.Equal(string.Empty, Purchase.instance.GetProductPrice("hero2"));

        shop.ShopDisable();
        Assert.False(shop.ShopCanvas.activeSelf);
    }

    [Fact]
    public void PaidPurchasesGrantThroughTheShop()
    {
        Play.Fresh("MainMenu");
        // Set after Play.Fresh, because Fresh sets the flag back to false.
        TestStore.PurchasesPayForTests = true;
        ShopManager shop = Play.Find<ShopManager>();
        shop.ShopEnable();

        shop.StartBuyStarterPack();
        Assert.True(Saver.SkinIsAvailable(8) && Saver.SkinIsAvailable(15) && Saver.SkinIsAvailable(34));
        // The starter pack grants 3000 coins from 0.
        Assert.Equal(3000, Saver.money);
        Assert.False(Saver.isAdsEnabled);
        Assert.False(shop.noADsButton.activeSelf);
        Assert.True(shop.StarterPackClosed.activeSelf);

        shop.StartBuyLadies();
        Assert.True(Saver.SkinIsAvailable(51) && Saver.SkinIsAvailable(52));
        // The ladies pack takes the balance from 3000 to 10000, a grant of 7000.
        Assert.Equal(10000, Saver.money);

        shop.StartBuyGold(5000);
        // 10000 plus 5000 gives 15000, while the congratulation text shows only the 5000 just
        // granted.
        Assert.Equal(15000, Saver.money);
        Assert.Equal("5000", Play.Find<MainMenu_manager>().MoneyCongrats.text);

        shop.StartBuySpecX2();
        Assert.Equal(2, Saver.SpecX2Mult);
        Assert.True(shop.SpecX2Closed.activeSelf);

        shop.StartBuyNoAds();
        Assert.True(shop.GotNoAds.activeSelf);

        shop.StartBuyLootbox();
        Assert.True(Play.Field<GameObject>(shop.RouletteLootBox, "panel").activeSelf);

        shop.StartBuyAllChars();
        // After buying all characters, the unlocked count must match the total count.
        Assert.Equal(Saver.charsCount, Saver.unlockedSkinsCount);
        Assert.True(shop.AllCharsClosed.activeSelf);
    }

    [Fact]
    public void APaidHeroIsUnlockedFromTheCarousel()
    {
        Play.Fresh("MainMenu");
        TestStore.PurchasesPayForTests = true;
        Play.Find<MainMenu_manager>().ChoicePCMode();
        Play.Settle();
        Host.Drag(CharacterSelection.instance.gameObject, -2100);
        Play.Settle();
        CharacterSelection.instance.BuySkin();

        Assert.True(Saver.SkinIsAvailable(8));
        Assert.True(Play.Find<MainMenu_manager>().PopupBoxerSkin.activeSelf);
    }

    [Fact]
    public void BonusChestSpinsAndPaysItsCoinsOnce()
    {
        Play.Fresh("MainMenu");
        // Unlocks every skin from 1 to charsCount inclusive; the test then expects the counter to
        // hold a coin amount that int.Parse can read.
        for (int skin = 1; skin <= Saver.charsCount; skin++)
        {
            Saver.MakeAvailable(skin, false);
        }
        Saver.money = 600;
        MainMenu_manager menu = Play.Find<MainMenu_manager>();
        menu.BuyBonusChest();
        RouletteController roulette = menu.FreeChestRoulette;
        // The chest costs all 600 coins, leaving 0.
        Assert.Equal(0, Saver.money);
        Assert.True(Play.Field<GameObject>(roulette, "panel").activeSelf);

        Play.Settle();
        Text counter = Play.Field<Text>(roulette, "counter");
        RectTransform strip = Play.Field<RectTransform>(roulette, "parent");
        int length = Play.Field<int>(roulette, "length");
        // After settling, the strip sits at -(length - 5) * 300; for a length of 30 that is -7500,
        // checked to one decimal place.
        Assert.Equal(-(length - 5) * 300f, strip.anchoredPosition.x, 1);
        Assert.True(Play.Field<GameObject>(roulette, "button").activeSelf);
        int reward = int.Parse(counter.text);

        roulette.GetReward();
        // The second call must pay nothing: money started at 0, so it ends equal to a single
        // reward.
        roulette.GetReward();
        Assert.Equal(reward, Saver.money);
        Assert.Equal(reward.ToString(), menu.MoneyCongrats.text);
        Assert.Equal(1, Play.Find<BattleStats>().GetCount(AchievementEnum.OpenChests));

        roulette.DisableRoulette();
        Play.Settle();
        // Closing the roulette and settling leaves the strip with no children.
        Assert.Equal(0, strip.childCount);
    }

    [Fact]
    public void AFighterPrizeIsUnlockedAndTheFreeLootBoxOpensOnce()
    {
        Play.Fresh("MainMenu");
        RouletteController roulette = Play.Find<MainMenu_manager>().FreeChestRoulette;
        // With every coin weight at zero, the test expects a fighter as the prize.
        foreach (CoinInfo coin in Play.Field<CoinInfo[]>(roulette, "coins"))
        {
            coin.probability = 0;
        }
        SceneKit.Set(roulette, "buttonX2", null);
        roulette.FreeLootBox();
        Play.Settle();
        Text counter = Play.Field<Text>(roulette, "counter");
        // A second open of the free box is expected to change nothing: only one skin is added
        // below.
        roulette.FreeLootBox();
        Assert.True(counter.gameObject.activeSelf);
        roulette.GetReward(2);

        Assert.True(Saver.isTookLootBoxFree);
        // Two skins are the starting one plus the prize, and no coins are paid.
        Assert.Equal(2, Saver.unlockedSkinsCount);
        Assert.Equal(0, Saver.money);
        Assert.True(Play.Find<MainMenu_manager>().PopupBoxerSkin.activeSelf);
        Assert.Contains(counter.text, new[] { "Yamabushi Shinobi", "Theodore Voiko", "Marco Rossi", "Dead Sean", "Rudi Krucker", "Chuck Norton" });
    }

    [Fact]
    public void BonusAfterFightQueuesTheOfferPopup()
    {
        Play.Fresh("MainMenu");
        MainMenu_manager menu = Play.Find<MainMenu_manager>();
        // One bonus is queued and its icon shows a count of 1, but no offer popup opens yet.
        menu.BonusAfterFight(false);
        Assert.Equal(1, Saver.BonusToShow);
        Assert.True(BonusManager.instance.BonusIcon.activeSelf);
        Assert.Equal("1", BonusManager.instance.BonusCount.text);
        Assert.False(menu.canvStarterPack.activeSelf);

        Saver.money = 600;
        menu.BuyBonusChest();
        Play.Settle();
        // The starter pack popup appears only after the roulette is closed, and isPopUpShowed is
        // set then.
        menu.FreeChestRoulette.DisableRoulette();
        Assert.True(menu.canvStarterPack.activeSelf);
        Assert.True(Saver.isPopUpShowed);

        // With the popup flag cleared and the starter pack bought, the next bonus shows the spec
        // offer instead and the count rises to 2.
        Saver.isPopUpShowed = false;
        Saver.isStartBought = true;
        menu.BonusAfterFight(true);
        Assert.True(menu.canvSpec.activeSelf);
        Assert.Equal(2, Saver.BonusToShow);
    }

    [Fact]
    public void WeightedPickFollowsTheCumulativeWeights()
    {
        List<Weighted> list = new List<Weighted>
        {
            new Weighted { name = "a", probability = 0 },
            new Weighted { name = "b", probability = 5 },
            new Weighted { name = "c", probability = 0 },
        };
        // Only "b" has a nonzero weight, so every draw must pick it, whatever the random roll.
        for (int i = 0; i < 10; i++)
        {
            Assert.Equal("b", WeightedRandomization.Choose(list).name);
        }

        // When all weights are zero the first entry is expected; an empty list yields a default
        // entry whose name is null.
        List<Weighted> zero = new List<Weighted> { new Weighted { name = "a" }, new Weighted { name = "b" } };
        Assert.Equal("a", WeightedRandomization.Choose(zero).name);
        Assert.Null(WeightedRandomization.Choose(new List<Weighted>()).name);
    }
}
