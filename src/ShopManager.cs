/*
 * Connects the shop screen to purchases and to saved player state. The Start methods log a start
 * event to Firebase, AppMetrica, AppsFlyer and Facebook, then hand the request to
 * Purchase.instance. The Buy and OpenLootBox methods grant goods by changing Saver flags, money or
 * skins, show a "Got" panel, push a cloud save and log a completion event. InitShopButtons sets
 * each one-time offer's controls from Saver flags; ShopEnable and the flag-setting grants call it.
 * The static instance is assigned in Awake, so other code can reach it only after this component
 * has awoken.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.Unity;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
	/// <summary>
	/// Shows the no-ads button only while Saver.isAdsEnabled is true, so it stays hidden in later
	/// sessions once ads are off.
	/// </summary>
	private void Awake()
	{
		ShopManager.instance = this;
		this.noADsButton.SetActive(Saver.isAdsEnabled);
	}

	public void StartBuyNoAds()
	{
		FirebaseAnalytics.LogEvent("Начал_покупать_НоАдс");
		AppMetrica.Instance.ReportEvent("Начал_покупать_НоАдс");
		AppsFlyer.trackRichEvent("Начал_покупать_НоАдс", new Dictionary<string, string>());
		FB.LogAppEvent("Начал_покупать_НоАдс", null, null);
		Purchase.instance.BuyNoADs();
	}

	public void StartBuyAllChars()
	{
		FirebaseAnalytics.LogEvent("Начал_покупать_всех_персонажей");
		AppMetrica.Instance.ReportEvent("Начал_покупать_всех_персонажей");
		AppsFlyer.trackRichEvent("Начал_покупать_всех_персонажей", new Dictionary<string, string>());
		FB.LogAppEvent("Начал_покупать_всех_персонажей", null, null);
		Purchase.instance.BuyAllChars();
	}

	/// <summary>
	/// The count is passed on unchanged. The event name carries no count, so every gold pack logs
	/// under the same name.
	/// </summary>
	public void StartBuyGold(int count)
	{
		FirebaseAnalytics.LogEvent("Начал_покупать_пак_золота");
		AppMetrica.Instance.ReportEvent("Начал_покупать_пак_золота");
		AppsFlyer.trackRichEvent("Начал_покупать_пак_золота", new Dictionary<string, string>());
		FB.LogAppEvent("Начал_покупать_пак_золота", null, null);
		Purchase.instance.BuyGold(count);
	}

	public void StartBuyLadies()
	{
		FirebaseAnalytics.LogEvent("Начал_покупать_Леди_Пак");
		AppMetrica.Instance.ReportEvent("Начал_покупать_Леди_Пак");
		AppsFlyer.trackRichEvent("Начал_покупать_Леди_Пак", new Dictionary<string, string>());
		FB.LogAppEvent("Начал_покупать_Леди_Пак", null, null);
		Purchase.instance.BuyLadies();
	}

	public void StartBuySpecX2()
	{
		FirebaseAnalytics.LogEvent("Начал_покупать_Профит_Х2");
		AppMetrica.Instance.ReportEvent("Начал_покупать_Профит_Х2");
		AppsFlyer.trackRichEvent("Начал_покупать_Профит_Х2", new Dictionary<string, string>());
		FB.LogAppEvent("Начал_покупать_Профит_Х2", null, null);
		Purchase.instance.BuySpecX2();
	}

	/// <summary>
	/// The Purchase method called here is BuySpecialPack, while the grant on this class is
	/// BuyStarterPack.
	/// </summary>
	public void StartBuyStarterPack()
	{
		FirebaseAnalytics.LogEvent("Начал_покупать_Стартер_Пак");
		AppMetrica.Instance.ReportEvent("Начал_покупать_Стартер_Пак");
		AppsFlyer.trackRichEvent("Начал_покупать_Стартер_Пак", new Dictionary<string, string>());
		FB.LogAppEvent("Начал_покупать_Стартер_Пак", null, null);
		Purchase.instance.BuySpecialPack();
	}

	public void StartBuyLootbox()
	{
		FirebaseAnalytics.LogEvent("Начал_покупать_Лутбокс");
		AppMetrica.Instance.ReportEvent("Начал_покупать_Лутбокс");
		AppsFlyer.trackRichEvent("Начал_покупать_Лутбокс", new Dictionary<string, string>());
		FB.LogAppEvent("Начал_покупать_Лутбокс", null, null);
		Purchase.instance.BuyLootBox();
	}

	/// <summary>
	/// The flag is set first so the InitShopButtons call at the end replaces the Spec X2 buy button
	/// with its closed marker.
	/// </summary>
	public void BuySpec()
	{
		Saver.isSpecX2Bought = true;
		BonusManager.instance.UpdateBonusIcon();
		this.GotSpecX2.SetActive(true);
		FirebaseAnalytics.LogEvent("Купил_Профит_Х2");
		AppMetrica.Instance.ReportEvent("Купил_Профит_Х2");
		AppsFlyer.trackRichEvent("Купил_Профит_Х2", new Dictionary<string, string>());
		FB.LogAppEvent("Купил_Профит_Х2", null, null);
		GoogleCloudSavesHandler.instance.OpenAndSave();
		this.InitShopButtons();
	}

	public void BuyAllChars()
	{
		// Skin numbers start at 1 and run to Saver.charsCount inclusive; with charsCount 52 the
		// loop visits 1 through 52. Only skins not yet available are passed to MakeAvailable, here
		// with false as the second argument, while BuyHero passes true.
		for (int i = 1; i < Saver.charsCount + 1; i++)
		{
			if (!Saver.SkinIsAvailable(i))
			{
				Saver.MakeAvailable(i, false);
			}
		}
		Saver.isAllCharsBought = true;
		this.GotAllChars.SetActive(true);
		FirebaseAnalytics.LogEvent("Купил_всех_персонажей");
		AppMetrica.Instance.ReportEvent("Купил_всех_персонажей");
		AppsFlyer.trackRichEvent("Купил_всех_персонажей", new Dictionary<string, string>());
		FB.LogAppEvent("Купил_всех_персонажей", null, null);
		GoogleCloudSavesHandler.instance.OpenAndSave();
		this.InitShopButtons();
	}

	/// <summary>
	/// The congratulation text is set only when a main menu manager exists, but the money is always
	/// added. For amount 500 the text reads "500" and Saver.money grows by 500. Money goes straight
	/// into Saver.money, unlike the packs, which call Saver.AddMoney. No flag is set, so gold can
	/// be bought any number of times.
	/// </summary>
	public void BuyGold(int amount)
	{
		if (MainMenu_manager.instance != null)
		{
			MainMenu_manager.instance.MoneyCongrats.text = amount.ToString();
			MainMenu_manager.instance.MoneyCongratsGO.SetActive(true);
		}
		Saver.money += amount;
		FirebaseAnalytics.LogEvent("Купил_пак_золота");
		AppMetrica.Instance.ReportEvent("Купил_пак_золота");
		AppsFlyer.trackRichEvent("Купил_пак_золота", new Dictionary<string, string>());
		FB.LogAppEvent("Купил_пак_золота", null, null);
		GoogleCloudSavesHandler.instance.OpenAndSave();
	}

	/// <summary>
	/// Grants skins 8, 15 and 34 plus 3000 money. It also turns ads off and hides the no-ads
	/// button, as BuyNoADs does. Here the cloud save runs before the analytics calls.
	/// </summary>
	public void BuyStarterPack()
	{
		Saver.isStartBought = true;
		Saver.MakeAvailable(8, false);
		Saver.MakeAvailable(15, false);
		Saver.MakeAvailable(34, false);
		Saver.AddMoney(3000);
		Saver.isAdsEnabled = false;
		this.noADsButton.SetActive(false);
		BonusManager.instance.UpdateBonusIcon();
		this.GotSarterPack.SetActive(true);
		GoogleCloudSavesHandler.instance.OpenAndSave();
		FirebaseAnalytics.LogEvent("Купил_Стартер_Пак");
		AppMetrica.Instance.ReportEvent("Купил_Стартер_Пак");
		AppsFlyer.trackRichEvent("Купил_Стартер_Пак", new Dictionary<string, string>());
		FB.LogAppEvent("Купил_Стартер_Пак", null, null);
		this.InitShopButtons();
	}

	/// <summary>
	/// Grants skins 51 and 52 plus 7000 money. It leaves the ads setting unchanged.
	/// </summary>
	public void BuyLadiesPack()
	{
		Saver.isLadiesBought = true;
		Saver.MakeAvailable(51, false);
		Saver.MakeAvailable(52, false);
		Saver.AddMoney(7000);
		BonusManager.instance.UpdateBonusIcon();
		this.GotLadiesPack.SetActive(true);
		GoogleCloudSavesHandler.instance.OpenAndSave();
		FirebaseAnalytics.LogEvent("Купил_Леди_Пак");
		AppMetrica.Instance.ReportEvent("Купил_Леди_Пак");
		AppsFlyer.trackRichEvent("Купил_Леди_Пак", new Dictionary<string, string>());
		FB.LogAppEvent("Купил_Леди_Пак", null, null);
		this.InitShopButtons();
	}

	/// <summary>
	/// The no-ads offer has no pair in InitShopButtons, so its button is hidden directly here and
	/// no refresh is needed.
	/// </summary>
	public void BuyNoADs()
	{
		Saver.isAdsEnabled = false;
		this.noADsButton.SetActive(false);
		GoogleCloudSavesHandler.instance.OpenAndSave();
		this.GotNoAds.SetActive(true);
		FirebaseAnalytics.LogEvent("Купил_НоАдс");
		AppMetrica.Instance.ReportEvent("Купил_НоАдс");
		AppsFlyer.trackRichEvent("Купил_НоАдс", new Dictionary<string, string>());
		FB.LogAppEvent("Купил_НоАдс", null, null);
	}

	/// <summary>
	/// Starts the loot box roulette and closes the bonus UI. No Saver value changes here and no
	/// flag is set, so loot boxes can be opened repeatedly.
	/// </summary>
	public void OpenLootBox()
	{
		this.RouletteLootBox.RouletteStart();
		BonusManager.instance.CloseBonusUI();
		FirebaseAnalytics.LogEvent("Купил_Лутбокс");
		AppMetrica.Instance.ReportEvent("Купил_Лутбокс");
		AppsFlyer.trackRichEvent("Купил_Лутбокс", new Dictionary<string, string>());
		FB.LogAppEvent("Купил_Лутбокс", null, null);
	}

	/// <summary>
	/// Unlocks one skin with true as the second argument, then saves.
	/// </summary>
	public void BuyHero(int skinNo)
	{
		Saver.MakeAvailable(skinNo, true);
		AudioPlayer.Instance.PlayApplause();
		CharacterSelection.instance.AfterBuy();
		GoogleCloudSavesHandler.instance.OpenAndSave();
		// The check keeps AllSkippedAfterFight from dropping below zero.
		if (Saver.AllSkippedAfterFight > 0)
		{
			Saver.AllSkippedAfterFight--;
		}
		// Firebase gets the skin number as a parameter. The other three services get it appended
		// to the event name, so skin 7 logs the base name followed by "7".
		FirebaseAnalytics.LogEvent("Купил_Персонажа", "Номер_скина", skinNo);
		AppMetrica.Instance.ReportEvent("Купил_Персонажа" + skinNo);
		AppsFlyer.trackRichEvent("Купил_Персонажа" + skinNo, new Dictionary<string, string>());
		FB.LogAppEvent("Купил_Персонажа" + skinNo, null, null);
	}

	/// <summary>
	/// Buttons are refreshed on every open so they match the current Saver flags.
	/// </summary>
	public void ShopEnable()
	{
		this.ShopBack.SetActive(true);
		this.ShopCanvas.SetActive(true);
		this.ShopBackButton.SetActive(true);
		this.InitShopButtons();
		FirebaseAnalytics.LogEvent("Открыл_магазин");
		AppMetrica.Instance.ReportEvent("Открыл_магазин");
		AppsFlyer.trackRichEvent("Открыл_магазин", new Dictionary<string, string>());
		FB.LogAppEvent("Открыл_магазин", null, null);
	}

	/// <summary>
	/// Each offer's buy button and closed marker get opposite values, so exactly one of the two is
	/// visible. For example, once isStartBought is true, only StarterPackClosed shows.
	/// </summary>
	private void InitShopButtons()
	{
		this.SpecX2BuyButton.SetActive(!Saver.isSpecX2Bought);
		this.SpecX2Closed.SetActive(Saver.isSpecX2Bought);
		this.StarterPackBuyButton.SetActive(!Saver.isStartBought);
		this.StarterPackClosed.SetActive(Saver.isStartBought);
		this.LadyPackBuyButton.SetActive(!Saver.isLadiesBought);
		this.LadyPackClosed.SetActive(Saver.isLadiesBought);
		this.AllCharsBuyButton.SetActive(!Saver.isAllCharsBought);
		this.AllCharsClosed.SetActive(Saver.isAllCharsBought);
	}

	/// <summary>
	/// Hides only the three shop containers. Got panels opened by the grant methods are left as
	/// they are.
	/// </summary>
	public void ShopDisable()
	{
		this.ShopBack.SetActive(false);
		this.ShopCanvas.SetActive(false);
		this.ShopBackButton.SetActive(false);
	}

	/// <summary>
	/// Hidden when ads are turned off, both in Awake and by the no-ads and starter pack grants.
	/// </summary>
	public GameObject noADsButton;

	/// <summary>
	/// The Got objects are activated after the matching grant, and nothing in this class
	/// deactivates them.
	/// </summary>
	public GameObject GotNoAds;

	public GameObject GotSarterPack;

	public GameObject GotSpecX2;

	public GameObject GotLadiesPack;

	public GameObject GotAllChars;

	/// <summary>
	/// Its RouletteStart is called by OpenLootBox.
	/// </summary>
	public RouletteController RouletteLootBox;

	public GameObject ShopBack;

	public GameObject ShopCanvas;

	public GameObject ShopBackButton;

	public GameObject SpecX2BuyButton;

	public GameObject SpecX2Closed;

	public GameObject StarterPackBuyButton;

	public GameObject StarterPackClosed;

	public GameObject LadyPackBuyButton;

	public GameObject LadyPackClosed;

	public GameObject AllCharsBuyButton;

	public GameObject AllCharsClosed;

	/// <summary>
	/// Assigned in Awake, and the last ShopManager to wake holds it.
	/// </summary>
	public static ShopManager instance;
}
