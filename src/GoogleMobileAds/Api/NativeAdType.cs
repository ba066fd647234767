/*
 * Native ad formats; only a custom template type is listed.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate
    }
}
