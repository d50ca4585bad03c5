using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		public Vector3 position { get; set; }
		public Vector3 localPosition { get; set; }
		public Quaternion rotation { get; set; }
		public Quaternion localRotation { get; set; }
		public Vector3 eulerAngles { get; set; }
		public Vector3 localEulerAngles { get; set; }
		public Vector3 localScale { get; set; }
		public Transform parent { get; set; }
		public Transform root { get; set; }
		public Transform Find(string n) { throw new NotImplementedException(); }
		public Transform FindChild(string n) { throw new NotImplementedException(); }
		public Transform GetChild(int index) { throw new NotImplementedException(); }
		public void SetParent(Transform p) { throw new NotImplementedException(); }
		public void LookAt(Vector3 worldPosition) { throw new NotImplementedException(); }
		public Vector3 TransformDirection(Vector3 direction) { throw new NotImplementedException(); }
	}
}
