// Stand-in for the store plug-in: billing answers unpaid. Buy only records the request; no purchase
// ever completes, so OnPurchaseSuccess is never raised here.
using System;
using UnityEngine;

public class UnityStoreKit
{
	static UnityStoreKit _instance;
	public static UnityStoreKit Instance { get { return _instance ?? (_instance = new UnityStoreKit()); } set { _instance = value; } }

	public static event Action<Product> OnPurchaseSuccess;

	public string lastRequestedProductId;

	public void Buy(string productId)
	{
		lastRequestedProductId = productId;
		Debug.Log("purchase not completed: " + productId);
	}
}
