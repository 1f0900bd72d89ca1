using System;

/// <summary>
/// IXPlatformIap interface filler class for platforms with no iap support - e.g. the editor.
/// This class does nothing.
/// </summary>
public class EmptyIap : IXPlatformIap
{
    /// <summary>
    /// PurchaseSucceeded event - never used in this class, but required by the interface.
    /// </summary>
    public event ApplicationIapManager.PurchaseEventHandler PurchaseSucceeded;

    /// <summary>
    /// PurchaseFailed event - never used in this class, but required by the interface.
    /// </summary>
    public event EventHandler PurchaseFailed;

    /// <summary>
    /// PurchaseCancelled event - never used in this class, but required by the interface.
    /// </summary>
    public event EventHandler PurchaseCancelled;

    /// <summary>
    /// ProductDataRequestSucceeded event - never used in this class, but required by the interface.
    /// </summary>
    public event EventHandler ProductDataRequestSucceeded;

    /// <summary>
    /// ProductDataRequestFailed event - sent when a product data has failed...
    /// </summary>
    public event EventHandler ProductDataRequestFailed;

    /// <summary>
    /// Initialise this instance - does nothing in this class, but required by the interface.
    /// </summary>
    public void Initialise()
    {
    }

    /// <summary>
    /// Restore in app purchases - does nothing in this class, but required by the interface.
    /// </summary>
    public void RestorePurchases()
    {
    }

    /// <summary>
    /// Besides PurchaseSucceeded, this is the only event this class raises.
    /// </summary>
    private void OnProductDataRequestFailed(EventArgs e)
    {
        if (ProductDataRequestFailed != null)
        {
            ProductDataRequestFailed(this, e);
        }
    }

    /// <summary>
    /// Attachs to events - does nothing in this class, but required by the interface.
    /// </summary>
    public void AttachToEvents()
    {
    }

    /// <summary>
    /// Detachs from events - does nothing in this class, but required by the interface.
    /// </summary>
    public void DetachFromEvents()
    {
    }

    /// <summary>
    /// Are in app payments possible - does nothing in this class, but required by the interface.
    /// </summary>
    public bool CanMakePayments()
    {
        // Always false, so callers never see payments as possible off device.
        return false;
    }

    /// <summary>
    /// Request details about in app purchase 'products'.
    /// </summary>
    public void RequestProductData()
    {
        // Fails synchronously inside the call. Listeners must subscribe before RequestProductData
        // or they miss it.
        OnProductDataRequestFailed(EventArgs.Empty);
    }

    public ProductDetails GetProductDetails(InAppPurchaseType iapType)
    {
        // A new object with the same fixed values is returned for every type, while
        // HaveProductData still reports false.
        return new ProductDetails { CurrencySymbol = "GBP", FormattedPrice = "0.69" };
    }

    public bool HaveProductData()
    {
        // Always false, whatever GetProductDetails returns.
        return false;
    }

    /// <summary>
    /// Make a purchase of a particular in app purchase product.
    /// </summary>
    /// <param name="iapType">Iap type.</param>
    public void Purchase(InAppPurchaseType iapType)
    {
        // Succeeds synchronously, before Purchase returns, with Restored false and a null receipt.
        if (PurchaseSucceeded != null)
        {
            PurchaseSucceeded(this, new PurchaseEventArgs(iapType, false, null));
        }
    }

    /// <summary>
    /// Gets the location of the App Store Receipt file.
    /// </summary>
    /// <returns>The app store receipt location.</returns>
    public string GetAppStoreReceiptLocation()
    {
        // this is an empty IAP class
        return string.Empty;
    }
}
