/*
 * Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): no ad network is reached. Every
 * request is filled at once unless ADS_NO_FILL=1; each ad shown or hidden prints a line, and a
 * rewarded ad pays its reward as it closes.
 */
using System;

namespace GoogleMobileAds.Api;
public class AdRequest
{
	public class Builder
	{
		public AdRequest Build() => new AdRequest();
	}
}

public class AdSize
{
	public static readonly AdSize Banner = new AdSize();
}

public class CustomNativeEventArgs : EventArgs { }

public class AdFailedToLoadEventArgs : EventArgs { }

public class Reward : EventArgs { }

public class BannerView
{
	readonly AdPosition position;
	public BannerView(string adUnitId, AdSize size, AdPosition position) { this.position = position; }

	public void LoadAd(AdRequest request)
	{
		if (InterstitialAd.Fills) Console.WriteLine("[Ads] banner shown at " + position);
	}

	public void Hide() => Console.WriteLine("[Ads] banner hidden");
}

public class InterstitialAd
{
	internal static bool Fills => Environment.GetEnvironmentVariable("ADS_NO_FILL") != "1";
	bool loaded;
	public InterstitialAd(string adUnitId) { }

	public void LoadAd(AdRequest request) => loaded = Fills;
	public bool IsLoaded() => loaded;

	public virtual void Show()
	{
		Console.WriteLine("[Ads] " + GetType().Name + " shown");
		loaded = false;
	}
}

public class RewardedAd : InterstitialAd
{
	public event EventHandler<Reward> OnUserEarnedReward;
	public event EventHandler<EventArgs> OnAdClosed;
	public RewardedAd(string adUnitId) : base(adUnitId) { }

	public override void Show()
	{
		base.Show();
		OnUserEarnedReward?.Invoke(this, new Reward());
		OnAdClosed?.Invoke(this, EventArgs.Empty);
	}
}
