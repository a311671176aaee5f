/*
 * On start, shows a Chartboost interstitial, initializes Appodeal with auto-caching, and keeps
 * this object across scene loads; ShowAd and MoreGames then show ads when called.
 */
using UnityEngine;
using AppodealAds.Unity.Api;
using ChartboostSDK;

public class myAds : MonoBehaviour {
	private string appKey = "YOUR_APPODEAL_APP_KEY";
	// Use this for initialization
	void Start () {
        Chartboost.setAutoCacheAds(true);
        Chartboost.showInterstitial(CBLocation.HomeScreen);
        Appodeal.confirm(2);
        Appodeal.initialize(appKey, 131);
        // Uses the same value, 131, that initialize and ShowAd pass.
        Appodeal.setAutoCache(131, true);

		DontDestroyOnLoad (gameObject);
	}
	
	public void ShowAd(){
		Appodeal.show (131);
	}

    public void MoreGames()
    {
        Chartboost.showMoreApps(CBLocation.HomeScreen);
    }
}
