/*
 * Registers seven products with Unity IAP on Start, then turns each Buy call into a store purchase
 * and waits for the store to answer through the IStoreListener methods. Coin packs are credited to
 * the HomeController found in the loaded scene. Life packs go to HomeController or
 * UIManager.instance, depending on the scene number stored by the last life Buy call. Remove-ads
 * hides the banner through AdsManager. Buy calls made before OnInitialized has delivered a
 * controller are only logged.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases through Unity IAP, one product for each Buy. The int of the life purchases says
/// where the call came from: 1 is the Home scene (ShopCoinManager), 2 the Game scene (UIManager).
/// Nothing is granted unless the store confirms the purchase.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
    public const string COIN_300 = "coin_300";
    public const string COIN_700 = "coin_700";
    public const string COIN_2500 = "coin_2500";
    public const string LIFE_500 = "life_500";
    public const string LIFE_1000 = "life_1000";
    public const string LIFE_INFINITY = "life_infinity";
    public const string REMOVE_ADS = "remove_ads";

    private IStoreController storeController;
    /// <summary>
    /// Written only by the three life Buy methods and read when the purchase comes back. It stays 0
    /// until one of them runs, and any value other than 1 sends the grant to UIManager.instance.
    /// </summary>
    private int scene;

    // Use this for initialization
    void Start()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(COIN_300, ProductType.Consumable);
        builder.AddProduct(COIN_700, ProductType.Consumable);
        builder.AddProduct(COIN_2500, ProductType.Consumable);
        builder.AddProduct(LIFE_500, ProductType.Consumable);
        builder.AddProduct(LIFE_1000, ProductType.Consumable);
        // Non-consumables are kept by the store once bought, whereas the coin and life packs can
        // be bought again.
        builder.AddProduct(LIFE_INFINITY, ProductType.NonConsumable);
        builder.AddProduct(REMOVE_ADS, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void Buy300Coins()
    {
        BuyProduct(COIN_300);
    }

    public void Buy700Coins()
    {
        BuyProduct(COIN_700);
    }

    public void Buy2500Coins()
    {
        BuyProduct(COIN_2500);
    }

    public void Buy500Lifes(int from)
    {
        scene = from;
        BuyProduct(LIFE_500);
    }

    public void Buy1000Lifes(int from)
    {
        scene = from;
        BuyProduct(LIFE_1000);
    }

    public void BuyInfinityLife(int from)
    {
        scene = from;
        BuyProduct(LIFE_INFINITY);
    }

    public void BuyRemoveAds()
    {
        BuyProduct(REMOVE_ADS);
    }

    void BuyProduct(string productId)
    {
        // The controller stays null until OnInitialized. After a failed setup, every Buy ends
        // here.
        if (storeController == null)
        {
            print("Purchase of " + productId + " failed: the store is not set up");
            return;
        }
        storeController.InitiatePurchase(productId);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        print("The store could not be set up: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        switch (args.purchasedProduct.definition.id)
        {
            case COIN_300:
                FindObjectOfType<HomeController>().DoneAddCoin(300);
                break;
            case COIN_700:
                FindObjectOfType<HomeController>().DoneAddCoin(700);
                break;
            case COIN_2500:
                FindObjectOfType<HomeController>().DoneAddCoin(2500);
                break;
            case LIFE_500:
                AddLife(500);
                break;
            case LIFE_1000:
                AddLife(1000);
                break;
            case LIFE_INFINITY:
                if (scene == 1)
                {
                    FindObjectOfType<HomeController>().InfinityLife();
                }
                else
                {
                    UIManager.instance.InfinityLife();
                }
                break;
            case REMOVE_ADS:
                AdsManager.Instance.HideBanner();
                break;
        }
        // Complete tells the store the product has been delivered, so it does not send the same
        // purchase again.
        return PurchaseProcessingResult.Complete;
    }

    void AddLife(int lifeAdd)
    {
        if (scene == 1)
        {
            // For example, Buy500Lifes(1) sets scene to 1, so the 500 lives go to
            // HomeController.DoneMoreLife(500).
            FindObjectOfType<HomeController>().DoneMoreLife(lifeAdd);
        }
        else
        {
            UIManager.instance.AddLife(lifeAdd);
        }
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        print("Purchase of " + product.definition.id + " failed: " + failureReason);
    }
}
