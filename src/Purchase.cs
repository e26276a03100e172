/*
 * At wake, registers with the store one product per fighter, one per gold amount and the fixed
 * packs. It keeps the store controller once initialization succeeds. Each Buy* method forwards a
 * product id. ProcessPurchase maps a bought id back to the matching ShopManager grant.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases. Each Buy* asks the store for its product; only a paid purchase grants the
/// item, through ShopManager.
/// </summary>
public class Purchase : MonoBehaviour, IStoreListener
{
    public static Purchase instance;

    /// <summary>
    /// These counts form the ids gold5000, gold15000 and gold50000, so BuyGold must be passed one
    /// of them.
    /// </summary>
    public int[] GoldCounts = { 5000, 15000, 50000 };

    /// <summary>
    /// Stays null until OnInitialized runs; until then purchases do nothing and prices come back
    /// empty.
    /// </summary>
    private IStoreController controller;

    private void Awake()
    {
        instance = this;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Registers ids hero1 through heroN, where N is charsCount; ProcessPurchase parses the
        // number back out.
        for (int skin = 1; skin <= Saver.charsCount; skin++)
        {
            builder.AddProduct("hero" + skin, ProductType.NonConsumable);
        }
        foreach (int count in GoldCounts)
        {
            builder.AddProduct("gold" + count, ProductType.Consumable);
        }
        builder.AddProduct("noads", ProductType.NonConsumable);
        builder.AddProduct("allchars", ProductType.NonConsumable);
        builder.AddProduct("ladies", ProductType.NonConsumable);
        builder.AddProduct("specx2", ProductType.NonConsumable);
        builder.AddProduct("starterpack", ProductType.NonConsumable);
        // lootbox and gold are consumable, so they can be bought again; the other products are
        // non-consumable.
        builder.AddProduct("lootbox", ProductType.Consumable);
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// The store's price text, empty when the store has none.
    /// </summary>
    public string GetProductPrice(string id)
    {
        // WithID gives null for an id the store does not know, so that case also returns an empty
        // price.
        if (controller == null || controller.products.WithID(id) == null)
        {
            return string.Empty;
        }
        return controller.products.WithID(id).metadata.localizedPriceString;
    }

    public void BuyHero(int skinNo)
    {
        BuyProduct("hero" + skinNo);
    }

    public void BuyNoADs()
    {
        BuyProduct("noads");
    }

    public void BuyAllChars()
    {
        BuyProduct("allchars");
    }

    public void BuyGold(int count)
    {
        BuyProduct("gold" + count);
    }

    public void BuyLadies()
    {
        BuyProduct("ladies");
    }

    public void BuySpecX2()
    {
        BuyProduct("specx2");
    }

    public void BuySpecialPack()
    {
        BuyProduct("starterpack");
    }

    public void BuyLootBox()
    {
        BuyProduct("lootbox");
    }

    private void BuyProduct(string id)
    {
        // Calls made before the store has initialized are dropped silently.
        if (controller != null)
        {
            controller.InitiatePurchase(id);
        }
    }

    public void OnInitialized(IStoreController storeController, IExtensionProvider extensions)
    {
        // The extensions provider is not kept.
        controller = storeController;
    }

    /// <summary>
    /// Called by the store for a paid purchase only.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        string id = e.purchasedProduct.definition.id;
        // Example: "hero12" loses its four-letter prefix, leaving "12", so BuyHero(12) is called;
        // "gold15000" likewise gives BuyGold(15000).
        if (id.StartsWith("hero"))
        {
            ShopManager.instance.BuyHero(int.Parse(id.Substring("hero".Length)));
        }
        else if (id.StartsWith("gold"))
        {
            ShopManager.instance.BuyGold(int.Parse(id.Substring("gold".Length)));
        }
        else
        {
            // An id matching no case grants nothing but is still reported as complete.
            switch (id)
            {
                case "noads":
                    ShopManager.instance.BuyNoADs();
                    break;
                case "allchars":
                    ShopManager.instance.BuyAllChars();
                    break;
                case "ladies":
                    ShopManager.instance.BuyLadiesPack();
                    break;
                case "specx2":
                    ShopManager.instance.BuySpec();
                    break;
                case "starterpack":
                    ShopManager.instance.BuyStarterPack();
                    break;
                case "lootbox":
                    ShopManager.instance.OpenLootBox();
                    break;
            }
        }
        // Complete tells the store the purchase has been processed, so it is not delivered to this
        // method again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        // A failure is only logged; no item is granted and the caller is not notified.
        Debug.Log("Purchase failed: " + reason);
    }
}
