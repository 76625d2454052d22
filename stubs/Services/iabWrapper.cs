// Billing stand-in (in-app purchases). It starts and registers products, but every purchase
// answers unpaid; only a test's own call to MarkPaid makes the next purchase of a product go
// through. Nothing is charged and no store is contacted.
using System;
using System.Collections.Generic;
using UnityEngine;

public class iabWrapper : MonoBehaviour
{
	public static bool started, initialized;
	public static readonly List<string> skus = new List<string>();
	static readonly HashSet<string> paid = new HashSet<string>();
	static int orders;

	public void StartIAB() { started = true; }

	public static void init(string publicKey, Action<object[]> callback)
	{
		initialized = true;
		callback(new object[] { true });
	}

	public static void setSku(string sku) { if (!skus.Contains(sku)) skus.Add(sku); }

	// For tests only: the next purchase of this product is paid.
	public static void MarkPaid(string sku) { paid.Add(sku); }

	public static void purchase(string sku, int requestCode, string payload, Action<object[]> callback)
	{
		if (!paid.Remove(sku)) { callback(new object[] { false }); return; }
		string token = "token" + (++orders);
		string receipt = "{'productId':'" + sku + "','developerPayload':'" + payload + "','purchaseToken':'" + token + "'}";
		callback(new object[] { true, receipt, "signature" });
	}

	public static void consume_inapp(string receipt, string signature, Action<object[]> callback)
	{
		bool ok = receipt != null && receipt.Contains("purchaseToken");
		callback(ok ? new object[] { true, receipt } : new object[] { false });
	}

	public static void Reset() { started = initialized = false; skus.Clear(); paid.Clear(); }
}
