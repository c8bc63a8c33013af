using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

/// <summary>
/// Singleton store bridge: registers every product with Unity IAP, validates receipts in
/// ProcessPurchase and routes each granted product id to whichever scene controller is loaded in
/// BuySuccess.
/// </summary>
public class PayManager : MonoBehaviour, IStoreListener
{
    public static PayManager Instance;
    private static bool created;

    private void Awake()
    {
        // The most recently awakened instance wins; an earlier one is not destroyed here.
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }


    public static IStoreController
        m_StoreController; // The Unity Purchasing system.

    public static IExtensionProvider
        m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public const string
        diamond_60 = "com.starlight.superhero.fight.60diamond";

    public const string diamond_300 = "com.starlight.superhero.fight.300diamond";

    public const string diamond_800 = "com.starlight.superhero.fight.800diamond";

    public const string coin_20000 = "com.starlight.superhero.fight.20000coin";

    public const string coin_66666 = "com.starlight.superhero.fight.66666coin";

    public const string coin_150000 = "com.starlight.superhero.fight.150000coin";

    public const string item1Package = "com.starlight.superhero.fight.item1package";

    public const string item2Package = "com.starlight.superhero.fight.item2package";

    public const string item3Package = "com.starlight.superhero.fight.item3package";


    public const string runePackage = "com.starlight.superhero.fight.runepackage";

    public const string starterPackage = "com.starlight.superhero.fight.starterpackage";

    public const string valuePackage = "com.starlight.superhero.fight.valuepackage";

    public const string coindPackage = "com.starlight.superhero.fight.coindpackage";

    public const string diamondPackage = "com.starlight.superhero.fight.diamondpackage";

    public const string rechargeDiamond = "com.starlight.superhero.fight.rechargediamond";

    public const string rechargeCoin = "com.starlight.superhero.fight.rechargecoin";

    public const string hero2Package = "com.starlight.superhero.fight.hero2package";

    public const string hero3Package = "com.starlight.superhero.fight.hero3package";

    public const string hero4Package = "com.starlight.superhero.fight.hero4package";

    public const string hero5Package = "com.starlight.superhero.fight.hero5package";

    public const string epicPackage = "com.starlight.superhero.fight.epicpackage";

    public const string vip = "com.starlight.superhero.fight.vip";
    
    /// <summary>
    /// Held here for leaderboard use; it is not read anywhere in this class.
    /// </summary>
    public const string leaderboardID = "YOUR_LEADERBOARD_ID";

    /// <summary>
    /// Subscribers receive an int type; this class declares the event but never raises it.
    /// </summary>
    public delegate void BuyIAPSuccess(int type);

    public static bool _isInit;

    [Header("Rate")]
    public int isRate;

    public int firstRate;

    public int countRate;

