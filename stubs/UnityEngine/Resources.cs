// Stands in for the engine's Resources: Load reads a file below EngineHost.ResourcesPath. The path has
// no extension (a file with any extension matches; a path that names one works too) and letter case
// is not significant. Images load as Texture2D, sounds as AudioClip, anything else as TextAsset. A path
// with no file goes to EngineHost.ResourceHandler (prefabs); otherwise the result is null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> dicLoaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string strKey = path + "|" + systemTypeInstance.FullName;
			Object obj;
			if (dicLoaded.TryGetValue(strKey, out obj) && obj)
				return obj;
			string strFile = FindFile(path);
			if (strFile != null)
				obj = FromFile(strFile, systemTypeInstance);
			else if (EngineHost.ResourceHandler != null)
			{
				EngineHost.bBuildingAsset = true;
				try
				{
					obj = EngineHost.ResourceHandler(path, systemTypeInstance);
				}
				finally
				{
					EngineHost.bBuildingAsset = false;
				}
			}
			if (obj != null && !systemTypeInstance.IsInstanceOfType(obj))
				obj = null;
			if (obj != null)
				dicLoaded[strKey] = obj;
			return obj;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.bDone = true;
			return op;
		}

		internal static void Clear()
		{
			dicLoaded.Clear();
		}

		static Object FromFile(string strFile, Type type)
		{
			string strExt = Path.GetExtension(strFile).ToLowerInvariant();
			byte[] bytes = File.ReadAllBytes(strFile);
			Object obj;
			if (type != typeof(TextAsset) && (strExt == ".png" || strExt == ".jpg" || strExt == ".jpeg"))
			{
				Texture2D tex = new Texture2D(1, 1);
				tex.LoadImage(bytes);
				obj = tex;
			}
			else if (type != typeof(TextAsset) && (strExt == ".wav" || strExt == ".ogg" || strExt == ".mp3"))
				obj = new AudioClip { length = strExt == ".wav" ? WavLength(bytes) : 0f };
			else
				obj = new TextAsset(bytes);
			obj.name = Path.GetFileNameWithoutExtension(strFile);
			return obj;
		}

		// Seconds of a RIFF/WAVE file: the data chunk's size over the format's bytes per second.
		static float WavLength(byte[] b)
		{
			int iByteRate = 0;
			for (int i = 12; i >= 12 && i + 8 <= b.Length; i += 8 + BitConverter.ToInt32(b, i + 4) + (BitConverter.ToInt32(b, i + 4) & 1))
			{
				string strChunk = System.Text.Encoding.ASCII.GetString(b, i, 4);
				if (strChunk == "fmt " && i + 16 <= b.Length)
					iByteRate = BitConverter.ToInt32(b, i + 16);
				else if (strChunk == "data")
					return iByteRate > 0 ? BitConverter.ToInt32(b, i + 4) / (float)iByteRate : 0f;
				if (BitConverter.ToInt32(b, i + 4) < 0)
					break;
			}
			return 0f;
		}

		// Walks the path one part at a time, matching case-insensitively; the last part may omit the
		// extension.
		static string FindFile(string path)
		{
			string strDir = EngineHost.ResourcesPath;
			if (string.IsNullOrEmpty(strDir) || !Directory.Exists(strDir))
				return null;
			string[] parts = path.Replace('\\', '/').Trim('/').Split('/');
			for (int i = 0; i < parts.Length - 1; i++)
			{
				strDir = Match(Directory.GetDirectories(strDir), parts[i], false);
				if (strDir == null)
					return null;
			}
			string[] files = Directory.GetFiles(strDir);
			Array.Sort(files, StringComparer.Ordinal);
			return Match(files, parts[parts.Length - 1], false) ?? Match(files, parts[parts.Length - 1], true);
		}

		static string Match(string[] entries, string strName, bool bNoExtension)
		{
			string strFound = null;
			foreach (string e in entries)
			{
				string strEntry = bNoExtension ? Path.GetFileNameWithoutExtension(e) : Path.GetFileName(e);
				if (strEntry == strName)
					return e;
				if (strFound == null && string.Equals(strEntry, strName, StringComparison.OrdinalIgnoreCase))
					strFound = e;
			}
			return strFound;
		}
	}
}
