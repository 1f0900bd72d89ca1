/*
 * Adapts the Google Play billing plugin (GoogleIAB calls and GoogleIABManager events) to the
 * IXPlatformIap interface. RequestProductData builds a product-id-to-type map and starts an
 * inventory query. The inventory callback fills per-type price details and queues products already
 * owned, and RestorePurchases later replays that queue as restored successes. Purchase sends the
 * mapped product id, and the plugin's purchase callbacks become this class's events.
 * AttachToEvents must run before any results come back, because results reach this class only
 * through those subscribed handlers.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// IXPlatformIap interface for Android system.
/// </summary>
public class AndroidIap : IXPlatformIap
{
    /// <summary>
    /// Stays false until the plugin reports billing support; a billing-not-supported report sets it
    /// back to false.
    /// </summary>
    private bool mCanMakePayments;
    /// <summary>
    /// Maps a store product id to its InAppPurchaseType, filled from PRODUCT_IDS so that the id at
    /// index i maps to (InAppPurchaseType)i.
    /// </summary>
    private Dictionary<string, InAppPurchaseType> mProducts = new Dictionary<string, InAppPurchaseType>();
    /// <summary>
    /// Price details per type from the latest inventory result; each RequestProductData clears it,
    /// and only the inventory callback refills it.
    /// </summary>
    private Dictionary<InAppPurchaseType, ProductDetails> mProductDetails = new Dictionary<InAppPurchaseType, ProductDetails>();
    /// <summary>
    /// Products the inventory query reported as already owned, waiting for RestorePurchases to
    /// raise and clear them.
    /// </summary>
    private List<InAppPurchaseType> mPurchasedIapTypes = new List<InAppPurchaseType>();

    /// <summary>
    /// PurchaseSucceeded event.
    /// </summary>
    public event ApplicationIapManager.PurchaseEventHandler PurchaseSucceeded;

    /// <summary>
    /// PurchaseFailed event.
    /// </summary>
    public event EventHandler PurchaseFailed;

    /// <summary>
    /// PurchaseCancelled event.
    /// </summary>
    public event EventHandler PurchaseCancelled;

    /// <summary>
    /// ProductDataRequestSucceeded event.
    /// </summary>
    public event EventHandler ProductDataRequestSucceeded;

    /// <summary>
    /// ProductDataRequestFailed event.
    /// </summary>
    public event EventHandler ProductDataRequestFailed;

    /// <summary>
    /// Raises the purchase succeeded event.
    /// </summary>
    /// <param name="e">E.</param>
    private void OnPurchaseSucceeded(PurchaseEventArgs e)
    {
        // The event is null when nothing is subscribed, so raising is skipped; the same check
        // guards every raise method below.
        if (PurchaseSucceeded != null)
        {
            PurchaseSucceeded(this, e);
        }
    }

    /// <summary>
    /// Raises the purchase failed event.
    /// </summary>
    /// <param name="e">E.</param>
    private void OnPurchaseFailed(EventArgs e)
    {
        if (PurchaseFailed != null)
        {
            PurchaseFailed(this, e);
        }
    }

    /// <summary>
    /// Raises the purchase cancelled event.
    /// </summary>
    /// <param name="e">E.</param>
    private void OnPurchaseCancelled(EventArgs e)
    {
        if (PurchaseCancelled != null)
        {
            PurchaseCancelled(this, e);
        }
    }

    /// <summary>
    /// Raises the product data request succeeded event.
    /// </summary>
    /// <param name="e">E.</param>
    private void OnProductDataRequestSucceeded(EventArgs e)
    {
        if (ProductDataRequestSucceeded != null)
        {
            ProductDataRequestSucceeded(this, e);
        }
    }

    private void OnProductDataRequestFailed(EventArgs e)
    {
        if (ProductDataRequestFailed != null)
        {
            ProductDataRequestFailed(this, e);
        }
    }

    public void Initialise()
    {
        GoogleIAB.enableLogging(true);
        // Nothing in this method sets mCanMakePayments; only the billing-support handlers below
        // change it.
        GoogleIAB.init(ApplicationSpecific.GOOGLE_IN_APP_BILLING_PUBLIC_KEY);
    }

    public void RestorePurchases()
    {
        DebugUtils.LogMessage(MessageFilter.Zenlebex, "AndroidIap.RestorePurchases - have {0} to restore", mPurchasedIapTypes.Count);
        // Each queued product is raised as a success with Restored true and its type name as
        // receipt text; with an empty queue no event fires.
        foreach (InAppPurchaseType iapType in mPurchasedIapTypes)
        {
            DebugUtils.LogMessage(MessageFilter.Zenlebex, "AndroidIap.RestorePurchases - restoring {0}", iapType);
            OnPurchaseSucceeded(new PurchaseEventArgs(iapType, true, iapType.ToString()));
        }

        // Clearing stops a second call from replaying the same products; the queue refills only
        // when a later inventory result is processed.
        mPurchasedIapTypes.Clear();
    }

    public void AttachToEvents()
    {
        // These are static plugin events, so the handlers keep this instance reachable until
        // DetachFromEvents removes the same method groups.
        GoogleIABManager.billingSupportedEvent += HandleBillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += HandleBillingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += HandleQueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += HandleQueryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent += HandlePurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += HandlePurchaseFailedEvent;
    }

    public void DetachFromEvents()
    {
        GoogleIABManager.billingSupportedEvent -= HandleBillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= HandleBillingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= HandleQueryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= HandleQueryInventoryFailedEvent;
        GoogleIABManager.purchaseSucceededEvent -= HandlePurchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= HandlePurchaseFailedEvent;
    }

    public bool CanMakePayments()
    {
        return mCanMakePayments;
    }

    public bool HaveProductData()
    {
        // Only a full set counts: if the inventory returned details for 2 of 3 products, this is
        // false.
        return mProductDetails.Count == ApplicationSpecific.TotalProductIDs;
    }

    public void RequestProductData()
    {
        DebugUtils.LogMessage(MessageFilter.Zenlebex, "AndroidIap.RequestProductData");
        // store the orrelation between product id and arry index because we have get product details via arrays only...
        if (mProducts.Count == 0)
        {
            // The map is built only while empty because adding an id again would throw
            // ArgumentException; a duplicate id in PRODUCT_IDS would throw here too.
            for (int i = 0; i < ApplicationSpecific.TotalProductIDs; ++i)
            {
                mProducts.Add(ApplicationSpecific.PRODUCT_IDS[i], (InAppPurchaseType)i);
            }
        }

        // Clearing first lets the inventory callback, which returns early while details exist,
        // accept the new results.
        mProductDetails.Clear();
        // The answer arrives later through HandleQueryInventorySucceededEvent or
        // HandleQueryInventoryFailedEvent.
        GoogleIAB.queryInventory(ApplicationSpecific.PRODUCT_IDS);
    }

    public ProductDetails GetProductDetails(InAppPurchaseType inAppPurchaseType)
    {
        // Whatever the assertion does, the dictionary indexer throws KeyNotFoundException for a
        // type with no stored details.
        DebugUtils.AssertMessage(mProductDetails.Count == ApplicationSpecific.TotalProductIDs, "AndroidIap.GetProductDetails - product details have not been retrieved");
        return mProductDetails[inAppPurchaseType];
    }

    public void Purchase(InAppPurchaseType inAppPurchaseType)
    {
        // This reverses the map built in RequestProductData: type value n sends PRODUCT_IDS[n].
        // The outcome comes back through the purchase handlers.
        GoogleIAB.purchaseProduct(ApplicationSpecific.PRODUCT_IDS[(int)inAppPurchaseType]);
        DebugUtils.LogMessage(MessageFilter.All, "AndroidIap.Purchase() of " + inAppPurchaseType);
    }

    public string GetAppStoreReceiptLocation()
    {
        // not yet handled, so return empty string
        return string.Empty;
    }

    private void HandleBillingSupportedEvent()
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "AndroidIap.HandleBillingSupportedEvent");
        mCanMakePayments = true;
    }

    private void HandleBillingNotSupportedEvent(string obj)
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "AndroidIap.HandleBillingNotSupportedEvent {0}", obj);
        mCanMakePayments = false;
    }

    private void HandleQueryInventoryFailedEvent(string obj)
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "AndroidIap.HandleQueryInventoryFailedEvent - {0}", obj);
        // The plugin's failure text is only logged; listeners receive EventArgs.Empty.
        OnProductDataRequestFailed(EventArgs.Empty);
    }

    private void HandleQueryInventorySucceededEvent(List<GooglePurchase> arg1, List<GoogleSkuInfo> arg2)
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "AndroidIap.HandleQueryInventorySucceededEvent - purchases {0}, skus {1}", arg1.Count, arg2.Count);

        // only retrieve product details once
        if (mProductDetails.Count > 0)
        {
            // Returning while details exist avoids duplicate Add calls, and RequestProductData
            // clears the details so a fresh query passes this check.
            return;
        }

        foreach (GooglePurchase googlePurchase in arg1)
        {
            DebugUtils.LogMessage(MessageFilter.Purchases, "GooglePurchase {0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}", googlePurchase.orderId, googlePurchase.packageName, googlePurchase.productId, googlePurchase.purchaseState, googlePurchase.purchaseTime, "<hidden>", googlePurchase.signature, googlePurchase.type);
            // Owned products are queued for RestorePurchases instead of being raised now. An id
            // missing from mProducts throws KeyNotFoundException, and entries from two queries
            // without a restore in between accumulate as duplicates.
            mPurchasedIapTypes.Add(mProducts[googlePurchase.productId]);
        }

        foreach (GoogleSkuInfo googleSkuInfo in arg2)
        {
            DebugUtils.LogMessage(MessageFilter.Purchases, "GoogleSkuInfo {0}, {1}, {2}, {3}, {4}, {5}, {6}", googleSkuInfo.description, googleSkuInfo.price, googleSkuInfo.priceAmountMicros, googleSkuInfo.priceCurrencyCode, googleSkuInfo.productId, googleSkuInfo.title, googleSkuInfo.type);
            ProductDetails productDetails = new ProductDetails();
            // Only the formatted price string and the currency code are copied from the SKU; other
            // ProductDetails members keep their defaults.
            productDetails.FormattedPrice = googleSkuInfo.price;
            productDetails.CurrencyCode = googleSkuInfo.priceCurrencyCode;
            InAppPurchaseType iapType = mProducts[googleSkuInfo.productId];
            // Add throws if two SKUs map to the same type.
            mProductDetails.Add(iapType, productDetails);
        }

        // The flag is set on the PurchaseManager singleton before the event is raised, so
        // listeners already see it as true.
        PurchaseManager.Get.GotProductData = true;
        OnProductDataRequestSucceeded(EventArgs.Empty);
    }

    private void HandlePurchaseFailedEvent(string obj, int response)
    {
        // The response code is only logged; listeners receive EventArgs.Empty.
        DebugUtils.LogMessage(MessageFilter.Purchases, "AndroidIap.HandlePurchaseFailedEvent {0}, response:{1}", obj, response);
        OnPurchaseFailed(EventArgs.Empty);
    }

    private void HandlePurchaseSucceededEvent(GooglePurchase obj)
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "AndroidIap.HandlePurchaseSucceededEvent {0}", obj);
        InAppPurchaseType iapType = mProducts[obj.productId];
        // New purchases are raised with Restored false and the type's enum name as receipt text.
        OnPurchaseSucceeded(new PurchaseEventArgs(iapType, false, iapType.ToString()));
    }
}
