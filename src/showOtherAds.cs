using UnityEngine;

/// <summary>
/// Shows an AppLovin interstitial once when this object starts.
/// </summary>
public class showOtherAds : MonoBehaviour 
{
	
	// Use this for initialization
	void Start () 
	{
		GetComponent<AdsCaller>().ShowAppLovin();
 	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
