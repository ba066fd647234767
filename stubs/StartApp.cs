/*
 * Stand-in for the StartApp ad SDK: no ad network is reached. An ad must be loaded before it can
 * be shown, and showing uses it up. Each call prints what it did.
 */
using System;

namespace StartApp;
public static class StartAppWrapper
{
	static bool adLoaded;

	public static void init() => Console.WriteLine("[StartApp] init");

	public static void setUserConsent(string consentType, long timestamp, bool enabled) =>
		Console.WriteLine("[StartApp] consent " + consentType + "=" + enabled + " at " + timestamp + " ms");

	public static void loadAd()
	{
		adLoaded = true;
		Console.WriteLine("[StartApp] ad loaded");
	}

	public static bool showAd()
	{
		Console.WriteLine(adLoaded ? "[StartApp] ad shown" : "[StartApp] no ad loaded to show");
		bool shown = adLoaded;
		adLoaded = false;
		return shown;
	}

	// Shows an ad when one is ready and answers whether it did.
	public static bool onBackPressed(string gameObjectName) => adLoaded && showAd();
}
