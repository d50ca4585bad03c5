using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads the assets the game keeps in asset bundles. No bundles are built here, so each asset is
/// loaded from Resources under its asset name; the bundle name only says where it would come from.
/// Every request calls back exactly once, before its coroutine ends, so awaited requests call back
/// in the order they were made.
/// </summary>
public class SCAssetBundleLoader : MonoBehaviour
{
	public IEnumerator LoadSprite(string assetBundleName, string assetName, Action<Sprite> onLoaded)
	{
		onLoaded(Load<Sprite>(assetBundleName, assetName));
		yield break;
	}

	public IEnumerator LoadPrefab(string assetBundleName, string assetName, Action<GameObject> onLoaded)
	{
		onLoaded(Load<GameObject>(assetBundleName, assetName));
		yield break;
	}

	T Load<T>(string assetBundleName, string assetName) where T : UnityEngine.Object
	{
		T asset = Resources.Load<T>(assetName);
		if (asset == null) {
			Debug.LogError("[SCAssetBundleLoader] " + assetName + " of " + assetBundleName + " not found");
		}
		return asset;
	}
}
