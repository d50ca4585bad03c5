using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

namespace AssetBundles
{
	public class AssetBundleManager : MonoBehaviour
	{
		public static void UnloadAssetBundle(string assetBundleName) { throw new NotImplementedException(); }
	}
}
