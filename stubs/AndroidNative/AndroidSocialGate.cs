// Stands in for the Android native plug-in's share sheet: prints what would be shared.
using UnityEngine;

public static class AndroidSocialGate {
	public static void StartShareIntent(string caption, string message, string packageNamePattern) {
		Debug.Log("Share: " + caption + "\n" + message);
	}
}
