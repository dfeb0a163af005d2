// Stand-in for the Prime31 Google billing plug-in: it answers unpaid; a purchase fails unless a test sets
// StandIn.PurchasesSucceed. Results go out as events, which GoogleIABEventListener logs.
using System;
using UnityEngine;

namespace Prime31
{
	public static class GoogleIABManager
	{
		public static event Action<string> purchaseSucceededEvent;
		public static event Action<string> purchaseFailedEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void Purchase(string sku)
		{
			if (StandIn.PurchasesSucceed) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(sku); }
			else if (purchaseFailedEvent != null) purchaseFailedEvent(sku + ": not paid");
		}

		internal static void Consume(string sku)
		{
			if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(sku + ": not owned");
		}
	}

	public static class GoogleIAB
	{
		public static void init(string publicKey) { Debug.Log("[billing] init"); }
		/// <summary>
		/// Only logs and raises no event, where the real plug-in queries the store and reports
		/// through an inventory event; here nothing is ever reported owned.
		/// </summary>
		public static void queryInventory(string[] skus) { Debug.Log("[billing] inventory: nothing owned"); }
		public static void enableLogging(bool on) { }
		public static void purchaseProduct(string sku, string payload) { GoogleIABManager.Purchase(sku); }
		public static void consumeProduct(string sku) { GoogleIABManager.Consume(sku); }
	}
}

public class GoogleIABEventListener : MonoBehaviour
{
	void OnEnable()
	{
		Prime31.GoogleIABManager.purchaseSucceededEvent += Succeeded;
		Prime31.GoogleIABManager.purchaseFailedEvent += Failed;
		Prime31.GoogleIABManager.consumePurchaseFailedEvent += Failed;
	}

	void OnDisable()
	{
		Prime31.GoogleIABManager.purchaseSucceededEvent -= Succeeded;
		Prime31.GoogleIABManager.purchaseFailedEvent -= Failed;
		Prime31.GoogleIABManager.consumePurchaseFailedEvent -= Failed;
	}

	void Succeeded(string sku) { Debug.Log("[billing] purchase succeeded: " + sku); }
	void Failed(string error) { Debug.Log("[billing] purchase failed: " + error); }
}
