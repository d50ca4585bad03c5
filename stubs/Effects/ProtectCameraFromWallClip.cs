// Stand-in for a modified copy of Standard Assets' ProtectCameraFromWallClip: holds the
// first-person distance and mode (no wall checks here).
using UnityEngine;

public class ProtectCameraFromWallClip : MonoBehaviour
{
	public float fpsDistance { get; set; }
	public bool FPS { get; set; }
}
