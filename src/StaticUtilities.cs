using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Small helpers shared by the screens: activating an object through one of its components,
/// appending arrays to lists, copying a component from a blueprint, shuffled spot indices and
/// transform copies.
/// </summary>
public static class StaticUtilities
{
	public static void SetGameObjectActive(Component component, bool active)
	{
		component.gameObject.SetActive(active);
	}

	public static void Add<T>(List<T> list, T[] items)
	{
		list.AddRange(items);
	}

	/// <summary>
	/// Adds a component of type T to go and gives it the values of toCopy, the way Unity copies a
	/// serialized component: public and [SerializeField] fields (plus the public settable
	/// properties of the engine's own components, whose state lives in properties). Plain data
	/// held in those fields (arrays, lists, nested classes) is copied too, so the new component
	/// shares nothing with the original but references to Unity objects.
	/// </summary>
	public static T AddComponent<T>(GameObject go, T toCopy) where T : Component
	{
		T copy = go.AddComponent<T>();
		for (Type type = toCopy.GetType(); type != typeof(Component) && type != typeof(Object) && type != null; type = type.BaseType)
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (IsSerialized(field))
					field.SetValue(copy, CopyValue(field.GetValue(toCopy)));
			}
			if (type.Namespace != "UnityEngine")
				continue;
			foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
					property.SetValue(copy, CopyValue(property.GetValue(toCopy)));
			}
		}
		return copy;
	}

	static bool IsSerialized(FieldInfo field)
	{
		return !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && (field.IsPublic || field.IsDefined(typeof(SerializeField), false));
	}

	static object CopyValue(object value)
	{
		if (value == null || value is Object || value is string || value is Delegate || value.GetType().IsValueType)
			return value;
		Array array = value as Array;
		if (array != null)
		{
			Array arrayCopy = (Array)array.Clone();
			for (int i = 0; i < array.Length; i++)
				arrayCopy.SetValue(CopyValue(array.GetValue(i)), i);
			return arrayCopy;
		}
		IList list = value as IList;
		if (list != null)
		{
			IList listCopy = (IList)Activator.CreateInstance(value.GetType());
			foreach (object item in list)
				listCopy.Add(CopyValue(item));
			return listCopy;
		}
		object copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
		for (Type type = value.GetType(); type != typeof(object); type = type.BaseType)
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				field.SetValue(copy, IsSerialized(field) ? CopyValue(field.GetValue(value)) : field.GetValue(value));
		}
		return copy;
	}

	/// <summary>
	/// The whole numbers from min to max (both included) except the exceptions, in random order,
	/// each once.
	/// </summary>
	public static List<int> GetRandomNonRepeatingNumbers(int min, int max, int[] exceptions)
	{
		List<int> numbers = new List<int>();
		for (int n = min; n <= max; n++)
		{
			if (exceptions == null || Array.IndexOf(exceptions, n) < 0)
				numbers.Add(n);
		}
		for (int i = numbers.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			int swap = numbers[i];
			numbers[i] = numbers[j];
			numbers[j] = swap;
		}
		return numbers;
	}

	/// <summary>
	/// Puts target where source is: same world position and rotation, same scale.
	/// </summary>
	public static void CopyTransformValues(Transform target, Transform source)
	{
		target.position = source.position;
		target.rotation = source.rotation;
		target.localScale = source.localScale;
	}

	/// <summary>
	/// Zero position and rotation with unit scale; local (relative to the parent) or in the world.
	/// </summary>
	public static void ResetTransformValues(this Transform t, bool local)
	{
		if (local)
		{
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
		}
		else
		{
			t.position = Vector3.zero;
			t.rotation = Quaternion.identity;
		}
		t.localScale = Vector3.one;
	}
}