    [Header("ADS")] public int countADS;


    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Guarded on the static controller so a second PayManager loaded later does not start
            // another initialization.
            Init();
        }

        GetRate();
        GetCountADS();
    }

    public static event BuyIAPSuccess BuySuccessfully;


    private void GetRate()
    {
        // ObscuredPrefs.GetInt returns 0 for missing keys, so a fresh install reads as not rated
        // with zero counts.
        isRate = ObscuredPrefs.GetInt("Rate");
        firstRate = ObscuredPrefs.GetInt("FirstRate");
        countRate = ObscuredPrefs.GetInt("CountRate");
    }

    public void SetRate()
    {
        isRate = 1;
        ObscuredPrefs.SetInt("Rate", 1);
    }

    public void SetFirstRate()
    {
        firstRate = 1;
        ObscuredPrefs.SetInt("FirstRate", 1);
    }

    public void SetCountRate()
    {
        // Persisted on every increment so the count survives restarts; reset with ResetCountRate.
        countRate += 1;
        ObscuredPrefs.SetInt("CountRate", countRate);
    }

    public void ResetCountRate()
    {
        countRate = 0;
        ObscuredPrefs.SetInt("CountRate", 0);
    }

    public void ShowRate()
    {
        UniRate.Instance.PromptIfNetworkAvailable();
    }

    public void UserRate()
    {
        UniRate.Instance.RateIfNetworkAvailable();
    }

    private void GetCountADS()
    {
        countADS = ObscuredPrefs.GetInt("CountADS");
    }

    public void SetCountADS()
    {
        countADS += 1;
        ObscuredPrefs.SetInt("CountADS", countADS);
    }

    public void ResetCountADS()
    {
        countADS = 0;
        ObscuredPrefs.SetInt("CountADS", 0);
    }

    public void Init()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(
            StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.
        builder.AddProduct(
            diamond_60, ProductType.Consumable);
        builder.AddProduct(
            diamond_300, ProductType.Consumable);
        builder.AddProduct(
            diamond_800, ProductType.Consumable);
        builder.AddProduct(
            coin_20000, ProductType.Consumable);
        builder.AddProduct(
            coin_66666, ProductType.Consumable);
        builder.AddProduct(
            coin_150000, ProductType.Consumable);
        builder.AddProduct(
            item1Package, ProductType.Consumable);
        builder.AddProduct(
            item2Package, ProductType.Consumable);
        builder.AddProduct(
            item3Package, ProductType.Consumable);


        builder.AddProduct(
            runePackage, ProductType.Consumable);
        builder.AddProduct(
            starterPackage, ProductType.Consumable);
        builder.AddProduct(
            valuePackage, ProductType.Consumable);
        builder.AddProduct(
            coindPackage, ProductType.Consumable);
        builder.AddProduct(
            diamondPackage, ProductType.Consumable);
        builder.AddProduct(
            rechargeDiamond, ProductType.Consumable);
        builder.AddProduct(
            rechargeCoin, ProductType.Consumable);
        // Hero, epic and VIP packs are NonConsumable, so the store remembers ownership and can
        // report them again on restore, where they pass through ProcessPurchase and BuySuccess
        // once more.
        builder.AddProduct(
            hero2Package, ProductType.NonConsumable);
        builder.AddProduct(
            hero3Package, ProductType.NonConsumable);
        builder.AddProduct(
            hero4Package, ProductType.NonConsumable);
        builder.AddProduct(
            hero5Package, ProductType.NonConsumable);
        builder.AddProduct(
            epicPackage, ProductType.NonConsumable);
        builder.AddProduct(
            vip, ProductType.NonConsumable);
        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    public static bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Khôi phục các giao dịch mua.
    /// </summary>
    public static void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }


        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases.
            apple.RestoreTransactions((result) =>
            {
                // The success popup appears whenever the callback runs, whatever result holds;
                // restored items themselves arrive through ProcessPurchase.
                var popup = new MNPopup("Successful", "Your in-app purchases restore completed!");
                popup.AddAction("Ok", () => { });
                popup.AddDismissListener(() => { });
                popup.Show();


                Debug.Log("RestorePurchases continuing: " + result +
                          ". If no further messages, no purchases available to restore.");
            });
        }
        // Otherwise ...
        else
        {
            // We are not running on an Apple device. No work is necessary to restore purchases.
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " +
                      Application.platform);
        }
    }


    /// <summary>
    /// Every purchase, valid or not, returns Complete, so the store treats it as delivered; if no
    /// matching controller is loaded in BuySuccess, nothing is granted and the purchase is not
    /// redelivered.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        var validPurchase = true;


        // Prepare the validator with the secrets we prepared in the Editor
        // obfuscation window.

        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(),
            Application.identifier);

        // Only IAPSecurityException marks the receipt invalid; any other exception thrown by
        // Validate leaves this method before the purchase is completed.
        try
        {
            // On Google Play, result.purchaseState will always be PurchaseState.Purchased.
            var result = validator.Validate(e.purchasedProduct.receipt);
            // For informational purposes, we list the receipt(s)
            Debug.Log("Receipt is valid. Contents:");
            foreach (var productReceipt in result)
            {
                Debug.Log(productReceipt.productID);
                Debug.Log(productReceipt.purchaseDate);
                Debug.Log(productReceipt.transactionID);
            }
        }
        catch (IAPSecurityException)
        {
            // If the purchase is deemed invalid, the validator throws an IAPSecurityException.
            Debug.Log("Invalid receipt, not unlocking content");
            validPurchase = false;
        }

        if (validPurchase)
        {
            // The general product id, not the store-specific id, is what BuySuccess switches on,
            // so it must match the constants registered in Init.
            BuySuccess(e.purchasedProduct.definition.id);
        }
        else
        {

            if (Application.systemLanguage ==
                SystemLanguage.Vietnamese)
            {
                var popup = new MNPopup("Không thành công!",
                    "Có vẻ bạn đang cố gắng thanh toán bằng một phương thức không hợp lệ!!!");
                popup.AddAction("Ok", () => { });
                popup.AddDismissListener(() => { });
                popup.Show();
            }
            else
            {
                var popup = new MNPopup("Error!",
                    "Payment failed!!!");
                popup.AddAction("Ok", () => { });
                popup.AddDismissListener(() => { });
                popup.Show();
            }
        }

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
        // this reason with the user to guide their troubleshooting actions.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }


    /// <summary>
    /// /Buy
    /// </summary>
    /// <param name="productId"></param>
    public static void Buy(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            var product = m_StoreController.products.WithID(productId);


            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'",
                    product.definition.id)); // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                // The result arrives later through ProcessPurchase or OnPurchaseFailed, not on
                // return from this call.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log(
                    "BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initialization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    /// <summary>
    /// Behaves exactly like Buy: it starts a new purchase and consumes nothing itself.
    /// </summary>
    public static void ConsumedProduct(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            var product = m_StoreController.products.WithID(productId);


            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'",
                    product.definition.id)); // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log(
                    "BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or 
            // retrying initialization.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    /// <summary>
    /// Grants content for a product id by calling into the controller of the current scene. Most
    /// cases do nothing when their controller is absent, so which scene is open decides whether the
    /// reward is applied.
    /// </summary>
    public static void BuySuccess(string inAppID)
    {
        var shopControl = FindObjectOfType<ShopControl>();
        var mapControl = FindObjectOfType<MapControl>();
        switch (inAppID)
        {
            // Only this product has an offline fallback that writes straight to the saved
            // "Diamond" balance when no ShopControl exists.
            case diamond_60:
                if (shopControl != null)
                {
                    shopControl.PaySuccess60Diamond();
                }
                else
                {
                    var diamond = ObscuredPrefs.GetInt("Diamond");
                    ObscuredPrefs.SetInt("Diamond", diamond + 60);
                }

                break;

            case diamond_300:
                if (shopControl != null)
                {
                    shopControl.PaySuccess300Diamond();
                }

                break;

            case diamond_800:
                if (shopControl != null)
                {
                    shopControl.PaySuccess800Diamond();
                }

                break;

            case coin_20000:
                if (shopControl != null)
                {
                    shopControl.PaySuccess20000Coin();
                }

                break;

            case coin_66666:
                if (shopControl != null)
                {
                    shopControl.PaySuccess66666Coin();
                }

                break;


            case coin_150000:
                if (shopControl != null)
                {
                    shopControl.PaySuccess150000Coin();
                }

                break;


            // The item index passed is the reverse of the package number: item1 grants index 2,
            // item2 index 1, item3 index 0.
            case item1Package:
                if (FindObjectOfType<ItemShopControl>() != null)
                {
                    FindObjectOfType<ItemShopControl>().BuySuccessItem(2);
                }

                break;


            case item2Package:
                if (FindObjectOfType<ItemShopControl>() != null)
                {
                    FindObjectOfType<ItemShopControl>().BuySuccessItem(1);
                }

                break;

            case item3Package:
                if (FindObjectOfType<ItemShopControl>() != null)
                {
                    FindObjectOfType<ItemShopControl>().BuySuccessItem(0);
                }

                break;


            // SetTurnOffPackage only runs when TopControl is present, so the package stays offered
            // if bought from another scene.
            case runePackage:
                if (FindObjectOfType<TopControl>() != null)
                {
                    DataControl.Instance.SetTurnOffPackage(0);
                    FindObjectOfType<TopControl>().BuySuccessRune();
                }

                break;

            case starterPackage:
                if (FindObjectOfType<TopControl>() != null)
                {
                    DataControl.Instance.SetTurnOffPackage(1);
                    FindObjectOfType<TopControl>().BuySuccessStarter();
                }

                break;

            case valuePackage:
                if (FindObjectOfType<TopControl>() != null)
                {
                    DataControl.Instance.SetTurnOffPackage(2);
                    FindObjectOfType<TopControl>().BuySuccessValue();
                }

                break;

            // These two only hide their package; no coins or diamonds are granted in this method.
            case coindPackage:
                DataControl.Instance.SetTurnOffPackage(4);
                break;

            case diamondPackage:
                DataControl.Instance.SetTurnOffPackage(5);
                break;


            // Shares slot 5 with diamondPackage and slot 4 with rechargeCoin below, so buying
            // either member of a pair hides the same offer.
            case rechargeDiamond:
                DataControl.Instance.SetTurnOffPackage(5);
                if (shopControl != null)
                {
                    shopControl.RechargeSuccessDiamond();
                }

                break;


            case rechargeCoin:
                DataControl.Instance.SetTurnOffPackage(4);
                if (shopControl != null)
                {
                    shopControl.RechargeSuccessCoin();
                }

                break;


            case epicPackage:
                if (FindObjectOfType<TopControl>() != null)
                {
                    FindObjectOfType<TopControl>().BuyAllHeroSuccess();
                }

                break;

            // The shop screen takes priority; the map handler runs only when no ShopControl is
            // loaded.
            case hero2Package:
                if (shopControl != null)
                {
                    shopControl.PaySuccessHero2();
                }
                else if (mapControl != null)
                {
                    mapControl.BuySuccessHero2();
                }

                break;

            case hero3Package:
                if (shopControl != null)
                {
                    shopControl.PaySuccessHero3();
                }
                else if (mapControl != null)
                {
                    mapControl.BuySuccessHero3();
                }

                break;

            case hero4Package:
                if (shopControl != null)
                {
                    shopControl.PaySuccessHero4();
                }
                else if (mapControl != null)
                {
                    mapControl.BuySuccessHero4();
                }

                break;

            case hero5Package:
                if (shopControl != null)
                {
                    shopControl.PaySuccessHero5();
                }
                else if (mapControl != null)
                {
                    mapControl.BuySuccessHero5();
                }

                break;

            case vip:
                if (FindObjectOfType<LeftFrameControl>() != null)
                {
                    FindObjectOfType<LeftFrameControl>().BuyVipSuccess();
                }

                break;
        }
    }
}
