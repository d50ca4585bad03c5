// Stand-in for Unity's GameObject: components, active state through the hierarchy (Awake on first activation,
// OnEnable/OnDisable), tag, layer, Find (active objects only), CreatePrimitive, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		readonly Transform _transform;
		internal bool activeSelfField = true;
		internal bool isAsset, pendingAwake, dontDestroyOnLoad;

		public GameObject() : this("New Game Object") { }

		// A scene object, or a prefab asset when made by a prefab factory (Resources.Load).
		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform.gameObject = this;
			components.Add(_transform);
			isAsset = PlayerLoop.buildingAsset > 0;
			if (!isAsset)
				PlayerLoop.Register(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted here, whereas Unity throws when a tag is set to a name that is
		/// not defined in its tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool CompareTag(string tag) { return this.tag == tag; }

		public bool activeSelf { get { return activeSelfField; } }
		// Active itself and through its parents (prefab assets never are).
		public bool activeInHierarchy { get { return !isAsset && !destroyed && activeChain; } }
		internal bool activeChain { get { return activeSelfField && (_transform.parent == null || _transform.parent.gameObject.activeChain); } }

		public void SetActive(bool value)
		{
			if (activeSelfField != value && !destroyed)
				ChangeActivation(() => activeSelfField = value);
		}

		// Runs the change, then sends Awake/OnEnable or OnDisable to each object of the hierarchy whose
		// activeInHierarchy it changed.
		internal void ChangeActivation(Action change)
		{
			List<GameObject> all = new List<GameObject>();
			Collect(all, true);
			bool[] was = new bool[all.Count];
			for (int i = 0; i < all.Count; i++)
				was[i] = all[i].activeInHierarchy;
			change();
			for (int i = 0; i < all.Count; i++)
			{
				bool now = all[i].activeInHierarchy;
				if (now && !was[i])
					PlayerLoop.Activated(all[i], false);
				else if (!now && was[i])
					PlayerLoop.Deactivated(all[i]);
			}
		}

		// This object and its descendants, depth first (the inactive ones too, or only the active ones).
		internal void Collect(List<GameObject> list, bool includeInactive)
		{
			if (!includeInactive && !activeChain)
				return;
			list.Add(this);
			foreach (Transform child in _transform.children)
				child.gameObject.Collect(list, includeInactive);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !isAsset)
				PlayerLoop.Added(mb);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T)
					return (T)(object)c;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			GetComponents(list);
			return list.ToArray();
		}
		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			foreach (Component c in components)
				if (c is T)
					results.Add((T)(object)c);
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<GameObject> all = new List<GameObject>();
			Collect(all, includeInactive);
			List<T> found = new List<T>();
			foreach (GameObject go in all)
				foreach (Component c in go.components)
					if (c is T)
						found.Add((T)(object)c);
			return found.ToArray();
		}
		public T GetComponentInParent<T>()
		{
			T[] all = GetComponentsInParent<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			for (Transform t = _transform; t != null; t = t.parent)
				if (includeInactive || t.gameObject.activeChain)
					foreach (Component c in t.gameObject.components)
						if (c is T)
							found.Add((T)(object)c);
			return found.ToArray();
		}

		// Calls the method of that name (private ones too) on every MonoBehaviour of this active object.
		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			if (!activeInHierarchy)
				return;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed)
					continue;
				System.Reflection.MethodInfo m = (value != null ? PlayerLoop.FindMethod(mb.GetType(), methodName, 1) : null) ?? PlayerLoop.FindMethod(mb.GetType(), methodName, 0);
				// When no component has the method, this stub does nothing, whereas Unity's
				// SendMessage logs an error by default.
				if (m != null)
					PlayerLoop.Call(m, mb, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
		}

		// An active object by name, or by path "A/B/C" (A anywhere in the scene, B its child, ...).
		public static GameObject Find(string name)
		{
			bool rootOnly = name.StartsWith("/");
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in PlayerLoop.objects)
			{
				if (go.name != first || !go.activeInHierarchy || (rootOnly && go.transform.parent != null))
					continue;
				if (slash < 0)
					return go;
				Transform t = go.transform.Find(path.Substring(slash + 1));
				if (t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			return null;
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = "Default-Material" };
			// Here every primitive other than a sphere gets a CapsuleCollider and none gets a
			// MeshFilter, whereas Unity gives a cube a BoxCollider, a plane or quad a
			// MeshCollider, and every primitive a MeshFilter.
			if (type == PrimitiveType.Sphere)
				go.AddComponent<SphereCollider>();
			else
				go.AddComponent<CapsuleCollider>();
			return go;
		}
	}
}
