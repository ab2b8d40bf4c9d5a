// Stand-in for the Google Play and Amazon billing plug-ins: answers come on a later frame, and a purchase fails unless a test marks the store paid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class BillingStandIn
{
	// Set by a test's own call only; the game and the example never set it.
	public static bool paid;
}

public class GooglePurchase
{
	public string productId;

	public override string ToString() => "purchase " + productId;
}

public class GoogleSkuInfo
{
	public string productId;

	public override string ToString() => "sku " + productId;
}

public static class GoogleIABManager
{
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
	public static Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static Action<string> consumePurchaseFailedEvent;
}

public static class GoogleIAB
{
	internal static HashSet<string> owned = new HashSet<string>();

	public static void init(string publicKey) => Engine.Later(() => GoogleIABManager.billingSupportedEvent?.Invoke());

	// One sku per id and no purchase.
	public static void queryInventory(string[] skus) => Engine.Later(() =>
		GoogleIABManager.queryInventorySucceededEvent?.Invoke(new List<GooglePurchase>(), skus.Select(s => new GoogleSkuInfo { productId = s }).ToList()));

	public static void purchaseProduct(string sku) => Engine.Later(() =>
	{
		if (!BillingStandIn.paid || owned.Contains(sku))
		{
			GoogleIABManager.purchaseFailedEvent?.Invoke(BillingStandIn.paid ? "item already owned" : "payment declined");
			return;
		}
		owned.Add(sku);
		GoogleIABManager.purchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku });
	});

	// Only what is owned when it is called can be consumed.
	public static void consumeProduct(string sku)
	{
		bool wasOwned = owned.Remove(sku);
		Engine.Later(() =>
		{
			if (wasOwned)
				GoogleIABManager.consumePurchaseSucceededEvent?.Invoke(new GooglePurchase { productId = sku });
			else
				GoogleIABManager.consumePurchaseFailedEvent?.Invoke("item not owned");
		});
	}
}

public class AmazonItem
{
	public string sku;
}

public class AmazonReceipt
{
	public string sku;

	public override string ToString() => "receipt " + sku;
}

public static class AmazonIAPManager
{
	public static Action itemDataRequestFailedEvent;
	public static Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static Action purchaseUpdatesRequestFailedEvent;
	public static Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
	public static Action<bool> onSdkAvailableEvent;
	public static Action<string> onGetUserIdResponseEvent;
}

public static class AmazonIAP
{
	// Every sku is available.
	public static void initiateItemDataRequest(string[] skus) => Engine.Later(() =>
		AmazonIAPManager.itemDataRequestFinishedEvent?.Invoke(new List<string>(), skus.Select(s => new AmazonItem { sku = s }).ToList()));

	public static void initiatePurchaseRequest(string sku) => Engine.Later(() =>
	{
		if (BillingStandIn.paid)
			AmazonIAPManager.purchaseSuccessfulEvent?.Invoke(new AmazonReceipt { sku = sku });
		else
			AmazonIAPManager.purchaseFailedEvent?.Invoke("payment declined");
	});

	public static void Log(string message) => Debug.Log(message);
}

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			foreach (var item in obj as IEnumerable ?? new[] { obj })
				Debug.Log(item);
		}
	}
}
