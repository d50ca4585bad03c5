// Stand-in for Unity's Resources and the assets it loads (TextAsset, Sprite, Texture2D, AudioClip): text from
// the files under Resources.root, GameObjects from the prefab factories the host registers, and blank
// placeholders for art and sound (not in this repository).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Resources
	{
		static string _root;
		internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		internal static readonly Dictionary<string, GameObject> prefabCache = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Object> assetCache = new Dictionary<string, Object>();

		// The folder holding the text assets: by default Resources/ beside the program.
		public static string root
		{
			get { return _root ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
			set { _root = value; }
		}

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			if (type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = LoadPrefab(path);
				if (prefab != null)
					return type.IsInstanceOfType(prefab) ? prefab : prefab.GetComponent(type);
			}
			string key = type.Name + ":" + path;
			Object asset;
			if (assetCache.TryGetValue(key, out asset))
				return asset;
			if (type.IsAssignableFrom(typeof(TextAsset)))
				asset = LoadText(path);
			else if (type == typeof(Sprite))
				asset = new Sprite { name = LastPart(path), texture = new Texture2D(100, 100) { name = LastPart(path) }, rect = new Rect(0f, 0f, 100f, 100f) };
			else if (type == typeof(Texture2D))
				asset = new Texture2D(100, 100) { name = LastPart(path) };
			else if (type == typeof(AudioClip))
				asset = new AudioClip { name = LastPart(path) };
			if (asset != null)
				assetCache[key] = asset;
			return asset;
		}

		static string LastPart(string path) { return path.Substring(path.LastIndexOf('/') + 1); }

		// The prefab asset, built once by its factory; the objects made meanwhile are assets, not scene objects.
		static GameObject LoadPrefab(string path)
		{
			GameObject prefab;
			if (prefabCache.TryGetValue(path, out prefab))
				return prefab;
			Func<GameObject> factory;
			if (!prefabs.TryGetValue(path, out factory))
				return null;
			PlayerLoop.buildingAsset++;
			try
			{
				prefab = factory();
			}
			catch (Exception e)
			{
				PlayerLoop.LogException(e);
			}
			finally
			{
				PlayerLoop.buildingAsset--;
			}
			prefabCache[path] = prefab;
			return prefab;
		}

		static TextAsset LoadText(string path)
		{
			if (!Directory.Exists(root))
				return null;
			string file = Directory.GetFiles(root, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
				.FirstOrDefault(f => !f.EndsWith(".meta") && string.Equals(Path.ChangeExtension(Path.GetRelativePath(root, f), null).Replace('\\', '/'), path, StringComparison.OrdinalIgnoreCase));
			return file == null ? null : new TextAsset { name = LastPart(path), text = File.ReadAllText(file) };
		}

		internal static void Clear()
		{
			prefabs.Clear();
			prefabCache.Clear();
			assetCache.Clear();
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public override string ToString() { return text; }
	}

	public class Texture2D : Object
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
		public int width { get; private set; }
		public int height { get; private set; }
	}

	public class Sprite : Object
	{
		public Rect rect { get; internal set; }
		public Texture2D texture { get; internal set; }
		/// <summary>
		/// The pivot and pixelsPerUnit arguments are ignored here, whereas Unity's Sprite.Create
		/// keeps them on the sprite.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return new Sprite { texture = texture, rect = rect }; }
	}

	public class AudioClip : Object
	{
	}
}
