/*
 * Handlers for menu buttons: scene loading, quitting, and opening store-specific links chosen by
 * the saved "appstore" value of "google", "amazon" or "ios". Promo links come from inspector
 * fields, more-games and rating links from PlayerPrefs keys, and named game promotions from fixed
 * links. Any other store value is only logged.
 */
using UnityEngine;

public class GenericButtons : MonoBehaviour 
{
	/// <summary>
	/// These promo link fields are opened by openPromo for the matching store.
	/// </summary>
	public string googlePromo;
	public string iosPromo;
	public string amazonPromo;
	
	public void LoadScene(string sceneName)
	{
		// Application.LoadLevel loads a scene by name, and the scene must be in the build
		// settings.
		Application.LoadLevel (sceneName);
	}
	
	public void ExitGame()
	{
		Debug.Log ("Exiting the game");
		Application.Quit();
	}

	public void OpenURL(string url)
	{
		Application.OpenURL(url);
	}
	
	public void openPromo()
	{
		if (PlayerPrefs.GetString ("appstore") == "google")
		{
			Application.OpenURL(googlePromo);
		}
		else if (PlayerPrefs.GetString ("appstore") == "amazon")
		{
			Application.OpenURL(amazonPromo);
		}
		else if (PlayerPrefs.GetString ("appstore") == "ios")
		{
			Application.OpenURL(iosPromo);
		}
		else
		{
			Debug.Log (PlayerPrefs.GetString ("appstore"));
		}
	}
	
	public void MoreGame()
	{
		if (PlayerPrefs.GetString ("appstore") == "google")
		{
			Application.OpenURL(PlayerPrefs.GetString ("moreGamesPage_googlePlay"));
		}
		else if (PlayerPrefs.GetString ("appstore") == "amazon")
		{
			Application.OpenURL(PlayerPrefs.GetString ("moreGamesPage_amazon"));
		}
		else if (PlayerPrefs.GetString ("appstore") == "ios")
		{
			Application.OpenURL(PlayerPrefs.GetString ("moreGamesPage_ios"));
		}
		else
		{
			Debug.Log (PlayerPrefs.GetString ("appstore"));
		}

	}
	
	public void RateGame()
	{
		// Uses the same store switch as MoreGame but with the rating keys; it is also the fallback
		// for OpenGamePromotion.
		if (PlayerPrefs.GetString ("appstore") == "google")
		{
			Application.OpenURL(PlayerPrefs.GetString ("rateGameLink_googlePlay"));
		}
		else if (PlayerPrefs.GetString ("appstore") == "amazon")
		{
			Application.OpenURL(PlayerPrefs.GetString ("rateGameLink_amazon"));
		}
		else if (PlayerPrefs.GetString ("appstore") == "ios")
		{
			Application.OpenURL(PlayerPrefs.GetString ("rateGameLink_ios"));
		}
		else
		{
			Debug.Log (PlayerPrefs.GetString ("appstore"));
		}
	}
	
	public void ShowChartBoostOnExit()
	{
		Debug.Log("exit game tapped");
		// BroadcastMessage calls the method on that object and its children. If no object has that
		// name, Find returns null and this line throws before the exit is scheduled.
		GameObject.Find ("ChartboostPersistentObject").BroadcastMessage("ShowChartboostAd_invoked");
		// Invoke finds ExitGame by name and runs it two seconds later, after the ad request has
		// been sent.
		Invoke("ExitGame", 2);
	}
	
	public void RemoveAds()
	{
		Debug.Log("remove ads");
	}
	

