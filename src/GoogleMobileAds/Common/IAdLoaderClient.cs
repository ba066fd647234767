/*
 * Contract for an ad loader: LoadAd starts a request, and the result arrives later through one of
 * two events, either a loaded custom template ad or a load failure.
 */
using System;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    public interface IAdLoaderClient
    {
        // Raised when a Custom Native Template ad is received
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Raised when an ad fails to load
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // AdLoader initiates the loading of ad.
        void LoadAd(AdRequest request);
    }
}
