// Stands in for the Android native plug-in's Google Analytics tracker: prints each call it gets.
using UnityEngine;

public class AndroidGoogleAnalytics {
	public static readonly AndroidGoogleAnalytics instance = new AndroidGoogleAnalytics();

	public void StartTracking() {
		Debug.Log("Analytics: start tracking");
	}

	public void SetTrackerID(string trackerId) {
		Debug.Log("Analytics: tracker " + trackerId);
	}

	public void SendView() {
		Debug.Log("Analytics: view");
	}

	public void SendView(string appScreen) {
		Debug.Log("Analytics: view " + appScreen);
	}

	public void SendEvent(string category, string action, string label, long value) {
		Debug.Log(string.Format("Analytics: event {0}/{1}/{2}/{3}", category, action, label, value));
	}
}
