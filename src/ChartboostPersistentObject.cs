using UnityEngine;

/// <summary>
/// Receives the ad calls that AdsCaller and GenericButtons broadcast, and shows a Chartboost
/// interstitial.
/// </summary>
public class ChartboostPersistentObject : MonoBehaviour 
{
	void Start()
	{
		DontDestroyOnLoad (this.gameObject);
	}

	void ShowChartboostAd()
	{
		Chartboost.showInterstitial ("Default");
	}

	void ShowChartboostAd_invoked()
	{
		Chartboost.showInterstitial ("Default");
	}
}