	/// <summary>
	/// Matches by substring in a fixed order, so a name containing both "talrono" and "sniper"
	/// opens the first link. A matched name with an unknown store opens nothing, and an unmatched
	/// name falls back to RateGame.
	/// </summary>
	public void OpenGamePromotion(string name)
	{
		if (name.Contains ("talrono"))
		{
			if (PlayerPrefs.GetString ("appstore") == "google")
			{
				Application.OpenURL("http://ad.apps.fm/cdIWQV5wyrihEMVaWnsmZ65px440Px0vtrw1ww5B54yW47tKnQhhY2hQMo1k2-QAxzhPFnPFJ0krMt5rM1AYVa6lQ_N0VX1xUnJMZG9N8LfQQFtvGmGm78YegHkNWCxf");
			}
			else if (PlayerPrefs.GetString ("appstore") == "amazon")
			{
				Application.OpenURL("http://ad.apps.fm/zLgrGTBDnaR8kWCHy8w_YqygPLiC0XW2O9vAi1dBvyMtf5pArxu7mZJaEkzvTwvcw3V7eymHElugN1LkzdCMd4aS9ca1pwB6HSm-27Dskrfi5mXTznMPCpmalqcn-M43");
			}
			else if (PlayerPrefs.GetString ("appstore") == "ios")
			{
				Application.OpenURL("http://ad.apps.fm/xg8RUIZFEyrr_SWOe_TpI_E7og6fuV2oOMeOQdRqrE33YTCVRcBA4PrkZsY7nKaSEl0xtI2JrJNreBdKnNIAsU6nKAcxfxEYyazdvFAip13QQFtvGmGm78YegHkNWCxf");
			}
		}
		else if (name.Contains("sniper"))
		{
			if (PlayerPrefs.GetString ("appstore") == "google")
			{
				Application.OpenURL("http://ad.apps.fm/fBRl8sQZo-mpda7_d4Iu865px440Px0vtrw1ww5B54y3KPqL8zEFrEBl8nzSV3UbIr925EbABC41VABwS9xvLOaJhSnMJ4HClnzKNAesRkM");
			}
			else if (PlayerPrefs.GetString ("appstore") == "amazon")
			{
				Application.OpenURL("http://ad.apps.fm/yAt-k0bC29svAPT-0BLxYqygPLiC0XW2O9vAi1dBvyPeSMZ86G87lAe4SwY7TKyBV86VhE03tpvKqGzHL2zYZQGqvg43jrurH5x-jAZW7-4");
			}
			else if (PlayerPrefs.GetString ("appstore") == "ios"){
				Application.OpenURL("http://ad.apps.fm/z1bsHkKADs-e4rIUroOxxfE7og6fuV2oOMeOQdRqrE2RsG3t-1ujcOatsw7dV7-4El0xtI2JrJNreBdKnNIAsU6nKAcxfxEYyazdvFAip13QQFtvGmGm78YegHkNWCxf");
			}
		}
		else if (name.Contains("escape"))
		{
			if (PlayerPrefs.GetString ("appstore") == "google")
			{
				Application.OpenURL("http://ad.apps.fm/ptcWOqqrnQQX5FkRIQOmba5px440Px0vtrw1ww5B54z3I2hDfuBOZ5-cJbmbwwo3V86VhE03tpvKqGzHL2zYZQGqvg43jrurH5x-jAZW7-4");
			}
			else if (PlayerPrefs.GetString ("appstore") == "amazon")
			{
				Application.OpenURL("http://ad.apps.fm/mEApKmsb78_-aWpQ-1m3NqygPLiC0XW2O9vAi1dBvyOy6goP1Sp_LTlz-qD8MKPGwfShveR1MMJMkQRWPPF7FAR3Hyt__qHdo5EbTY47QHM");
			}
			else if (PlayerPrefs.GetString ("appstore") == "ios"){
				Application.OpenURL("http://ad.apps.fm/2rFBa2FgslNq3QXpDKzHG_E7og6fuV2oOMeOQdRqrE0tShG10Ja8EgJE6C5VH7vdEl0xtI2JrJNreBdKnNIAsU6nKAcxfxEYyazdvFAip13QQFtvGmGm78YegHkNWCxf");
			}
		}
		else
		{
			Debug.Log("name can't be found");
			this.RateGame();
		}
	}
}
