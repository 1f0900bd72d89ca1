// Stand-in for the Fiksu attribution SDK: records each purchase upload where a test can read it, sends nothing. See README.
using System.Collections.Generic;

public static class Fiksu
{
	public static readonly List<(string itemName, double price, string currencyCode)> Uploads = new List<(string itemName, double price, string currencyCode)>();

	public static void UploadPurchase(string itemName, double price, string currencyCode)
	{
		Uploads.Add((itemName, price, currencyCode));
	}
}
