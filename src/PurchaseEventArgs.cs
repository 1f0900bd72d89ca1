/*
 * Immutable event data for a purchase success: which product was bought, whether it came from a
 * restore, and the receipt text.
 */
using System;

public class PurchaseEventArgs : EventArgs
{
    public PurchaseEventArgs(InAppPurchaseType iapType, bool wasRestored, string theReceipt)
    {
        IapType = iapType;
        Restored = wasRestored;
        Receipt = theReceipt;
    }

    public InAppPurchaseType IapType { get; private set; }
    public bool Restored { get; private set; }
    public string Receipt { get; private set; }
}
