/*
 * Keeps a rewarded video ad on hand: one is requested when the script starts, and again when an ad
 * closes or ShowAds finds none loaded. Each request attaches both handlers to the new ad. ShowAds
 * returns true only when it showed an ad.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class RewardedVideo : MonoBehaviour {
	RewardedAd rewardedAd;
	// Use this for initialization
	void Start () {
		RequestRewardedAd();
	}
	void RequestRewardedAd(){
		rewardedAd = new RewardedAd("YOUR_REWARDED_AD_UNIT_ID");
		rewardedAd.OnUserEarnedReward += HandleUserEarnedReward;
		rewardedAd.OnAdClosed += HandleAdClosed;
		rewardedAd.LoadAd(new AdRequest.Builder().Build());
	}
	public bool ShowAds(){
		if(rewardedAd.IsLoaded()){
			rewardedAd.Show();
			return true;
		}
		RequestRewardedAd();
		return false;
	}
	// The reward gives back the two plays that SongButton counts down.
	void HandleUserEarnedReward(object sender, Reward args){
		PlayerPrefs.SetInt("CanPlay", 2);
	}
	void HandleAdClosed(object sender, EventArgs args){
		RequestRewardedAd();
	}
}
