using UnityEngine;
using Xunit;

/// <summary>
/// The saved Purchases always hold the mainland as unlocked (Purchases.cs:10), so the full game starts unlocked and
/// the products never go to the store from the parents' corner. The store path is reached through the manager's own
/// Purchase and RestorePurchases, as IapProduct and the restore button call them.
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

	// NGUI delivers a click as the OnClick message.
	static void ClickRestoreButton()
	{
		GameObject button = new GameObject("RestorePurchasesButton");
		button.AddComponent<RestorePurchasesButton>();
		Engine.RunFrame();
		button.SendMessage("OnClick");
	}

	[Fact]
	public void UpgradeFindsTheFullGameUnlockedAndAsksTheStoreNothing()
	{
		Boot();
		CountPurchaseEvents();
		TitleScreenMenuHandler.Get().OnPressAdultSettingsButton();
		Assert.True(AdultSettings.Get.PanelPurchased.activeSelf);
		Assert.False(AdultSettings.Get.PanelNotPurchased.activeSelf);

		MenuManager.Get.ButtonUpgrade();
		AdultSettings.Get.RestorePurchases();
		RunFrames(5);
		Assert.Equal((0, 0, 0), (mSucceeded, mRestored, mFailed));
		Assert.False(ApplicationIapManager.Get.PurchaseInProgress);
		Assert.True(AdultSettings.Get.PanelPurchased.activeSelf);
	}

	[Fact]
	public void StoreAnswersUnpaidAndRestoreFindsNothing()
	{
		BootScene.Create();
		RunFrames(3);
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
		BootScene.Create();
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
