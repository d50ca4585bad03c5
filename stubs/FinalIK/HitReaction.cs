// Stand-in for FinalIK's demo HitReaction (RootMotion.FinalIK.Demos): the hit points of a body
// and the bones each one moves; here it only holds them (no reaction is played).
using System;
using UnityEngine;

namespace RootMotion.FinalIK.Demos
{
	public class HitReaction : MonoBehaviour
	{
		public FullBodyBipedIK ik;
		public HitReaction.HitPoint[] hitPoints;

		[Serializable]
		public class HitPoint
		{
			public Transform transform;
			public HitReaction.HitPoint.BoneLink[] boneLinks;

			[Serializable]
			public class BoneLink
			{
				public Transform transform;
			}
		}
	}
}
