using UnityEngine;

/// <summary>
/// Keeps the camera aimed at its target (the fighting member); SpawnManager switches it off while a
/// camera animation holds the camera.
/// </summary>
public class FixCameraFollow : MonoBehaviour
{
	public Transform target { get; set; }

	void LateUpdate()
	{
		if (target != null) {
			transform.LookAt(target.position + Vector3.up);
		}
	}
}
