// Stand-in for FinalIK's FullBodyBipedIK: the full-body IK rig; here it only holds its bone
// references (no solving).
using UnityEngine;

namespace RootMotion.FinalIK
{
	public class FullBodyBipedIK : MonoBehaviour
	{
		public BipedReferences references = new BipedReferences();
	}
}
