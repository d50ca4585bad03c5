// Stand-in for Unity's AssetBundleManager sample: no bundles are downloaded here (SCAssetBundleLoader
// loads through Resources), so there is nothing to unload.
using UnityEngine;

namespace AssetBundles
{
	public class AssetBundleManager : MonoBehaviour
	{
		public static void UnloadAssetBundle(string assetBundleName)
		{
		}
	}
}
