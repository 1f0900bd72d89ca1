using UnityEngine;

/// <summary>
/// Singleton In App Purchase domain manager class.
/// </summary>
public class IapManager
{
    /// <summary>
    /// Static, so every IapManager shares one interface. Each InitialiseInterface call replaces it.
    /// </summary>
    private static IXPlatformIap sInterface;

    /// <summary>
    /// Is the store down - debug variable to test scenario of store being down. (debug use only).
    /// </summary>
    public bool debugIsStoreDown = false;

    /// <summary>
    /// Initialises the platform specific interface.
    /// </summary>
    public void InitialiseInterface()
    {
        // If in editor or other then create a dummy iap class.
        DebugUtils.LogMessage(MessageFilter.Purchases, "IapManager: InitialiseInterface");

        // Off device the empty interface is used. On device AndroidIap is always chosen, whatever
        // the platform.
        if (!CalletorUtils.RunningOnDevice)
        {
            DebugUtils.LogMessage(MessageFilter.Purchases, "Not running on device, so creating empty interface.");
            sInterface = new EmptyIap();
        }
        else
        {
            DebugUtils.LogMessage(MessageFilter.Purchases, "Creating Android IAP interface.");
            DebugUtils.LogError("EEK! I don't think this has been implemented yet!");
            sInterface = new AndroidIap();
        }

        DebugUtils.LogMessage(MessageFilter.Purchases, "Initialising interface.");
        // Initialise runs only after the field is assigned, so the interface is reachable from
        // then on.
        sInterface.Initialise();
        DebugUtils.LogMessage(MessageFilter.Purchases, "Done.");
    }

    /// <summary>
    /// Gets the platform specific interface object.
    /// </summary>
    /// <returns>The interface.</returns>
    public IXPlatformIap GetInterface()
    {
        // Only logs. The null is still returned and callers dereference it.
        if (sInterface == null)
        {
            DebugUtils.LogError("IapManager.IXPlatformIap: sInterface is null!!");
        }

        return sInterface;
    }

    /// <summary>
    /// Restore in app purchases.
    /// </summary>
    public void RestorePurchases()
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "IapManager.RestorePurchases:");
        // This and the following forwarders throw NullReferenceException if InitialiseInterface
        // has not run.
        sInterface.RestorePurchases();
    }

    /// <summary>
    /// Are in app payments possible.
    /// </summary>
    public bool CanMakePayments()
    {
        bool canMakePayments = sInterface.CanMakePayments();
        DebugUtils.LogMessage(MessageFilter.Purchases, "IapManager.CanMakePayments: " + canMakePayments);
        return canMakePayments;
    }

    /// <summary>
    /// Request details about in app purchase 'products'.
    /// </summary>
    public void RequestProductData()
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "IapManager.RequestProductData");

        // With the debug flag set, no request is made, so neither the success nor the failure
        // event will fire.
        if (debugIsStoreDown)
        {
            DebugUtils.LogMessage(MessageFilter.Purchases, "debugIsStoreDown");
        }
        else
        {
            DebugUtils.LogMessage(MessageFilter.Purchases, "Requesting product data via interface.");
            sInterface.RequestProductData();
        }
    }

    /// <summary>
    /// Gets a class containing details for a 'product'.
    /// </summary>
    /// <returns>The product details.</returns>
    /// <param name="iapType">Iap type.</param>
    public ProductDetails GetProductDetails(InAppPurchaseType iapType)
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "IapManager.GetProductDetails");
        return sInterface.GetProductDetails(iapType);
    }

    /// <summary>
    /// Do we have the product details for the 'products' for sale...
    /// </summary>
    public bool HaveProductData()
    {
        bool haveProductData = sInterface.HaveProductData();
        DebugUtils.LogMessage(MessageFilter.Purchases, "IapManager.HaveProductData: " + haveProductData);
        return haveProductData;
    }

    /// <summary>
    /// Start the purhase process for the product.
    /// </summary>
    /// <param name="iapType">Iap type.</param>
    public void Purchase(InAppPurchaseType iapType)
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "IapManager.Purchase");
        sInterface.Purchase(iapType);
    }

    /// <summary>
    /// Gets the app store receipt location - this is work in progress as it's not 100% the right place
    /// to get it from!!!
    /// </summary>
    /// <returns>The app store receipt location.</returns>
    public string GetAppStoreReceiptLocation()
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "IapManager.GetAppStoreReceiptLocation");
        return sInterface.GetAppStoreReceiptLocation();
    }
}
