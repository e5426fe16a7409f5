// Stands in for the Vungle video ads plug-in (Vungle, VungleManager, AdFinishedEventArgs).
// The SDK starts, but never has an ad: it reports "not playable", so the ad queue moves on.
using System;
using System.Collections.Generic;

public class AdFinishedEventArgs : EventArgs {
}

public static class VungleManager {
	public static event Action<bool> OnAdPlayableEvent;
	public static event Action<AdFinishedEventArgs> OnAdFinishedEvent;
	public static event Action<string> OnSDKLogEvent;

	internal static void NoAd(string log) {
		if (OnSDKLogEvent != null) OnSDKLogEvent(log);
		if (OnAdPlayableEvent != null) OnAdPlayableEvent(false);
	}
}

public static class Vungle {
	public static void init(string androidAppId, string iosAppId, string windowsAppId) {
		VungleManager.NoAd("init " + androidAppId + ": no ad available");
	}

	public static void playAdWithOptions(Dictionary<string, object> options) {
		VungleManager.NoAd("play: no ad available");
	}

	public static void onPause() {
	}

	public static void onResume() {
	}
}
