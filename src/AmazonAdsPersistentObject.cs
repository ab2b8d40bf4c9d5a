/*
 * Shows a persistent fixed-size 320x50 banner through EasyAmazonAdsManager only when the saved
 * "appstore" value is "amazon" and no purchase has been recorded. Otherwise Start returns before
 * DontDestroyOnLoad, so the object is not kept across scenes.
 */
using UnityEngine;

public class AmazonAdsPersistentObject : MonoBehaviour 
{
	/// <summary>
	/// Placement passed to Init; it defaults to bottom centre and is set per object in the
	/// inspector.
	/// </summary>
	public AmazonBannerPlacement amazonBannerPlacement = AmazonBannerPlacement.BOTTOM_CENTER;

	void Start()
	{

		if (PlayerPrefs.GetString("appstore") == "noAds")
			return;
		if (PlayerPrefs.GetString("appstore") != "amazon")
			return;
		if (PlayerPrefs.GetInt("playerMadeAPurchase") == 1)
			return;

		DontDestroyOnLoad (this.gameObject);
		Debug.Log ("################# Amazon ads ID: " + PlayerPrefs.GetString("amazon_amazonAdsID"));
		EasyAmazonAdsManager.Init (PlayerPrefs.GetString("amazon_amazonAdsID"), AmazonBannerSize.BANNER_SIZE_320x50, amazonBannerPlacement, false, false);
		EasyAmazonAdsManager.isFixedSize = true;
		EasyAmazonAdsManager.ShowBanner ();
	}
}
