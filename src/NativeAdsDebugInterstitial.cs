/*
 * Scene object that acts as an interstitial: Show activates it and stores the callback, and
 * OnClose hides it and reports true. Without an instance, Show reports true at once.
 */
using System;
using UnityEngine;

public class NativeAdsDebugInterstitial : MonoBehaviour {

	public static NativeAdsDebugInterstitial me;
	private Action<bool> onComplete;

	private void Awake() {
		if (me != null) { Debug.LogError(string.Format("Instance {0} is already awake", name)); } else { me = this; }
	}

	public static void Show(Action<bool> onComplete) {
		NativeAPI.LogDebug("NativeAdsDebugInterstitial: Show interstitial");
		if (me == null) {
			if (onComplete != null) {
				onComplete(true);
			}
		}
		else {
			me.gameObject.SetActive(true);
			me.onComplete = onComplete;
		}
	}

	public void OnClose() {
		gameObject.SetActive(false);

		if (onComplete != null) {
			onComplete(true);
		}
	}
}
