// Stand-in for UMA's UMADynamicAvatar (the Unity Multipurpose Avatar kit): the avatar component,
// only carried from component to component here.
using UnityEngine;

namespace UMA
{
	public class UMADynamicAvatar : MonoBehaviour
	{
	}
}
