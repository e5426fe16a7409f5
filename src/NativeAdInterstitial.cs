using System;
using UnityEngine;

/// <summary>
/// A full-screen ad of one network. Subclasses wire the SDK's events to OnAdLoaded,
/// OnAdFailedToLoad and OnAdDismissed; this class keeps the state NativeAdInterstitialQueue reads.
/// </summary>
public abstract class NativeAdInterstitial {

	public NativeAdProvider provider = NativeAdProvider.Undefined;
	public bool isEnabled;
	public bool isCached;
	/// <summary>
	/// Answers since the last Cache; the queue waits until every enabled ad has one.
	/// </summary>
	public int responses;
	/// <summary>
	/// Cache attempts since the last ad loaded.
	/// </summary>
	public int retries;
	public int priority;
	public NativeAdInterstitialQueue queue;

	private Action<bool> onComplete;

	public abstract void _Cache();
	public abstract void _Show();

	public void Cache() {
		responses = 0;
		retries++;
		_Cache();
	}

	/// <summary>
	/// False when nothing is cached (a new ad is asked for, for next time). Otherwise the ad shows
	/// and onComplete(true) runs when it is dismissed.
	/// </summary>
	public bool Show(Action<bool> onComplete) {
		if (!isCached) {
			Cache();
			return false;
		}
		isCached = false;
		this.onComplete = onComplete;
		if (queue != null) {
			queue.OnAdDisplayed(this);
		}
		_Show();
		return true;
	}

	public void OnAdLoaded() {
		isCached = true;
		responses++;
		retries = 0;
		if (queue != null) {
			queue.OnResponseReceived();
		}
	}

	public void OnAdFailedToLoad(string error) {
		isCached = false;
		responses++;
		NativeAPI.LogDebug("NativeAdInterstitial.OnAdFailedToLoad: " + provider + " " + error);
		NativeAPI.LogAdFailedToLoad(provider.ToString(), error);
		if (queue != null) {
			queue.OnResponseReceived();
		}
	}

	public void OnAdDismissed() {
		Action<bool> done = onComplete;
		onComplete = null;
		if (queue != null) {
			queue.OnAdDismissed();
		}
		if (done != null) {
			done(true);
		}
	}
}
