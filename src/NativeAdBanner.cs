using UnityEngine;

/// <summary>
/// A banner of one network; subclasses wire the SDK's events to OnAdLoaded and OnAdFailedToLoad.
/// </summary>
public abstract class NativeAdBanner {

	public NativeAdProvider provider = NativeAdProvider.Undefined;
	public bool isEnabled;
	/// <summary>
	/// Show attempts since the last banner loaded.
	/// </summary>
	public int retries;

	public abstract void _Show();
	public abstract void _Hide();

	public void Show() {
		if (isEnabled) {
			retries++;
			_Show();
		}
	}

	public void OnAdLoaded() {
		retries = 0;
	}

	public void OnAdFailedToLoad(string error) {
		NativeAPI.LogDebug("NativeAdBanner.OnAdFailedToLoad: " + provider + " " + error);
		NativeAPI.LogAdFailedToLoad(provider + " banner", error);
	}
}
