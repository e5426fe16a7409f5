/*
 * Banner ad backed by the Millennial wrapper: the constructor hooks wrapper load events to the
 * base class handlers, _Show and _Hide forward to the wrapper, and the static Init starts the
 * wrapper and reports the result through onDone.
 */
using System;
using UnityEngine;

public class NativeAdMillennialBanner : NativeAdBanner {

	/// <summary>
	/// Enabled only outside the editor; an exception during setup disables it.
	/// </summary>
	public NativeAdMillennialBanner (bool isEnabled) {
		try {
			provider = NativeAdProvider.Millennial;
			this.isEnabled = isEnabled && !Application.isEditor;
			if (isEnabled) {
				//	populate event callbacks
				MillennialWrapper.onBannerLoaded += OnAdLoaded;
				// The message is prefixed with the retry count at the time the event fires, for
				// example #2 timeout.
				MillennialWrapper.onBannerFailedToLoad += (string error) => OnAdFailedToLoad("#" + retries + " " + error);
			}
		}
		catch (Exception e) {
			Debug.LogError("NativeAdMillennialBanner.Create: " + e);
			this.isEnabled = false;
		}
	}

	public override void _Show() {
		Debug.Log("NativeAdMillennialBanner.Init: Showing Millennial banner");
		MillennialWrapper.ShowBanner();
	}

	public override void _Hide() {
		Debug.Log("NativeAdMillennialBanner.Init: Hiding Millennial banner");
		MillennialWrapper.HideBanner();
	}

	/// <summary>
	/// Needs at least one non-empty id; otherwise, or on an exception, onDone(false) is called at
	/// once.
	/// </summary>
	public static void Init(string bannerId, string interstitialId, Action<bool> onDone) {
		try {
			if (bannerId != string.Empty || interstitialId != string.Empty) {
				Debug.Log("NativeAdMillennialBanner.Init: initialising");
				MillennialWrapper.onInit += (string version) => {
					onDone(true);
				};
				MillennialWrapper.onFailedToInit += (string version) => {
					onDone(false);
				};
				MillennialWrapper.Init(bannerId, interstitialId, MillennialBannerPlacement.TopCenter, NativeAPI.me.isDebug, NativeAPI.me.isDebug);
			}
			else {
				Debug.LogError("NativeAdMillennialBanner.Init: appKey must be provided");
				onDone(false);
			}
		}
		catch (Exception e) {
			Debug.LogError("NativeAdMillennialBanner.Init: " + e);
			onDone(false);
		}
	}
}
