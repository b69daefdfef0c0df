// Stands in for the engine's PlayerPrefs: typed values kept in the file PlayerPrefs.txt in
// Application.persistentDataPath, one "type<TAB>key<TAB>value" line each, written by Save.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, KeyValuePair<char, string>> dicValues;

		static string FilePath { get { return Path.Combine(EngineHost.PersistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, KeyValuePair<char, string>> Values
		{
			get
			{
				if (dicValues == null)
				{
					dicValues = new Dictionary<string, KeyValuePair<char, string>>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							string[] a = line.Split('\t');
							if (a.Length == 3 && a[0].Length == 1)
								dicValues[Unescape(a[1])] = new KeyValuePair<char, string>(a[0][0], Unescape(a[2]));
						}
				}
				return dicValues;
			}
		}

		internal static void Unload()
		{
			dicValues = null;
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}

		static string Get(string key, char type)
		{
			KeyValuePair<char, string> v;
			return Values.TryGetValue(key, out v) && v.Key == type ? v.Value : null;
		}

		public static int GetInt(string key, int defaultValue)
		{
			string s = Get(key, 'i');
			return s == null ? defaultValue : int.Parse(s, CultureInfo.InvariantCulture);
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string s = Get(key, 'f');
			return s == null ? defaultValue : float.Parse(s, CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static string GetString(string key, string defaultValue)
		{
			return Get(key, 's') ?? defaultValue;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = new KeyValuePair<char, string>('i', value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value)
		{
			Values[key] = new KeyValuePair<char, string>('f', value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static void SetString(string key, string value)
		{
			Values[key] = new KeyValuePair<char, string>('s', value ?? "");
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
		}

		public static void DeleteAll()
		{
			Values.Clear();
		}

		/// <summary>
		/// Values reach PlayerPrefs.txt only through this call, which rewrites every key; the
		/// engine also writes preferences to disk by itself when the application quits.
		/// </summary>
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, KeyValuePair<char, string>> pair in Values)
				lines.Add(pair.Value.Key + "\t" + Escape(pair.Key) + "\t" + Escape(pair.Value.Value));
			Directory.CreateDirectory(EngineHost.PersistentDataPath);
			File.WriteAllLines(FilePath, lines);
		}
	}
}
