// Stands in for the engine's Application: level loads go to the host (EngineHost.LoadLevelHandler) at
// the end of the frame; data folders come from the host; links and quitting are only logged.
using System;

namespace UnityEngine
{
	public static class Application
	{
		internal static string strLevelName = "";
		internal static int iLevel;

		public static string loadedLevelName { get { return strLevelName; } }
		public static int loadedLevel { get { return iLevel; } }
		public static bool isLoadingLevel { get { return EngineHost.bLoading; } }
		public static bool isEditor { get { return false; } }
		public static string persistentDataPath { get { return Folder(EngineHost.PersistentDataPath); } }
		public static string temporaryCachePath { get { return Folder(System.IO.Path.Combine(EngineHost.PersistentDataPath, "Cache")); } }
		/// <summary>
		/// Always local-network reachability in this stub, whatever the real connection; the engine
		/// reports the device's actual state.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static ThreadPriority backgroundLoadingPriority { get; set; }

		// The engine's data folders always exist.
		static string Folder(string path)
		{
			System.IO.Directory.CreateDirectory(path);
			return path;
		}

		public static void LoadLevel(string name)
		{
			Load(name, false, null);
		}

		public static void LoadLevel(int index)
		{
			if (EngineHost.SceneNames != null && index >= 0 && index < EngineHost.SceneNames.Length)
				Load(EngineHost.SceneNames[index], false, null);
			else
				Debug.LogError("Level " + index + " couldn't be loaded because it is not in the scene list.");
		}

		public static void LoadLevelAdditive(string name)
		{
			Load(name, true, null);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			Load(name, true, op);
			return op;
		}

		static void Load(string name, bool bAdditive, AsyncOperation op)
		{
			if (EngineHost.LoadLevelHandler == null || (EngineHost.SceneNames != null && Array.IndexOf(EngineHost.SceneNames, name) < 0))
				Debug.LogError("Level '" + name + "' couldn't be loaded because it is not in the scene list.");
			else
				EngineHost.QueueLoad(name, bAdditive, op);
		}

		// Sends OnApplicationQuit to every script, then PlayerPrefs are saved and EngineHost.QuitRequested is set.
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			EngineHost.SendToAll("OnApplicationQuit");
			PlayerPrefs.Save();
			EngineHost.QuitRequested = true;
		}

		public static void OpenURL(string url)
		{
			// The link is only logged here; the engine opens it in the device's browser.
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void ExternalEval(string script)
		{
			Debug.Log("Application.ExternalEval: " + script);
		}

		public static AsyncOperation RequestUserAuthorization(UserAuthorization mode)
		{
			// Finished at once without asking anything, unlike the engine, which asks the user
			// first.
			AsyncOperation op = new AsyncOperation();
			op.bDone = true;
			return op;
		}
	}
}
