using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class SCAssetBundleLoader : MonoBehaviour
{
	public IEnumerator LoadSprite(string assetBundleName, string assetName, Action<Sprite> onLoaded) { throw new NotImplementedException(); }
	public IEnumerator LoadPrefab(string assetBundleName, string assetName, Action<GameObject> onLoaded) { throw new NotImplementedException(); }
}
