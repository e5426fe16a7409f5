/*
 * Interstitial ad that forwards caching and showing to the Millennial wrapper and routes its load,
 * failure and dismiss events to the base class handlers; in the editor it stays disabled.
 */
using System;
using UnityEngine;

public class NativeAdMillennialInterstitial : NativeAdInterstitial {

	public NativeAdMillennialInterstitial (bool isEnabled) {
		try {
			provider = NativeAdProvider.Millennial;
			this.isEnabled = isEnabled && !Application.isEditor;
			if (this.isEnabled) {
				//	populate event callbacks
				MillennialWrapper.onInterstitialLoaded += OnAdLoaded;
				// The retry count is read when the event fires.
				MillennialWrapper.onInterstitialFailedToLoad += (string error) => OnAdFailedToLoad("#" + retries + " " + error);
				MillennialWrapper.onInterstitialDismissed += OnAdDismissed;
			}
		}
		catch (Exception e) {
			Debug.LogError("MillennialWrapper.Create: " + e);
			this.isEnabled = false;
		}
	}

	public override void _Cache() {
		MillennialWrapper.CacheInterstitial(false);
	}

	public override void _Show() {
		MillennialWrapper.ShowInterstitial(false);
	}
}
