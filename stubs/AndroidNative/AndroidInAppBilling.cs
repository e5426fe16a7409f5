// Stands in for the Android native plug-in's in-app billing. The licence check stays in force:
// every purchase is refused ("not purchased").
using System;
using UnityEngine;

public static class AndroidInAppBilling {
	public static bool IsPurchased(string productId) {
		return false;
	}

	public static void Purchase(string productId, Action<bool, string> onResult) {
		Debug.Log("Billing: purchase " + productId + ": not purchased");
		if (onResult != null) onResult(false, "not purchased");
	}
}
