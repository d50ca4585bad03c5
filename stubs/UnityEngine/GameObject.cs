using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		public bool activeInHierarchy { get; }
		public T GetComponentInChildren<T>() { throw new NotImplementedException(); }
		public void SendMessage(string methodName) { throw new NotImplementedException(); }
		public GameObject(string name) { }
		public GameObject(string name, params Type[] components) { }
		public Transform transform { get; set; }
		public GameObject gameObject { get; set; }
		public int layer { get; set; }
		public string tag { get; set; }
		public bool activeSelf { get; set; }
		public void SetActive(bool value) { throw new NotImplementedException(); }
		public T GetComponent<T>() { throw new NotImplementedException(); }
		public T AddComponent<T>() where T : Component { throw new NotImplementedException(); }
		public void GetComponents<T>(List<T> results) { throw new NotImplementedException(); }
		public T[] GetComponents<T>() { throw new NotImplementedException(); }
		public T[] GetComponentsInChildren<T>() { throw new NotImplementedException(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { throw new NotImplementedException(); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { throw new NotImplementedException(); }
		public static GameObject Find(string name) { throw new NotImplementedException(); }
		public static GameObject CreatePrimitive(PrimitiveType type) { throw new NotImplementedException(); }
	}
}
