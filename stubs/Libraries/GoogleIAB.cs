// Stand-in for the Prime31 Google In-App Billing plugin: answers unpaid, one engine frame later, as the native plugin calls back. See README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GoogleIAB
{
	// Google Play's "user canceled" response code, sent with every purchase that is not bought.
	const int cNotBoughtResponse = 1;

	static string mTestPurchase;

	// SKU details that a query reports for the queried ids; only tests fill this.
	public static readonly Dictionary<string, GoogleSkuInfo> TestSkuInfos = new Dictionary<string, GoogleSkuInfo>();

	// For tests only: the next query or purchase of this product reports it as owned.
	public static void SetTestPurchase(string productId)
	{
		mTestPurchase = productId;
	}

	public static void enableLogging(bool shouldEnable)
	{
	}

	public static void init(string publicKey)
	{
		GoogleIABManager.Raise(() => GoogleIABManager.billingSupportedEvent?.Invoke());
	}

	public static void queryInventory(string[] skus)
	{
		List<GooglePurchase> purchases = new List<GooglePurchase>();
		if (mTestPurchase != null && skus.Contains(mTestPurchase))
		{
			purchases.Add(TakeTestPurchase());
		}
		List<GoogleSkuInfo> skuInfos = skus.Where(TestSkuInfos.ContainsKey).Select(sku => TestSkuInfos[sku]).ToList();
		GoogleIABManager.Raise(() => GoogleIABManager.queryInventorySucceededEvent?.Invoke(purchases, skuInfos));
	}

	public static void purchaseProduct(string sku)
	{
		if (sku == mTestPurchase)
		{
			GooglePurchase purchase = TakeTestPurchase();
			GoogleIABManager.Raise(() => GoogleIABManager.purchaseSucceededEvent?.Invoke(purchase));
			return;
		}
		GoogleIABManager.Raise(() => GoogleIABManager.purchaseFailedEvent?.Invoke("Stand-in store: " + sku + " was not bought", cNotBoughtResponse));
	}

	static GooglePurchase TakeTestPurchase()
	{
		GooglePurchase purchase = new GooglePurchase { productId = mTestPurchase, orderId = "test." + mTestPurchase, type = "inapp", purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
		mTestPurchase = null;
		return purchase;
	}
}

// Also the hidden host (kept across scene loads) whose coroutines raise the events on the next frame.
public class GoogleIABManager : MonoBehaviour
{
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string, int> purchaseFailedEvent;

	static GoogleIABManager mHost;

	internal static void Raise(Action raise)
	{
		if (mHost == null)
		{
			GameObject host = new GameObject("GoogleIABManager");
			DontDestroyOnLoad(host);
			mHost = host.AddComponent<GoogleIABManager>();
		}
		mHost.StartCoroutine(RaiseNextFrame(raise));
	}

	static IEnumerator RaiseNextFrame(Action raise)
	{
		yield return null;
		raise();
	}
}

public class GooglePurchase
{
	public string packageName;
	public string orderId;
	public string productId;
	public string type;
	public long purchaseTime;
	public int purchaseState;
	public string signature;
}

public class GoogleSkuInfo
{
	public string title;
	public string price;
	public string type;
	public string description;
	public string productId;
	public string priceCurrencyCode;
	public long priceAmountMicros;
}
