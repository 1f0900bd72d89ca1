using UnityEngine;

public class RestorePurchasesButton : CalletorBehaviour
{
    void Start()
    {
        // ApplicationIapManager.Get is set in its Awake, which Unity runs before this Start.
        ApplicationIapManager.Get.PurchaseSucceeded += HandlePurchaseSucceeded;
    }

    // At the moment either restoring or purchasing results in the platform unlocking (purchases)
    // so we don't need to do much here...
    void HandlePurchaseSucceeded(object sender, PurchaseEventArgs e)
    {
        // If the purchase was successful, but we were not in the middle of a restore,
        // Do nothing as this will cause the "Thank-You/Purchase Screen" to occur in subsequent levels,
        // thereby confusing the user
        if (ApplicationIapManager.Get.PurchaseInProgress)
        {
            return;
        }

        // Only UNLOCK_GAME is recognised. Any other type, including FREE_UNLOCK_GAME, is logged as
        // unknown.
        switch (e.IapType)
        {
            case InAppPurchaseType.UNLOCK_GAME:
                break;

            default:
                Debug.Log("Unknown item to restore: " + e.IapType);
                break;
        }
    }

    void OnClick()
    {
        // Clicks are ignored while the in-progress flag is set.
        if (!ApplicationIapManager.Get.PurchaseInProgress)
        {
            ApplicationIapManager.Get.RestorePurchases();
        }
    }
}
