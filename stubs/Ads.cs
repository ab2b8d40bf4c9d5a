// Stand-ins for the ad plug-ins (Chartboost, AppLovin, Amazon ads, AdMob): each prints what it would show or hide.
using UnityEngine;

public static class Chartboost
{
	public static void showInterstitial(string location) => Debug.Log("Chartboost: interstitial at " + location);
}

public static class AppLovin
{
	public static void ShowInterstitial() => Debug.Log("AppLovin: interstitial");
}

public static class AdMobAndroid
{
	public static void destroyBanner() => Debug.Log("AdMob: banner destroyed");
}

public enum AmazonBannerSize { BANNER_SIZE_320x50 }

public enum AmazonBannerPlacement { BOTTOM_CENTER }

public static class EasyAmazonAdsManager
{
	public static bool isFixedSize;

	public static void Init(string appKey, AmazonBannerSize size, AmazonBannerPlacement placement, bool testMode, bool logging) =>
		Debug.Log("Amazon ads: ready for " + appKey);

	public static void ShowBanner() => Debug.Log("Amazon ads: banner shown");
	public static void HideBanner() => Debug.Log("Amazon ads: banner hidden");
}
