// Stands in for the Android native plug-in's in-app billing. The licence check stays in force:
// every purchase is refused ("not purchased") unless a test itself marked the product paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class AndroidInAppBilling {
	static readonly HashSet<string> purchased = new HashSet<string>();

	public static bool IsPurchased(string productId) {
		return purchased.Contains(productId);
	}

	public static void Purchase(string productId, Action<bool, string> onResult) {
		bool paid = IsPurchased(productId);
		Debug.Log("Billing: purchase " + productId + (paid ? ": purchased" : ": not purchased"));
		if (onResult != null) onResult(paid, paid ? "purchased" : "not purchased");
	}

	public static void MarkPurchasedForTest(string productId) {
		purchased.Add(productId);
	}
}
