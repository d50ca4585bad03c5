// Stand-in for the store plug-in: billing answers unpaid. Buy only records the request; only a
// test's own CompletePurchase raises OnPurchaseSuccess.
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

	// Test only: a completed purchase of the product.
	public void CompletePurchase(Product product)
	{
		if (OnPurchaseSuccess != null)
			OnPurchaseSuccess(product);
	}
}
