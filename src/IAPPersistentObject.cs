/*
 * Runs in-app billing for the Google and Amazon stores, chosen by the saved "appstore" value.
 * Start keeps the object across scenes and initialises the chosen store. OnEnable and OnDisable
 * attach and detach handlers for both stores' events, whichever store is active. Most handlers
 * only log; successful purchases from either store end in DoPurchaseSuccessfulImplementation,
 * which records the purchase, hides both ad banners and credits cash by product id.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class IAPPersistentObject : MonoBehaviour 
{

	/// <summary>
	/// Product ids per store: the Google list is queried once billing is supported, and the Amazon
	/// list is sent in the delayed item data request.
	/// </summary>
	public string[] googleIABProductIDs;
	public string[] iTunesProductIDs;
	public string[] amazonProductIDs;
	/// <summary>
	/// Key passed to GoogleIAB.init when the store is "google".
	/// </summary>
	public string googleBase64Key = string.Empty;

	/// <summary>
	/// Set by the Google billing supported and not supported events.
	/// </summary>
	bool billingIsSupported;

	void Start()
	{
		// Kept across scene loads, so the subscriptions made in OnEnable stay live when the scene
		// changes.
		DontDestroyOnLoad (this.gameObject);

		if (PlayerPrefs.GetString ("appstore") == "google") 
		{
			GoogleIAB.init (googleBase64Key);
		} 
		else if (PlayerPrefs.GetString ("appstore") == "amazon") 
		{
			// Amazon item data is requested five seconds after start; Invoke finds the method by
			// name, so this string must match the method name.
			Invoke("GetListOfSKUsFromAmazonServer", 5.0f);
		}
	}


	#region MonoBehaviour

	/// <summary>
	/// OnEnable runs before Start, so the handlers are attached before GoogleIAB.init can raise its
	/// billing events.
	/// </summary>
	void OnEnable()
	{
		// Listen to all impoortant events
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;


		AmazonIAPManager.itemDataRequestFailedEvent += itemDataRequestFailedEvent;
		AmazonIAPManager.itemDataRequestFinishedEvent += itemDataRequestFinishedEvent;
		// purchasing
		AmazonIAPManager.purchaseFailedEvent += purchaseFailedEvent_amazon;
		AmazonIAPManager.purchaseSuccessfulEvent += purchaseSuccessfulEvent;
		// restoring purchases
		AmazonIAPManager.purchaseUpdatesRequestFailedEvent += purchaseUpdatesRequestFailedEvent;
		AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent += purchaseUpdatesRequestSuccessfulEvent;
		// misc
		AmazonIAPManager.onSdkAvailableEvent += onSdkAvailableEvent;
		AmazonIAPManager.onGetUserIdResponseEvent += onGetUserIdResponseEvent;
	}

	/// <summary>
	/// Must detach every handler attached in OnEnable; the manager events are static, so a handler
	/// left attached would keep calling into this object after it is disabled or destroyed.
	/// </summary>
	void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;

		AmazonIAPManager.itemDataRequestFailedEvent -= itemDataRequestFailedEvent;
		AmazonIAPManager.itemDataRequestFinishedEvent -= itemDataRequestFinishedEvent;
		// purchasing
		AmazonIAPManager.purchaseFailedEvent -= purchaseFailedEvent_amazon;
		AmazonIAPManager.purchaseSuccessfulEvent -= purchaseSuccessfulEvent;
		// restoring purchases
		AmazonIAPManager.purchaseUpdatesRequestFailedEvent -= purchaseUpdatesRequestFailedEvent;
		AmazonIAPManager.purchaseUpdatesRequestSuccessfulEvent -= purchaseUpdatesRequestSuccessfulEvent;
		// misc
		AmazonIAPManager.onSdkAvailableEvent -= onSdkAvailableEvent;
		AmazonIAPManager.onGetUserIdResponseEvent -= onGetUserIdResponseEvent;
	}

	#endregion

	#region Google IAP

	/// <summary>
	/// Only issues store requests; the outcome arrives later through the store's events, not as a
	/// return value.
	/// </summary>
	void TryToConsumeProduct(string productIDIN)
	{
		Debug.Log ("############" + productIDIN.ToString ());
		if (PlayerPrefs.GetString ("appstore") == "amazon") 
		{
			AmazonIAP.initiatePurchaseRequest(productIDIN);
		} 
		else if (PlayerPrefs.GetString ("appstore") == "google") 
		{  
			GoogleIAB.purchaseProduct( productIDIN );
			GoogleIAB.consumeProduct( productIDIN );
		}
	}

	void TryToRestorePurchases()
	{
		Debug.Log ("TryToRestorePurchases() called");
	}

	/// <summary>
	/// Called once Google billing initialises; it queries inventory for the configured ids, and the
	/// result is only logged by queryInventorySucceededEvent.
	/// </summary>
	void billingSupportedEvent()
	{
		Debug.Log( "######################### billingSupportedEvent" );
		billingIsSupported = true;
		GoogleIAB.queryInventory( googleIABProductIDs );
	}


	void billingNotSupportedEvent( string error )
	{
		Debug.Log( "######################## billingNotSupportedEvent: " + error );
		billingIsSupported = false;
	}


	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log( string.Format( "################# queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );

		Prime31.Utils.logObject( purchases );
		Prime31.Utils.logObject( skus );
	}


	void queryInventoryFailedEvent( string error )
	{
		Debug.Log( "queryInventoryFailedEvent: " + error );
	}


	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
		Debug.Log( "purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature );
	}


	/// <summary>
	/// Credits the player through the shared routine, using the purchased product id.
	/// </summary>
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "########################## purchaseSucceededEvent: " + purchase );
		DoPurchaseSuccessfulImplementation (purchase.productId);
	}


	void purchaseFailedEvent( string error )
	{
		Debug.Log( "purchaseFailedEvent: " + error );
	}


	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "consumePurchaseSucceededEvent: " + purchase );

	   DoPurchaseSuccessfulImplementation (purchase.productId);
	}


	void consumePurchaseFailedEvent( string error )
	{
		Debug.Log( "consumePurchaseFailedEvent: " + error );
	}
  
	#endregion

	#region AmazonIAP
	/// <summary>
	/// Target of the delayed Invoke in Start; results come back in itemDataRequestFinishedEvent or
	/// itemDataRequestFailedEvent.
	/// </summary>
	void GetListOfSKUsFromAmazonServer()
	{
		AmazonIAP.initiateItemDataRequest(amazonProductIDs);
	}
	// Item data
	void itemDataRequestFailedEvent()
	{
		Debug.Log("############# itemDataRequestFailedEvent() called");
		AmazonIAP.Log("itemDataRequestFailedEvent");
	}


	void itemDataRequestFinishedEvent( List<string> unavailableSkus, List<AmazonItem> availableItems )
	{
		Debug.Log ("############# itemDataRequestFinishedEvent() called");
		AmazonIAP.Log("itemDataRequestFinishedEvent. unavailable skus: " + unavailableSkus.Count + ", avaiable items: " + availableItems.Count );
	}


	// purchasing
	void purchaseFailedEvent_amazon( string reason )
	{
		AmazonIAP.Log( "purchaseFailedEvent: " + reason );
		DoThingsWhenIAPUnsuccessfulOrCancelled ();
	}


	/// <summary>
	/// The receipt's sku selects the cash amount in the shared routine.
	/// </summary>
	void purchaseSuccessfulEvent( AmazonReceipt receipt )
	{
		AmazonIAP.Log( "purchaseSuccessfulEvent: " + receipt );
		DoPurchaseSuccessfulImplementation (receipt.sku);
	}


	// restoring purchases
	void purchaseUpdatesRequestFailedEvent()
	{
		AmazonIAP.Log( "purchaseUpdatesRequestFailedEvent" );
	}


	void purchaseUpdatesRequestSuccessfulEvent(  List<string> revokedSkus, List<AmazonReceipt> receipts )
	{
		AmazonIAP.Log( "purchaseUpdatesRequestSuccessfulEvent. revoked skus: " + revokedSkus.Count );
		foreach( var receipt in receipts )
			AmazonIAP.Log( receipt.ToString() );
	}


	// misc
	void onSdkAvailableEvent( bool isTestMode )
	{
		AmazonIAP.Log( "################### onSdkAvailableEvent. isTestMode: " + isTestMode );
	}


	void onGetUserIdResponseEvent( string userId )
	{
		AmazonIAP.Log( "onGetUserIdResponseEvent: " + userId );
	}

  
	#endregion

	/// <summary>
	/// Records the purchase and hides both banners whichever store is active, then credits cash.
	/// With totalCash at 1200, "50000wrongwaydodge" leaves 51200; an unlisted id still sets the
	/// flag and hides the banners but adds nothing.
	/// </summary>
	private void DoPurchaseSuccessfulImplementation(string productIDIN)
	{
		// AmazonAdsPersistentObject reads this flag in Start and skips its banner in later scenes
		// and runs.
		PlayerPrefs.SetInt ("playerMadeAPurchase", 1);

		EasyAmazonAdsManager.HideBanner ();
		AdMobAndroid.destroyBanner ();

		if (productIDIN == "5000wrongwaydodge")
		{
			// GetInt returns 0 for a missing key, so the first credit simply sets the amount.
			PlayerPrefs.SetInt ("totalCash", PlayerPrefs.GetInt ("totalCash") + 5000);
		}
		else if (productIDIN == "50000wrongwaydodge")
		{
			PlayerPrefs.SetInt ("totalCash", PlayerPrefs.GetInt ("totalCash") + 50000);
		}
		else if (productIDIN == "500000wrongwaydodge")
		{
			PlayerPrefs.SetInt ("totalCash", PlayerPrefs.GetInt ("totalCash") + 500000);
		}
		else if (productIDIN == "5000000wrongwaydodge")
		{
			PlayerPrefs.SetInt ("totalCash", PlayerPrefs.GetInt ("totalCash") + 5000000);
		}
	}

	private void DoThingsWhenIAPUnsuccessfulOrCancelled()
	{
		
	}
}
