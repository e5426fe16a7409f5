// Stands in for the Millennial Media ads plug-in (MillennialWrapper, MillennialBannerPlacement).
// The SDK starts, but never has an ad: each banner or interstitial request is answered at once
// with its failure event, so the ad queue moves on.
using System;

public enum MillennialBannerPlacement { TopCenter, BottomCenter }

public static class MillennialWrapper {
	public const string noAd = "no ad available";

	public static event Action<string> onInit;
	public static event Action<string> onFailedToInit;
	public static event Action onBannerLoaded;
	public static event Action<string> onBannerFailedToLoad;
	public static event Action onInterstitialLoaded;
	public static event Action<string> onInterstitialFailedToLoad;
	public static event Action onInterstitialDismissed;

	public static void Init(string bannerId, string interstitialId, MillennialBannerPlacement placement, bool isTesting, bool isLogging) {
		if (onInit != null) onInit("stand-in");
	}

	public static void ShowBanner() {
		if (onBannerFailedToLoad != null) onBannerFailedToLoad(noAd);
	}

	public static void HideBanner() {
	}

	public static void CacheInterstitial(bool isTesting) {
		if (onInterstitialFailedToLoad != null) onInterstitialFailedToLoad(noAd);
	}

	/// <summary>Nothing is ever cached, so there is nothing to show.</summary>
	public static void ShowInterstitial(bool isTesting) {
		if (onInterstitialFailedToLoad != null) onInterstitialFailedToLoad(noAd);
	}
}
