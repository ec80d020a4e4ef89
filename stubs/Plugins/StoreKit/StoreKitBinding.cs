// Stand-in for the app store's billing binding. No store is here: payments are allowed, but every purchase
// answers unpaid and fails, printed. Only a test's own call pays for a purchase.
using System;
using UnityEngine;

public static class StoreKitBinding
{
	static bool s_nextPurchasePaid;

	public static event Action<string> purchaseSuccessfulEvent;

	public static bool canMakePayments() { return true; }

	public static void purchaseProduct(string p_productId, int p_quantity)
	{
		bool paid = s_nextPurchasePaid;
		s_nextPurchasePaid = false;
		Debug.Log("billing: purchase " + p_productId + " x" + p_quantity + (paid ? " paid" : " failed: unpaid"));
		if (paid && purchaseSuccessfulEvent != null) purchaseSuccessfulEvent(p_productId);
	}

	/// <summary>For tests only: the next purchase is paid.</summary>
	public static void PayNextPurchaseInTest() { s_nextPurchasePaid = true; }
}
