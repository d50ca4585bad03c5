// Stand-in for a lightmap re-binding component (a lightmapping asset): no lightmaps here, so
// binding takes one frame and does nothing.
using System.Collections;
using UnityEngine;

public class LightmapLink : MonoBehaviour
{
	public IEnumerator BindInfo()
	{
		yield return null;
	}
}
