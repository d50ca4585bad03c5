// Stand-in for Unity's Object: name, instance id, Unity-style null (a destroyed object equals null and is
// false), Instantiate (a deep copy of a GameObject hierarchy), Destroy, DontDestroyOnLoad, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		int id = --lastId;
		string _name = "";
		internal bool destroyed, dying;

		public virtual string name { get { return _name; } set { _name = value; } }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object other) { return (other == null || other is Object) && this == (Object)other; }
		public override int GetHashCode() { return id; }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object exists) { return Alive(exists); }
		public static bool operator ==(Object x, Object y)
		{
			if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
				return !Alive(x) && !Alive(y);
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }

		// Destroyed at the end of the frame (OnDisable, then OnDestroy); until then it still compares non-null.
		public static void Destroy(Object obj) { if (Alive(obj)) PlayerLoop.QueueDestroy(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null)
				go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		// The first component (or GameObject) of that type on an active object of the scene.
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in PlayerLoop.objects)
			{
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					return go;
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed)
						return c;
			}
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		// A copy of the whole GameObject (of a component: of its GameObject, returning the copied component), with
		// its children and components; component fields referring to objects inside the copied hierarchy refer to
		// their copies. The copy gets Awake/OnEnable once it is complete, like Unity's.
		public static Object Instantiate(Object original)
		{
			if (ReferenceEquals(original, null))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null)
			{
				// Objects other than GameObjects and components get a shallow MemberwiseClone in
				// this stub, so their arrays and lists stay shared with the original; Unity's
				// Instantiate copies their serialized fields into the clone.
				Object copy = (Object)original.MemberwiseClone();
				copy.id = --lastId;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			PlayerLoop.BeginDefer();
			GameObject clone;
			try
			{
				clone = CopyTree(source, null, map);
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields(pair.Key, pair.Value, map);
				clone.name = source.name + "(Clone)";
				clone.transform.localPosition = source.transform.position;
				clone.transform.localRotation = source.transform.rotation;
			}
			finally
			{
				PlayerLoop.EndDefer();
			}
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.activeSelfField = source.activeSelf;
			copy.tag = source.tag;
			copy.layer = source.layer;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null)
				copy.transform.Attach(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.ToArray())
				if (!(c is Transform) && !c.destroyed)
					map[c] = copy.AddComponent(c.GetType());
			foreach (Transform child in source.transform.children.ToArray())
				CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static readonly BindingFlags fieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				CopyDeclaredFields(t, source, copy, map, 0);
			if (source is Behaviour)
				((Behaviour)copy).enabledField = ((Behaviour)source).enabledField;
		}

		static void CopyDeclaredFields(Type t, object source, object copy, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in t.GetFields(fieldFlags))
			{
				object value;
				// Every field that is not readonly and not [NonSerialized] is copied, private ones
				// too; Unity copies only serialized fields (public or [SerializeField]), so
				// private unmarked fields of a Unity clone keep their initial values.
				if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && CopyValue(f.GetValue(source), map, depth, out value))
					f.SetValue(copy, value);
			}
		}

		// Unity objects are remapped into the copy, arrays, lists and [Serializable] classes are copied; other
		// references (dictionaries, delegates, ...) are not copied: the copy keeps its own initial value.
		static bool CopyValue(object value, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = value;
			if (value == null || value is string || value.GetType().IsValueType)
				return true;
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				if (map.TryGetValue(o, out mapped))
					result = mapped;
				return true;
			}
			Type type = value.GetType();
			if (value is Delegate || depth > 8)
				return false;
			Array array = value as Array;
			if (array != null)
			{
				// A multi-dimensional array is shared with the original in this stub; Unity does
				// not serialize such arrays, so there the copy keeps its own initial value.
				if (array.Rank != 1)
					return true;
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object element;
					copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1, out element) ? element : array.GetValue(i), i);
				}
				result = copy;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)value)
				{
					object element;
					copy.Add(CopyValue(e, map, depth + 1, out element) ? element : e);
				}
				result = copy;
				return true;
			}
			if (value is IEnumerable || !type.IsDefined(typeof(SerializableAttribute), false))
				return false;
			object instance = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				CopyDeclaredFields(t, value, instance, map, depth + 1);
			result = instance;
			return true;
		}
	}
}
