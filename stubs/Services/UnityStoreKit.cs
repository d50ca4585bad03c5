using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class UnityStoreKit
{
	public static UnityStoreKit Instance { get; set; }
	public static event Action<Product> OnPurchaseSuccess;
	public void Buy(string productId) { throw new NotImplementedException(); }
}
