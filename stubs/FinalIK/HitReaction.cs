using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UMA;
using RootMotion.FinalIK;
using Object = UnityEngine.Object;

namespace RootMotion.FinalIK.Demos
{
	public class HitReaction : MonoBehaviour
	{
		public FullBodyBipedIK ik;
		public HitReaction.HitPoint[] hitPoints;
		public class HitPoint
		{
			public Transform transform;
			public HitReaction.HitPoint.BoneLink[] boneLinks;
			public class BoneLink
			{
				public Transform transform;
			}
		}
	}
}
