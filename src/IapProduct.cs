using UnityEngine;

/// <summary>
/// In App Purchase class representing a purchasable product.
/// </summary>
public class IapProduct
{
    /// <summary>
    /// Seconds, passed to Unity's Invoke.
    /// </summary>
    private static float TIMEOUT_TIME = 10.0f;

    public InAppPurchaseType mType;
    private string mProductID;
    /// <summary>
    /// NotPurchased moves to Transacting in StartTransaction. Transacting moves to Purchased on
    /// success, or back to NotPurchased on timeout. Cancel and failure only detach, so the state
    /// stays Transacting until the timeout.
    /// </summary>
    private State mState;

    /// <summary>
    /// Different states for products...
    /// </summary>
    private enum State { Uninitialised, NotPurchased, Purchased, Transacting }

    /// <summary>
    /// Initializes a new instance of the <see cref="IapProduct"/> class.
    /// </summary>
    /// <param name="newType">New type.</param>
    public IapProduct(InAppPurchaseType newType)
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "IapProduct Creator: " + newType);
        mType = newType;
        LoadState();
    }

    public InAppPurchaseType ProductType { get { return mType; } }

    /// <summary>
    /// Purchase the specified restore.
    /// </summary>
    /// <param name="restore">If set to <c>true</c> restore.</param>
    public bool Purchase(bool restore)
    {
        // Returns true only when a transaction was started from NotPurchased.
        switch (mState)
        {
            case State.NotPurchased:

                DebugUtils.LogMessage(MessageFilter.Purchases, "IapProduct:Purchase - NotPurchased, so trying to purchase...");

                if (restore)
                {
                    TryToRestore();
                }
                else
                {
                    TryToPurchase();
                }

                return true;

            case State.Purchased:
                DebugUtils.LogMessage(MessageFilter.Purchases, "IapProduct:Purchase - EEK! Already Purchased! Not trying again.");
                return false;

            case State.Transacting:
                DebugUtils.LogMessage(MessageFilter.Purchases, "IapProduct:Purchase - EEK! Already purchasing! Not trying again.");
                return false;

            // The constructor always leaves another state, so this covers only the enum's default
            // value.
            case State.Uninitialised:
                DebugUtils.LogError("IapProduct:Purchase - EEK! Not ready! This is bad!");
                return false;

            default:
                DebugUtils.AssertMessage(false, "IapProduct:Purchase - EEK! Unhandled state: " + mState + " - not doing anything.");
                return false;
        }
    }

    /// <summary>
    /// Is this product paurchased already.
    /// </summary>
    public bool IsPurchased()
    {
        if (mState == State.Purchased)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Attaches to events.
    /// </summary>
    private void AttachToEvents()
    {
        // The product subscribes to shared events. HandlePurchaseSucceeded does not compare the
        // event's IapType with mType, so any success arriving while attached marks this product
        // purchased.
        ApplicationIapManager.Get.PurchaseSucceeded += HandlePurchaseSucceeded;
        ApplicationIapManager.Get.PurchaseCancelled += HandlePurchaseCancelled;
        ApplicationIapManager.Get.PurchaseFailed += HandlePurchaseFailed;
    }

    /// <summary>
    /// Detachs from events.
    /// </summary>
    private void DetachFromEvents()
    {
        ApplicationIapManager.Get.PurchaseSucceeded -= HandlePurchaseSucceeded;
        ApplicationIapManager.Get.PurchaseCancelled -= HandlePurchaseCancelled;
        ApplicationIapManager.Get.PurchaseFailed -= HandlePurchaseFailed;
    }

    /// <summary>
    /// Handles the purchase succeeded.
    /// </summary>
    /// <param name="sender"> sender.</param>
    /// <param name="args">Arguments.</param>
    private void HandlePurchaseSucceeded(object sender, PurchaseEventArgs purchaseEventArgs)
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "IapProduct:HandlePurchaseSucceeded");
        // Detached first so further events, such as several restored types being replayed, do not
        // run DoPurchased again.
        DetachFromEvents();
        DoPurchased();
        SaveState();
    }

    /// <summary>
    /// Handles the purchase cancelled.
    /// </summary>
    /// <param name="sender"> sender.</param>
    /// <param name="args">Arguments.</param>
    private void HandlePurchaseCancelled(object sender, System.EventArgs e)
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "IapProduct:HandlePurchaseCancelled");
        DetachFromEvents();
    }

    /// <summary>
    /// Handles the purchase failed.
    /// </summary>
    /// <param name="sender"> sender.</param>
    /// <param name="args">Arguments.</param>
    private void HandlePurchaseFailed(object sender, System.EventArgs e)
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "IapProduct:HandlePurchaseFailed");
        DetachFromEvents();
    }


    /// <summary>
    /// Does the purchased work.
    /// </summary>
    private void DoPurchased()
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "IapProduct:DoPurchased");
        SetState(State.Purchased);

        // 'Unlock' the extra content...
        if (AdultSettings.Get != null)
        {
            AdultSettings.Get.UnlockAll();
        }
    }

    /// <summary>
    /// Sets the state of the product.
    /// </summary>
    /// <param name="newState">New state.</param>
    private void SetState(State newState)
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "IapProduct:SetState: " + newState);
        mState = newState;
    }

    /// <summary>
    /// Loads the state.
    /// </summary>
    private void LoadState()
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "IapProduct:LoadState");

        // The starting state comes from NavigationManager.MainlandIsLocked, not from the saved
        // Purchases file.
        if (!NavigationManager.Get.MainlandIsLocked)
        {
            DebugUtils.LogMessage(MessageFilter.Purchases, "We've been purchased!");
            DoPurchased();
        }
        else
        {
            DebugUtils.LogMessage(MessageFilter.Purchases, "Nope, not purchased.");
            SetState(State.NotPurchased);
        }
    }

    /// <summary>
    /// Saves the state.
    /// </summary>
    private void SaveState()
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "IapProduct:SaveState");
    }

    /// <summary>
    /// Starts the transaction.
    /// </summary>
    private void StartTransaction()
    {
        SetState(State.Transacting);
        // Both products schedule TimeOutFullUnlock, which acts only on the full unlock product.
        // The scheduled call is not cancelled on success.
        ApplicationIapManager.Get.Invoke("TimeOutFullUnlock", TIMEOUT_TIME);
    }

    /// <summary>
    /// Times out.
    /// </summary>
    public void TimeOut()        // if the transaction doesn't complete in time, release the lock...
    {
        DebugUtils.LogMessage("IapProduct:TimeOut");

        // A late timeout after success or release does nothing.
        if (mState != State.Transacting)
        {
            DebugUtils.LogMessage("Lock already released - timeout returning.");
            return;
        }

        DebugUtils.LogMessage("Releasing lock after timeout - going to NotPurchased");
        SetState(State.NotPurchased);
    }

    /// <summary>
    /// Tries to purchase.
    /// </summary>
    void TryToPurchase()
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "IapProduct:TryToPurchase");
        // The state and subscriptions are set before the call, because EmptyIap raises success
        // synchronously inside Purchase.
        StartTransaction();
        AttachToEvents();
        ApplicationIapManager.Get.Purchase(mType);
    }

    /// <summary>
    /// Tries to restore.
    /// </summary>
    void TryToRestore()
    {
        DebugUtils.LogMessage(MessageFilter.Purchases, "IapProduct:TryToRestore");
        StartTransaction();
        AttachToEvents();
        ApplicationIapManager.Get.RestorePurchases();
    }
}
