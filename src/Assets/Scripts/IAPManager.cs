/*
 * Connects the game to Unity IAP. Start initializes purchasing once, registering the coin packs
 * and the ad-removal product, and the store answers through the IStoreListener callbacks, which
 * keep the controller and extension provider in static fields. BuyProductID checks that
 * initialization finished and the product exists before starting an asynchronous purchase.
 * ProcessPurchase later maps the purchased id to a money grant through CurrencyManager or to the
 * ad-removal flag on ADManager, saving after each.
 */
using UnityEngine.Purchasing;
using UnityEngine;

public class IAPManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so the store connection outlives this component and a later IAPManager's Start skips
    /// initialization.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    
    /// <summary>
    /// These ids must match the products configured in the store; ProcessPurchase compares against
    /// them with ordinal, case-sensitive equality.
    /// </summary>
    public static string Product100Coins = "coins100";
    public static string Product250Coins = "coins250";
    public static string Product400Coins = "coins400";
    public static string Product600Coins = "coins600";
    public static string Product1000Coins = "coins1000";
    public static string ProductRemoveAd = "nonconsumable";    
    /// <summary>
    /// Not registered in InitializePurchasing, though ProcessPurchase still recognizes it.
    /// </summary>
    public static string kProductIDSubscription = "subscription";

    string tmpProduct;
	// Use this for initialization
	void Start ()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
	}
	
    public void InitializePurchasing()
    {
      
        // Returns early when OnInitialized has already run, so products are not registered twice.
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(Product100Coins, ProductType.Consumable);
        builder.AddProduct(Product250Coins, ProductType.Consumable);
        builder.AddProduct(Product400Coins, ProductType.Consumable);
        builder.AddProduct(Product600Coins, ProductType.Consumable);
        builder.AddProduct(Product1000Coins, ProductType.Consumable);
        builder.AddProduct(ProductRemoveAd, ProductType.NonConsumable);
        


        // Initialization is asynchronous; the result arrives later through OnInitialized or
        // OnInitializeFailed, and until then BuyProductID refuses purchases.
        UnityPurchasing.Initialize(this, builder);
    }

    public void SetTmpProduct(string product)
    {
        tmpProduct = product;
    }

    private bool IsInitialized()
    {
        // Both references are set together in OnInitialized, so either being null means
        // initialization has not succeeded yet.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyCoins(string product)
    {
        BuyProductID(product);
    }

    public void BuyNoAds()
    {
        BuyProductID(ProductRemoveAd);
    }

    public void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            // WithID gives null for an id not registered above, which the next check catches.
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // Starts the purchase without waiting; the outcome arrives through ProcessPurchase
                // or OnPurchaseFailed.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }


    private static IAPManager instance { get; set; }

    void Awake()
    {
        // Unlike the other managers, every Awake overwrites this reference, so the most recent
        // IAPManager wins.
        instance = this;
    }

    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        Debug.Log("OnInitialized: PASS");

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
    /// Called by the store for each transaction to deliver; the branch is chosen by the product id
    /// of the purchased item.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (string.Equals(args.purchasedProduct.definition.id, Product100Coins, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // AddMoney also plays the click sound and saves, so buying coins100 raises
            // currentMoney by 100 and the state is saved twice.
            CurrencyManager.instance.AddMoney(100);
            SaveLoadManager.instance.Save();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, Product250Coins, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            CurrencyManager.instance.AddMoney(250);
            SaveLoadManager.instance.Save();
        }

        else if (string.Equals(args.purchasedProduct.definition.id, Product400Coins, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            CurrencyManager.instance.AddMoney(400);
            SaveLoadManager.instance.Save();
        }

        else if (string.Equals(args.purchasedProduct.definition.id, Product600Coins, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            CurrencyManager.instance.AddMoney(600);
            SaveLoadManager.instance.Save();
        }

        else if (string.Equals(args.purchasedProduct.definition.id, Product1000Coins, System.StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            CurrencyManager.instance.AddMoney(1000);
            SaveLoadManager.instance.Save();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, ProductRemoveAd, System.StringComparison.Ordinal))
        {           
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Sets the flag on ADManager, and the Save that follows records it.
            ADManager.instance.removedADS = true;
            SaveLoadManager.instance.Save();
        }
        else if (string.Equals(args.purchasedProduct.definition.id, kProductIDSubscription, System.StringComparison.Ordinal))
        {
            // Recognized here but grants nothing.
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Complete is returned for every id, recognized or not, which tells the store the
        // transaction is finished so it is not delivered again.
        return PurchaseProcessingResult.Complete;
    }


   

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Logs the store-specific id rather than the definition id used in the other messages.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
    }
}
