// Stand-in for Unity's PlayerPrefs: typed values kept in one plain text file (a line per key:
// key TAB type TAB value, with \\, \t, \n and \r escaped), written on every change. The file is the one named
// by the environment variable UNITY_PLAYERPREFS (read again on each access), else PlayerPrefs.txt in the
// working directory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedPath;

		static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
				return string.IsNullOrEmpty(path) ? "PlayerPrefs.txt" : path;
			}
		}

		// Values as "i:5", "f:0.5" or "s:text", read from the file when first needed or when the file changes.
		static Dictionary<string, string> Values
		{
			get
			{
				string path = FilePath;
				if (values == null || path != loadedPath)
				{
					values = new Dictionary<string, string>();
					loadedPath = path;
					if (File.Exists(path))
						foreach (string line in File.ReadAllLines(path))
						{
							string[] parts = line.Split('\t');
							if (parts.Length == 3)
								values[Unescape(parts[0])] = parts[1] + ":" + Unescape(parts[2]);
						}
				}
				return values;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v = Get(key, "i");
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			string v = Get(key, "f");
			return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture);
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, "s") ?? defaultValue; }

		public static void SetInt(string key, int value) { Set(key, "i", value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "f", value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s", value ?? ""); }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key)
		{
			if (Values.Remove(key))
				Write();
		}
		public static void DeleteAll()
		{
			Values.Clear();
			Write();
		}
		public static void Save() { Write(); }

		static string Get(string key, string type)
		{
			string v;
			return Values.TryGetValue(key, out v) && v.StartsWith(type + ":") ? v.Substring(2) : null;
		}

		static void Set(string key, string type, string value)
		{
			Values[key] = type + ":" + value;
			Write();
		}

		static void Write()
		{
			Dictionary<string, string> all = Values;
			File.WriteAllText(loadedPath, string.Concat(all.Select(p => Escape(p.Key) + "\t" + p.Value.Substring(0, 1) + "\t" + Escape(p.Value.Substring(2)) + "\n")));
		}

		// The next access reads the file again (a new run of the program).
		internal static void Reload() { values = null; }

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					c = n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
