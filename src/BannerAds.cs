/*
 * Loads a banner ad at the bottom of the screen when the script starts; Hide takes it down and
 * needs Start to have run first.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class BannerAds : MonoBehaviour {
	BannerView bannerView;
	// Use this for initialization
	void Start () {
		bannerView = new BannerView("YOUR_BANNER_AD_UNIT_ID", AdSize.Banner, AdPosition.Bottom);
		bannerView.LoadAd(new AdRequest.Builder().Build());
	}
	public void Hide(){
		bannerView.Hide();
	}
}
