using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Marks a static method that builds a scene's objects, as Unity would load them from the scene file.
[AttributeUsage(AttributeTargets.Method)]
public class SceneAttribute : Attribute
{
	public readonly string name;
	public SceneAttribute(string name) { this.name = name; }
}

// Marks a static method that adds its part of a scene's objects after that scene's [Scene] builder.
[AttributeUsage(AttributeTargets.Method)]
public class ScenePartAttribute : Attribute
{
	public readonly string name;
	public ScenePartAttribute(string name) { this.name = name; }
}

// Marks a static method that builds a prefab for Resources.Load; it may take the path as its argument.
[AttributeUsage(AttributeTargets.Method)]
public class PrefabAttribute : Attribute
{
	public readonly string[] paths;
	public PrefabAttribute(params string[] paths) { this.paths = paths; }
}

public static partial class Scenes
{
	// Registers every [Scene] builder and [Prefab] factory of this program with the engine stand-in.
	public static void RegisterAll()
	{
		MethodInfo[] methods = typeof(Scenes).Assembly.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).OrderBy(m => m.DeclaringType.Name + "." + m.Name).ToArray();
		foreach (MethodInfo m in methods)
		{
			SceneAttribute scene = m.GetCustomAttribute<SceneAttribute>();
			if (scene != null)
			{
				MethodInfo[] parts = methods.Where(p => string.Equals(p.GetCustomAttribute<ScenePartAttribute>()?.name, scene.name, StringComparison.OrdinalIgnoreCase)).ToArray();
				PlayerLoop.RegisterScene(scene.name, () =>
				{
					m.Invoke(null, null);
					foreach (MethodInfo part in parts)
						part.Invoke(null, null);
				});
			}
			PrefabAttribute prefab = m.GetCustomAttribute<PrefabAttribute>();
			if (prefab != null)
				foreach (string path in prefab.paths)
					PlayerLoop.RegisterPrefab(path, () => (GameObject)m.Invoke(null, m.GetParameters().Length == 1 ? new object[] { path } : null));
		}
	}

	// ---- the objects the builders make ----

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		if (parent != null)
			child.transform.SetParent(parent.transform, false);
		return child;
	}

	public static UILabel Label(GameObject parent, string name, string text = null)
	{
		UILabel label = Child(parent, name).AddComponent<UILabel>();
		if (text != null)
			label.text = text;
		return label;
	}

	// An NGUI button: a collider for the tap and a UIButton whose onClick runs the handler.
	public static UIButton Button(GameObject parent, string name, EventDelegate.Callback onClick)
	{
		return Button(Child(parent, name), onClick);
	}

	public static UIButton Button(GameObject buttonObject, EventDelegate.Callback onClick)
	{
		buttonObject.AddComponent<BoxCollider>();
		UIButton button = buttonObject.AddComponent<UIButton>();
		button.onClick.Add(new EventDelegate(onClick));
		return button;
	}

	// A popup the menu fades in and out (a widget at its root), closed at first.
	public static GameObject Popup(string name)
	{
		GameObject popup = new GameObject(name);
		popup.SetActive(false);
		popup.AddComponent<UIWidget>();
		return popup;
	}
}
