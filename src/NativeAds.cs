using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ads of the builds that carry them: a Millennial banner and the interstitial queue
/// (Millennial, Vungle). GalaxyManager.OnReady starts it once the app is ready.
/// </summary>
public static class NativeAds {

	/// <summary>
	/// Priority of an ad whose provider is not in providers: after every listed one.
	/// </summary>
	public static int maxPriority = 999;
	/// <summary>
	/// The order the queue tries the networks in.
	/// </summary>
	public static List<NativeAdProvider> providers = new List<NativeAdProvider>() { NativeAdProvider.Millennial, NativeAdProvider.Vungle };
	public static string millennialBannerId = "banner";
	public static string millennialInterstitialId = "interstitial";

	public static NativeAdInterstitialQueue queue;
	public static NativeAdBanner banner;

	/// <summary>
	/// Full is the paid build, without ads.
	/// </summary>
	public static bool isAdsEnabled {
		get { return NativeAPI.me != null && NativeAPI.me.versionType != NativeAPIVersionType.Full; }
	}

	/// <summary>
	/// onDone runs once both networks have answered their start; a network that fails to start is
	/// switched off.
	/// </summary>
	public static void Init(Action onDone) {
		queue = new NativeAdInterstitialQueue();
		banner = new NativeAdMillennialBanner(true);
		NativeAdInterstitial millennial = queue.Add(new NativeAdMillennialInterstitial(true));
		NativeAdInterstitial vungle = queue.Add(new NativeAdVungleInterstitial(true));
		queue.Sort(providers);

		int pending = 2;
		NativeAdMillennialBanner.Init(millennialBannerId, millennialInterstitialId, delegate(bool result) {
			millennial.isEnabled &= result;
			banner.isEnabled &= result;
			banner.Show();
			if (--pending == 0 && onDone != null) {
				onDone();
			}
		});
		NativeAdVungleInterstitial.Init(delegate(bool result) {
			vungle.isEnabled &= result;
			if (--pending == 0 && onDone != null) {
				onDone();
			}
		});
	}

	public static void CacheInterstitial() {
		if (queue != null) {
			queue.Cache();
		}
	}

	/// <summary>
	/// onComplete always runs (true only when an ad was shown), so the window the user asked for
	/// opens either way. A debug build shows the debug interstitial instead of the networks' ads,
	/// under the queue's cooldown: closing it counts as a show.
	/// </summary>
	public static void ShowInterstitialOnCooldown(Action<bool> onComplete) {
		if (isAdsEnabled && NativeAPI.me.isDebug) {
			if (Time.time - NativeAdInterstitialQueue.cooldownTime > NativeAdInterstitialQueue.cooldown || NativeAdInterstitialQueue.cooldownTime == 0) {
				NativeAdsDebugInterstitial.Show(delegate(bool result) {
					NativeAdInterstitialQueue.cooldownTime = Time.time;
					if (onComplete != null) {
						onComplete(result);
					}
				});
			}
			else if (onComplete != null) {
				onComplete(false);
			}
		}
		else if (isAdsEnabled && queue != null) {
			queue.ShowOnCooldown(onComplete);
		}
		else if (onComplete != null) {
			onComplete(false);
		}
	}

	public static void OnInterstitialDisplayed() {
		NativeAPI.LogDebug("NativeAds.OnInterstitialDisplayed");
	}

	/// <summary>
	/// Asks for the next ad as soon as one has been seen.
	/// </summary>
	public static void OnInterstitialDismissed() {
		NativeAPI.LogDebug("NativeAds.OnInterstitialDismissed");
		CacheInterstitial();
	}
}
