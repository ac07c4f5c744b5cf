// Stand-in for the store billing plug-in. It charges nothing: every purchase is reported as failed
// (unpaid) through the events the game listens to. Only a test's own call to SetPaidForTests may
// make it report success.
using System;

namespace OnePF
{
	public class Purchase
	{
		public string Sku;
		public string DeveloperPayload;
	}

	public static class OpenIABEventManager
	{
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;

		internal static void Report(string sku, string payload, bool paid)
		{
			if (paid) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(new Purchase { Sku = sku, DeveloperPayload = payload }); }
			else if (purchaseFailedEvent != null) purchaseFailedEvent(6, "Billing is not available: " + sku + " was not bought");
		}
	}

	public static class OpenIAB
	{
		static bool paid;

		/// <summary>For tests only: whether the next purchases are reported as paid.</summary>
		public static void SetPaidForTests(bool value) { paid = value; }

		public static void purchaseProduct(string sku, string developerPayload = "")
		{
			UnityEngine.Debug.Log("[billing] purchase " + sku + (paid ? ": paid (test)" : ": not paid"));
			OpenIABEventManager.Report(sku, developerPayload, paid);
		}
	}
}
