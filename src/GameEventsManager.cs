using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Hands the seasonal events their detail files. The files ship with the game, under
/// Resources/TextAssets.
/// </summary>
public class GameEventsManager : MonoBehaviour
{
	private const string EVENT_FILES_PATH = "TextAssets/"; // Inside Resources

	/// <summary>
	/// Calls back once with the loaded asset, or null when there is none of that name.
	/// </summary>
	public IEnumerator GetEventFile<T>(string assetName, Action<T> onLoaded) where T : Object
	{
		T asset = Resources.Load<T>(EVENT_FILES_PATH + assetName);
		if (asset == null)
		{
			Debug.LogError("[GameEventsManager] No event file " + assetName);
		}
		onLoaded(asset);
		yield break;
	}
}
