/*
 * Declares the in-app purchase contract: an enum naming what can be bought, an interface whose
 * implementations report purchase and product-data outcomes through events, and a struct of store
 * display strings looked up per purchase type.
 */
using System;


public enum InAppPurchaseType
{
	UNLOCK_GAME,
	FREE_UNLOCK_GAME,
	NONE
};

public interface IXPlatformIap
{
	#region EVENT REGISTRATION

	event ApplicationIapManager.PurchaseEventHandler PurchaseSucceeded;
	event EventHandler PurchaseFailed;
	event EventHandler PurchaseCancelled;
	event EventHandler ProductDataRequestSucceeded;
	event EventHandler ProductDataRequestFailed;

	#endregion
	
	void Initialise();
	void AttachToEvents();
	void DetachFromEvents();

	bool CanMakePayments();
	void RequestProductData();
	void Purchase( InAppPurchaseType inAppPurchaseType );
	void RestorePurchases();
	bool HaveProductData();
	ProductDetails GetProductDetails( InAppPurchaseType inAppPurchaseType );
	string GetAppStoreReceiptLocation();
}

/// <summary>
/// Every field is a string, Price included, so any numeric use needs parsing first.
/// </summary>
public struct ProductDetails
{
	public string Title;
	public string FormattedPrice;
	public string Price;
	public string CurrencySymbol;
	public string CurrencyCode;
}
