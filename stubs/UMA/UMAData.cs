// Stand-in for UMA's UMAData (the Unity Multipurpose Avatar kit): the avatar's generated data,
// only carried from component to component here.
using UnityEngine;

namespace UMA
{
	public class UMAData : MonoBehaviour
	{
	}
}
