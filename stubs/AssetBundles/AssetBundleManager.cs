// Stand-in for Unity's AssetBundleManager sample: no bundles are downloaded here, so unloading
// only records the bundle's name.
using System.Collections.Generic;
using UnityEngine;

namespace AssetBundles
{
	public class AssetBundleManager : MonoBehaviour
	{
		// The names of the bundles unloaded so far.
		public static readonly HashSet<string> unloadedAssetBundles = new HashSet<string>();

		public static void UnloadAssetBundle(string assetBundleName)
		{
			unloadedAssetBundles.Add(assetBundleName);
		}
	}
}
