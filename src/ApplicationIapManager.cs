/*
 * A Unity singleton component that fronts the platform IAP object held by IapManager. Awake
 * creates that interface, OnEnable subscribes it to the plugin and adds the analytics handler, and
 * Start creates the two IapProduct objects and requests product data; Unity calls Awake before
 * OnEnable, so the interface exists when OnEnable uses it. Its public events forward subscriptions
 * directly onto the platform object. Successful purchases feed analytics: restores log one
 * parameterised event, and new purchases pass parsed price details to PostToSwrve and PostToFiksu.
 * Product data is requested again whenever the internet monitor reports the connection is back.
 */
using System.Collections.Generic;
using UnityEngine;

public class ApplicationIapManager : CalletorBehaviour
{
    /// <summary>
    /// Returned by GetProductPrice when the store's price text does not parse as a number.
    /// </summary>
    private const int INVALID_COST = -1;
    /// <summary>
    /// Parameter key under which the restored product's type name is logged.
    /// </summary>
    private const string SWRVE_EVENT_PARAMETER_IAP_RESTORE_TYPE_PREFIX = "IAP_Type";
    /// <summary>
    /// Set by the first instance to run Awake; any later copy destroys itself.
    /// </summary>
    static ApplicationIapManager mInstance = null;

    /// <summary>
    /// Both products are created in Start, so the button methods rely on Start having run.
    /// </summary>
    IapProduct mProductFullUnlock = null;
    IapProduct mProductFreeUnlock = null;

    /// <summary>
    /// IapManager keeps its interface in a static field, so every IapManager shares the same
    /// platform object.
    /// </summary>
    IapManager mIapManager = new IapManager();

    public delegate void PurchaseEventHandler(object sender, PurchaseEventArgs purchaseEventArgs);
    public event PurchaseEventHandler PurchaseSucceeded
    {
        // The handler is added to the platform object's own event, so that object is the sender,
        // and GetInterface must already return non-null or this throws NullReferenceException.
        add { mIapManager.GetInterface().PurchaseSucceeded += value; }
        remove { mIapManager.GetInterface().PurchaseSucceeded -= value; }
    }

    public event System.EventHandler PurchaseFailed
    {
        add { mIapManager.GetInterface().PurchaseFailed += value; }
        remove { mIapManager.GetInterface().PurchaseFailed -= value; }
    }

    public event System.EventHandler PurchaseCancelled
    {
        add { mIapManager.GetInterface().PurchaseCancelled += value; }
        remove { mIapManager.GetInterface().PurchaseCancelled -= value; }
    }

    public event System.EventHandler ProductDataRequestSucceeded
    {
        add { mIapManager.GetInterface().ProductDataRequestSucceeded += value; }
        remove { mIapManager.GetInterface().ProductDataRequestSucceeded -= value; }
    }

    public event System.EventHandler ProductDataRequestFailed
    {
        add { mIapManager.GetInterface().ProductDataRequestFailed += value; }
        remove { mIapManager.GetInterface().ProductDataRequestFailed -= value; }
    }

    public static ApplicationIapManager Get
    {
        get { return mInstance; }
    }

    public bool GotProductData
    {
        get;
        set;
    }

    /// <summary>
    /// Purchase sets this flag, and RestorePurchasesButton checks it to skip restore requests and
    /// its own success handling.
    /// </summary>
    public bool PurchaseInProgress
    {
        get;
        set;
    }

