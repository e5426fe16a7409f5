/*
 * Interstitial ad backed by the Vungle SDK: the constructor subscribes to SDK events, a playable
 * event counts as loaded and a finished ad counts as dismissed. _Cache is empty, so loading is
 * signalled only through the playable event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NativeAdVungleInterstitial : NativeAdInterstitial {

	public NativeAdVungleInterstitial (bool isEnabled) {
		try {
			provider = NativeAdProvider.Vungle;

			VungleManager.OnAdPlayableEvent += OnAdPlayable;
			VungleManager.OnAdFinishedEvent += OnAdFinished;
			VungleManager.OnSDKLogEvent += OnLog;
			// Events are hooked before this, even when the ad ends up disabled; it is enabled only
			// outside the editor.
			this.isEnabled = isEnabled && !Application.isEditor;
		}
		catch (Exception e) {
			Debug.LogError("NativeAdVungleInterstitial.Create: " + e);
			isEnabled = false;
		}
	}

	public override void _Cache() {
	}

	/// <summary>
	/// Plays a non-incentivized ad with the same fixed options on every show.
	/// </summary>
	public override void _Show() {
		Dictionary<string, object> options = new Dictionary<string, object> ();
		options ["incentivized"] = false;
		options ["matchVideo"] = true;
		options ["autoRotate"] = false;

		Vungle.playAdWithOptions (options);
	}

	/// <summary>
	/// Reports success as soon as init returns without throwing, passing the bundle identifier as
	/// the app id.
	/// </summary>
	public static void Init(Action<bool> onDone) {
		try {
			Debug.Log("NativeAdVungleInterstitial.Init: initialising");
			Vungle.init(BundleInfo.bundleIdentifier, string.Empty, string.Empty);
			onDone(true);
		}
		catch (Exception e) {
			Debug.LogError("NativeAdVungleInterstitial.Init: " + e);
			onDone(false);
		}
	}

	void OnApplicationPause (bool pauseStatus) {
		if (pauseStatus) {
			Vungle.onPause ();
		} else {
			Vungle.onResume ();
		}
	}

	void OnAdPlayable (bool playable) {
		if (playable) {
			OnAdLoaded ();
		}
	}
	void OnVideoViewed (double timeWatched, double totalDuration) {
	}

	void OnLog (string log) {
	}

	void OnAdFinished (AdFinishedEventArgs args) {
		OnAdDismissed ();
	}

}
