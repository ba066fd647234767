/*
 * Requests a full-screen ad on start; ShowInter shows it only if it has loaded, then requests a
 * new one either way, replacing the old ad object.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class InterstitialAds : MonoBehaviour {
	InterstitialAd interstitial;
	// Use this for initialization
	void Start () {
		RequestInterstitial();
	}
	void RequestInterstitial(){
		interstitial = new InterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID");
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}
	public void ShowInter(){
		if(interstitial.IsLoaded()){
			interstitial.Show();
		}
		RequestInterstitial();
	}
}
