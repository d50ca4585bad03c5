// Stand-in for S3Lightmaps' LightmapInfo (a lightmapping asset): whether a renderer has baked
// lightmap data.
using UnityEngine;

namespace S3Lightmaps
{
	public class LightmapInfo : MonoBehaviour
	{
		public bool hasInfo { get; set; }
	}
}
