using Xunit;

/// <summary>
/// The saved Purchases always hold the mainland as unlocked (Purchases.cs:10), so the full game starts unlocked and
/// the products never go to the store from the parents' corner. The store path is reached through the manager's own
/// Purchase, as IapProduct calls it, and RestorePurchases, as the corner's restore button for a game not bought calls it.
/// </summary>
public class PurchaseTests : EngineTest
{

	int mSucceeded;
	int mRestored;
	int mFailed;

	public PurchaseTests()
	{
		FlurryAndroid.Events.Clear();
		SwrveSDK.Events.Clear();
		Fiksu.Uploads.Clear();
	}

	public override void Dispose()
	{
		GoogleIAB.TestSkuInfos.Clear();
		GoogleIAB.SetTestPurchase(null);
		base.Dispose();
	}

	void CountPurchaseEvents()
	{
		ApplicationIapManager.Get.PurchaseSucceeded += (sender, args) =>
		{
			mSucceeded += args.Restored ? 0 : 1;
			mRestored += args.Restored ? 1 : 0;
		};
		ApplicationIapManager.Get.PurchaseFailed += (sender, args) => mFailed++;
	}

	// The parents' corner, showing the panel of a game not bought, as a locked mainland would (the saved purchases
	// never lock it, so the test shows the panel), and its restore button pressed.
	static void ClickRestoreButton()
	{
		Click(Menus + "TitleScreen/ParentsCorner");
		AdultSettings.Get.PanelNotPurchased.SetActive(true);
		Click(Corner + "NotPurchased/Restore");
	}

	[Fact]
	public void UpgradeFindsTheFullGameUnlockedAndAsksTheStoreNothing()
	{
		Boot();
		CountPurchaseEvents();
		Click(Menus + "TitleScreen/ParentsCorner");
		Assert.True(AdultSettings.Get.PanelPurchased.activeSelf);
		Assert.False(AdultSettings.Get.PanelNotPurchased.activeSelf);

		Click(Corner + "Purchased/Restore");
		// The buy button, were the panel of a game not bought shown.
		AdultSettings.Get.PanelNotPurchased.SetActive(true);
		Click(Corner + "NotPurchased/Buy");
		RunFrames(5);
		Assert.Equal((0, 0, 0), (mSucceeded, mRestored, mFailed));
		Assert.False(ApplicationIapManager.Get.PurchaseInProgress);
		Assert.True(AdultSettings.Get.PanelPurchased.activeSelf);
	}

	[Fact]
	public void StoreAnswersUnpaidAndRestoreFindsNothing()
	{
		Boot();
		CountPurchaseEvents();

		ClickRestoreButton();
		RunFrames(3);
		Assert.Equal((0, 0, 0), (mSucceeded, mRestored, mFailed));

		ApplicationIapManager.Get.Purchase(InAppPurchaseType.UNLOCK_GAME);
		RunFrames(3);
		Assert.Equal((0, 0, 1), (mSucceeded, mRestored, mFailed));
		Assert.Empty(Fiksu.Uploads);
		Assert.DoesNotContain(FlurryAndroid.Events, e => e.name.StartsWith("IAP_"));
	}

	[Fact]
	public void PurchaseTheStoreReportsIsRestoredAndAttributed()
	{
		foreach (string id in ApplicationSpecific.PRODUCT_IDS)
		{
			GoogleIAB.TestSkuInfos[id] = new GoogleSkuInfo { productId = id, title = "Full game", price = "£0.99", priceCurrencyCode = "GBP" };
		}
		string fullGame = ApplicationSpecific.PRODUCT_IDS[(int)InAppPurchaseType.UNLOCK_GAME];
		GoogleIAB.SetTestPurchase(fullGame);
		Boot();
		// The inventory is asked at start and again when the internet monitor first finds the network up.
		WaitForInternet();
		RunFrames(3);
		Assert.True(ApplicationIapManager.Get.HaveProductData());
		CountPurchaseEvents();

		ClickRestoreButton();
		Assert.Equal((0, 1, 0), (mSucceeded, mRestored, mFailed));
		var restored = Assert.Single(FlurryAndroid.Events, e => e.name == eAnalyticEventType.IAP_Restored.ToString());
		Assert.Equal("UNLOCK_GAME", restored.parameters["IAP_Type"]);
		Assert.Equal(restored.parameters, Assert.Single(SwrveSDK.Events, e => e.name == restored.name).payload);

		GoogleIAB.SetTestPurchase(fullGame);
		ApplicationIapManager.Get.Purchase(InAppPurchaseType.UNLOCK_GAME);
		RunFrames(3);
		Assert.Equal((1, 1, 0), (mSucceeded, mRestored, mFailed));
		var upload = Assert.Single(Fiksu.Uploads);
		Assert.Equal(("UNLOCK_GAME", "GBP"), (upload.itemName, upload.currencyCode));
	}
}
