using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class CharacterJoint : Joint
	{
		public Vector3 swingAxis { get; set; }
		public SoftJointLimit lowTwistLimit { get; set; }
		public SoftJointLimit highTwistLimit { get; set; }
		public SoftJointLimit swing1Limit { get; set; }
		public SoftJointLimit swing2Limit { get; set; }
	}
}
