// Stand-in for Unity's Component and Behaviour: the link to the GameObject, GetComponent* forwarding, enabled.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Part of Unity's Component only: BroadcastMessage, TryGetComponent and SendMessageUpwards are
	/// missing.
	/// </summary>
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		/// <summary>
		/// Without a GameObject, transform gives null; in Unity every component has one.
		/// </summary>
		public Transform transform { get { return gameObject != null ? gameObject.transform : null; } }
		public override string name
		{
			get { return gameObject != null ? gameObject.name : base.name; }
			set { if (gameObject != null) gameObject.name = value; else base.name = value; }
		}
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return gameObject.GetComponentsInParent<T>(includeInactive); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
	}

	/// <summary>
	/// Unlike Unity's Behaviour, there is no isActiveAndEnabled.
	/// </summary>
	public class Behaviour : Component
	{
		internal bool enabledField = true;

		// Enabling or disabling a MonoBehaviour of an active object sends OnEnable or OnDisable.
		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value)
					return;
				enabledField = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && mb.awoken && !destroyed && gameObject.activeInHierarchy)
				{
					if (value)
						PlayerLoop.Enable(mb);
					else
						PlayerLoop.Send(mb, "OnDisable");
				}
			}
		}
	}
}
