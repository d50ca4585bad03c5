using System.Collections;
using UnityEngine;
using Xunit;

// The engine stand-in's player loop, through one of the game's scripts.
public class EngineLoopTests : GameTest
{
	// Turns its object 5 degrees a frame for 30 frames, from a coroutine Start.
	class Turner : MonoBehaviour
	{
		IEnumerator Start()
		{
			for (int i = 0; i < 30; i++)
			{
				transform.rotation = transform.rotation * Quaternion.Euler(0f, 5f, 0f);
				yield return null;
			}
		}
	}

	[Fact]
	public void FixRotationHoldsItsStartRotationUnderATurningParent()
	{
		GameObject child = new GameObject("Child");
		child.transform.rotation = Quaternion.Euler(0f, 30f, 0f);
		child.AddComponent<FixRotation>();
		GameObject parent = new GameObject("Parent", typeof(Turner));
		child.transform.SetParent(parent.transform);

		PlayerLoop.Run(1f);

		Assert.Equal(0f, Quaternion.Angle(Quaternion.Euler(0f, 150f, 0f), parent.transform.rotation), 2);
		Assert.Equal(0f, Quaternion.Angle(Quaternion.Euler(0f, 30f, 0f), child.transform.rotation), 2);
		Assert.Equal(240f, child.transform.localEulerAngles.y, 2);
	}
}