    // Used to create an analytics event when a purchases succeeds
    public void PurchaseSucceededAnalytics(object sender, PurchaseEventArgs purchaseEventArgs)
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "PurchaseSucceededAnalytics:");

        InAppPurchaseType iapType = purchaseEventArgs.IapType;
        DebugUtils.LogMessage("IAPType: " + iapType);

        // Restored comes from the platform: AndroidIap.RestorePurchases passes true, while its
        // purchase callback and EmptyIap pass false.
        if (purchaseEventArgs.Restored)
        {
            DebugUtils.LogMessage(MessageFilter.Purchases, "This is a restore, so sending a restore event, not sending this to Swrve/Fiksu.");
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            // Appending string.Empty turns the enum into its name, for example UNLOCK_GAME.
            parameters.Add(SWRVE_EVENT_PARAMETER_IAP_RESTORE_TYPE_PREFIX, iapType + string.Empty);
            AnalyticsManager.Get.LogParameterizedEvent(eAnalyticEventType.IAP_Restored, parameters);
        }
        else
        {
            DebugUtils.LogMessage(MessageFilter.Purchases, "New purchase, sending this to Swrve/Fiksu.");
            // Both posts read product details, so they need the platform to have loaded them; on
            // Android, a type without details makes GetProductDetails throw.
            PostToSwrve(iapType, purchaseEventArgs.Receipt);
            PostToFiksu(iapType);
        }

        DebugUtils.LogMessage(MessageFilter.Purchases, "Done.");
    }

    protected override void Awake()
    {
        base.Awake();

        DebugUtils.LogMessage(MessageFilter.Purchases, "ApplicationIapManager.Awake()");

        if (mInstance != null && mInstance != this)
        {
            DebugUtils.LogMessage(MessageFilter.Purchases, "ApplicationIapManager - we were instantiating a second copy of IapManager, so destroying this instance");
            // The duplicate removes its whole GameObject at once and returns before it touches
            // mInstance or the interface.
            DestroyImmediate(gameObject, true);
            return;
        }

        // The surviving instance persists across scene loads and only then initialises the shared
        // platform interface.
        DontDestroyOnLoad(this);
        mInstance = this;
        mIapManager.InitialiseInterface();
    }

    void Start()
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "ApplicationIapManager.Start() =============================================");
        // With this subscription, every later connection-up event triggers a new product data
        // request.
        StartListeningToInternetMonitorEvents();
        // Each IapProduct works out its purchased state in its constructor.
        mProductFullUnlock = new IapProduct(InAppPurchaseType.UNLOCK_GAME);
        mProductFreeUnlock = new IapProduct(InAppPurchaseType.FREE_UNLOCK_GAME);
        RequestProductData();
    }

    void OnEnable()
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "ApplicationIapManager.OnEnable()");
        // OnDisable removes exactly the subscriptions made here, so each enable adds the plugin
        // handlers and the analytics handler once.
        mIapManager.GetInterface().AttachToEvents();
        mIapManager.GetInterface().PurchaseSucceeded += PurchaseSucceededAnalytics;
    }

    void OnDisable()
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "ApplicationIapManager.OnDisable()");
        mIapManager.GetInterface().DetachFromEvents();
        mIapManager.GetInterface().PurchaseSucceeded -= PurchaseSucceededAnalytics;
    }

    public void RestorePurchases()
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "ApplicationIapManager.RestorePurchases()");
        mIapManager.GetInterface().RestorePurchases();
    }

    public bool CanMakePayments()
    {
        bool canMakePayments = mIapManager.GetInterface().CanMakePayments();
        DebugUtils.LogMessage(MessageFilter.Purchases, "ApplicationIapManager.CanMakePayments(): " + canMakePayments);
        return canMakePayments;
    }

    public void RequestProductData()
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "ApplicationIapManager:RequestProductData");
        mIapManager.GetInterface().RequestProductData();
    }

    /// <summary>
    /// Gets the product details object for a product.
    /// </summary>
    /// <returns>The product details.</returns>
    /// <param name="inAppPurchaseType">In app purchase type.</param>
    public ProductDetails GetProductDetails(InAppPurchaseType inAppPurchaseType)
    {
        return mIapManager.GetInterface().GetProductDetails(inAppPurchaseType);
    }

    public bool HaveProductData()
    {
        return mIapManager.GetInterface().HaveProductData();
    }

    /// <summary>
    /// Start the purchase process for a product by type.
    /// </summary>
    /// <param name="inAppPurchaseType">In app purchase type.</param>
    public void Purchase(InAppPurchaseType inAppPurchaseType)
    {
        // The flag is raised on the singleton before the NONE check, so a rejected NONE request
        // also leaves it true.
        Get.PurchaseInProgress = true;

        if (inAppPurchaseType == InAppPurchaseType.NONE)
        {
            DebugUtils.LogError("EEEK!! Got a purchase of type NONE.");
            return;
        }

        DebugUtils.LogMessage(MessageFilter.All, "[Purchase has been started]");
        // The outcome arrives through the forwarded events; EmptyIap raises PurchaseSucceeded
        // within this call.
        mIapManager.GetInterface().Purchase(inAppPurchaseType);
    }

    public string GetAppStoreReceiptLocation()
    {
        return mIapManager.GetAppStoreReceiptLocation();
    }

    public void ButtonUpgrade()
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "ApplicationIapManager:ButtonUpgrade");
        // IapProduct.Purchase returns false and does nothing when the product is already
        // purchased, mid-transaction or uninitialised.
        bool result = mProductFullUnlock.Purchase(false);
        DebugUtils.LogMessage(MessageFilter.Purchases, "Trying to purchase: " + result);
    }

    public void ButtonRestorePurchases()
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "ApplicationIapManager:ButtonRestorePurchases");
        // Each product still in NotPurchased starts its own transaction and calls
        // RestorePurchases, so the platform restore can run twice; on Android the second call
        // finds the queue already emptied by the first.
        bool result = mProductFullUnlock.Purchase(true);
        DebugUtils.LogMessage(MessageFilter.Purchases, "Trying to restore 'Full Unlock': " + result);
        result = mProductFreeUnlock.Purchase(true);
        DebugUtils.LogMessage(MessageFilter.Purchases, "Trying to restore 'Free Unlock': " + result);
    }

    public void TimeOutFullUnlock()
    {
        DebugUtils.LogMessage("ApplicationIapManager.TimeOutFullUnlock");
        // IapProduct.StartTransaction calls this method by name through Unity's Invoke after its
        // timeout, so renaming it breaks that delayed call.
        mProductFullUnlock.TimeOut();
    }

    public void AttemptToPurchaseFreeUnlock()
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "ApplicationIapManager:ButtonUpgrade");
        bool result = mProductFreeUnlock.Purchase(false);
        DebugUtils.LogMessage(MessageFilter.Purchases, "Trying to purchase: " + result);
    }

    private void StartListeningToInternetMonitorEvents()
    {
        InternetMonitor.Get.InternetIsUp += OnInternetConnectionIsUp;
    }

    private void StopListeningToInternetMonitorEvents()
    {
        InternetMonitor.Get.InternetIsUp -= OnInternetConnectionIsUp;
    }

    private void OnInternetConnectionIsUp(object sender, System.EventArgs args)
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "ApplicationIapManager.OnInternetConnectionIsUp()");
        // On Android each request clears the loaded details, so HaveProductData is false until the
        // new inventory result arrives.
        RequestProductData();
    }

    private string GetItemName(InAppPurchaseType inAppPurchaseType)
    {
        return GetProductDetails(inAppPurchaseType).Title;
    }

    private string GetCurrencyCode(InAppPurchaseType inAppPurchaseType)
    {
        return GetProductDetails(inAppPurchaseType).CurrencyCode;
    }

    private double GetProductPrice(InAppPurchaseType inAppPurchaseType)
    {
        double result = 0.0;

        // TryParse uses the current culture: "0.69" gives 0.69, while text with a currency symbol
        // such as "£0.69" fails and yields INVALID_COST, which is -1.
        if (double.TryParse(GetProductDetails(inAppPurchaseType).Price, out result))
        {
            return result;
        }
        else
        {
            return INVALID_COST;
        }

    }

    private void PostToSwrve(InAppPurchaseType inAppPurchaseType, string receipt)
    {
        // Gathers the title, parsed price and currency for the purchased type and logs them.
        string itemName = GetItemName(inAppPurchaseType);
        double cost = GetProductPrice(inAppPurchaseType);
        string currencyCode = GetCurrencyCode(inAppPurchaseType);
        DebugUtils.LogMessage("PostToSwrve: " + inAppPurchaseType + " -> [" + itemName + "|" + cost + "|" + currencyCode + "]");
        Debug.Log("~PostToSwrve");
    }

    private void PostToFiksu(InAppPurchaseType inAppPurchaseType)
    {
        // Fiksu receives the enum name rather than the store title, along with the same parsed
        // price (possibly -1) and currency code.
        string itemName = inAppPurchaseType.ToString();
        double cost = GetProductPrice(inAppPurchaseType);
        string currencyCode = GetCurrencyCode(inAppPurchaseType);
        DebugUtils.LogMessage("PostToFiksu: " + inAppPurchaseType + " -> [" + itemName + "|" + cost + "|" + currencyCode + "]");
        Fiksu.UploadPurchase(itemName, cost, currencyCode);
        DebugUtils.LogMessage("~PostToFiksu");
    }
}
