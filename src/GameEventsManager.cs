using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

public class GameEventsManager : MonoBehaviour
{
	public IEnumerator GetEventFile<T>(string assetName, Action<T> onLoaded) where T : Object { throw new NotImplementedException(); }
}
