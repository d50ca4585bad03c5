using UnityEngine;

/// <summary>
/// A place enemies spawn at (Points) or walk in from (TransitionPoints).
/// </summary>
public class SpawnPoint : MonoBehaviour
{
	// Half the side of the square the random points are spread over.
	const float SPREAD = 1.5f;

	// The enemies' layer and the player's start, given by SpawnManager when it starts.
	public int mask { get; set; }
	public Transform playerStartingPosition { get; set; }

	public Vector3 position { get { return transform.position; } }

	/// <summary>
	/// count points around this one, one per enemy of a wave.
	/// </summary>
	public Vector3[] GetRandomPoints(int count)
	{
		Vector3[] points = new Vector3[count];
		for (int i = 0; i < count; i++) {
			points[i] = position + new Vector3(Random.Range(-SPREAD, SPREAD), 0f, Random.Range(-SPREAD, SPREAD));
		}
		return points;
	}
}
