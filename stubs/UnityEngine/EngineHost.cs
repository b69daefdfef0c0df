// The engine's own frame loop and scene bookkeeping, driven by the host program (and by tests):
// the host sets the screen, the data folders and the scene builder, queues input and calls Step
// once per frame. This has no counterpart in the engine's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		// Application.LoadLevel and its kin call this with (sceneName, additive) at the end of the
		// frame; the host builds that scene's objects.
		public static Action<string, bool> LoadLevelHandler;
		// Resources.Load calls this for a path with no file (a prefab, say). GameObjects created during
		// the call are assets: outside the scene, without Awake, until Instantiate copies them.
		public static Func<string, Type, Object> ResourceHandler;
		// The build's scene list: Application.LoadLevel(index) and loadedLevel use it.
		public static string[] SceneNames;
		// Set by Application.Quit.
		public static bool QuitRequested { get; internal set; }

		static string strPersistentDataPath;
		public static string PersistentDataPath
		{
			get { return strPersistentDataPath ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "engine-data"); }
			set { strPersistentDataPath = value; PlayerPrefs.Unload(); }
		}

		public static string ResourcesPath { get; set; }

		internal static readonly List<GameObject> listObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> listBehaviours = new List<MonoBehaviour>();
		static readonly List<Object> listDestroy = new List<Object>();
		static readonly List<Coroutine> listCoroutines = new List<Coroutine>();
		static readonly List<Invocation> listInvokes = new List<Invocation>();
		static readonly List<KeyValuePair<string, bool>> listLoads = new List<KeyValuePair<string, bool>>();
		static readonly List<AsyncOperation> listLoadOps = new List<AsyncOperation>();
		static readonly Dictionary<(Type, string, int), MethodInfo> dicMethods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static bool bBuildingAsset;

		sealed class Invocation
		{
			public MonoBehaviour mb;
			public string strMethod;
			public double dTime;
			public float fRepeat;
		}

		public static void SetScreen(int width, int height)
		{
			Screen.iWidth = width;
			Screen.iHeight = height;
		}

		public static void QueueTouch(Touch touch)
		{
			Input.listQueuedTouches.Add(touch);
		}

		public static void QueueKey(KeyCode key)
		{
			Input.setQueuedKeys.Add(key);
		}

		// The device shaken this frame: gravity times fForce.
		public static void QueueShake(float fForce)
		{
			Input.vQueuedAcceleration = new Vector3(0f, 0f, -fForce);
		}

		// The device tilted this frame: fSide of gravity to the right (less than 0: to the left).
		public static void QueueTilt(float fSide)
		{
			Input.vQueuedAcceleration = new Vector3(fSide, 0f, -1f);
		}

		// One frame: Start, FixedUpdate (as often as fixedDeltaTime fits the game time that passed),
		// Update, Invoke calls, coroutines, LateUpdate, OnGUI, pending Destroys, then level loads.
		public static void Step(float fDeltaTime)
		{
			Time.Advance(fDeltaTime);
			Input.BeginFrame();
			StartPass();
			while (Time.fixedDeltaTime > 0f && Time.dFixedTime + Time.fixedDeltaTime <= Time.dTime + 1e-6)
			{
				Time.dFixedTime += Time.fixedDeltaTime;
				Time.bInFixed = true;
				Pass("FixedUpdate");
				Time.bInFixed = false;
				StartPass();
			}
			Pass("Update");
			RunInvokes();
			RunCoroutines();
			StartPass();
			Pass("LateUpdate");
			Pass("OnGUI");
			FlushDestroys();
			RunLoads();
		}

		public static void Reset()
		{
			listLoads.Clear();
			listLoadOps.Clear();
			foreach (GameObject go in listObjects.ToArray())
				if (go.transform.tParent == null)
					DestroyNow(go);
			listObjects.Clear();
			listBehaviours.Clear();
			listDestroy.Clear();
			listCoroutines.Clear();
			listInvokes.Clear();
			LoadLevelHandler = null;
			ResourceHandler = null;
			SceneNames = null;
			QuitRequested = false;
			bBuildingAsset = false;
			Application.strLevelName = "";
			Application.iLevel = 0;
			Time.Reset();
			Input.Reset();
			Resources.Clear();
			PlayerPrefs.Unload();
		}

		static bool Live(MonoBehaviour mb)
		{
			return !mb.bDestroyed && mb.bAwoken && mb.bEnabled && mb.go.activeInHierarchy;
		}

		static void StartPass()
		{
			foreach (MonoBehaviour mb in listBehaviours.ToArray())
				if (!mb.bStarted && Live(mb))
				{
					mb.bStarted = true;
					Call(mb, "Start");
				}
		}

		static void Pass(string strMethod)
		{
			foreach (MonoBehaviour mb in listBehaviours.ToArray())
				if (mb.bStarted && Live(mb))
					Call(mb, strMethod);
		}

		// Calls a lifecycle method the script declares without parameters; exceptions are logged.
		internal static void Call(MonoBehaviour mb, string strMethod, params object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), strMethod, args.Length);
			if (m != null)
				Invoke(m, mb, args.Length == 0 ? null : args);
		}

		static void Invoke(MethodInfo m, object target, object[] args)
		{
			try
			{
				m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		// The script's own method of that name and parameter count (any visibility, nearest class
		// first), not one of the engine's base classes. Cached per type.
		internal static MethodInfo FindMethod(Type type, string strMethod, int iParams)
		{
			MethodInfo found;
			if (dicMethods.TryGetValue((type, strMethod, iParams), out found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == strMethod && m.GetParameters().Length == iParams && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
			dicMethods[(type, strMethod, iParams)] = found;
			return found;
		}

		// Creates a component on go without waking it.
		internal static Component Create(GameObject go, Type type)
		{
			Component c;
			Component.goPending = go;
			try
			{
				c = (Component)Activator.CreateInstance(type, true);
			}
			finally
			{
				Component.goPending = null;
			}
			c.go = go;
			go.listComponents.Add(c);
			if (c is MonoBehaviour && !go.bAsset)
				listBehaviours.Add((MonoBehaviour)c);
			return c;
		}

		// Awake, then OnEnable if enabled: what the engine does when a script first becomes active.
		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.bAwoken)
			{
				mb.bAwoken = true;
				Call(mb, "Awake");
			}
			if (mb.bEnabled && !mb.bDestroyed && mb.go.activeInHierarchy)
				Call(mb, "OnEnable");
		}

		// go and its active children became active (or inactive) in the hierarchy.
		internal static void Activate(GameObject go, bool bActive)
		{
			foreach (Component c in go.listComponents.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.bDestroyed)
					continue;
				if (bActive)
					Wake(mb);
				else if (mb.bAwoken)
				{
					StopCoroutines(mb, null);
					if (mb.bEnabled)
						Call(mb, "OnDisable");
				}
			}
			foreach (Transform child in go.transform.listChildren.ToArray())
				if (child.go.bActiveSelf)
					Activate(child.go, bActive);
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (mb.bAwoken && !mb.bDestroyed && mb.go.activeInHierarchy)
				Call(mb, mb.bEnabled ? "OnEnable" : "OnDisable");
		}

		internal static void SendMessage(GameObject go, string strMethod, object value, bool bArg)
		{
			if (!go.activeInHierarchy)
				return;
			bool bReceived = false;
			foreach (Component c in go.listComponents.ToArray())
			{
				if (!(c is MonoBehaviour) || c.bDestroyed)
					continue;
				MethodInfo m = bArg ? FindMethod(c.GetType(), strMethod, 1) : null;
				if (m != null && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
					Invoke(m, c, new object[] { value });
				else if ((m = FindMethod(c.GetType(), strMethod, 0)) != null)
					Invoke(m, c, null);
				else
					continue;
				bReceived = true;
			}
			if (!bReceived)
				Debug.LogError("SendMessage " + strMethod + " has no receiver!");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string strMethod)
		{
			if (routine == null)
				return null;
			if (mb.bDestroyed || !mb.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.owner = mb;
			co.strMethod = strMethod;
			co.stack.Push(routine);
			listCoroutines.Add(co);
			co.Advance();
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb, string strMethod)
		{
			foreach (Coroutine co in listCoroutines)
				if (co.owner == (object)mb && (strMethod == null || co.strMethod == strMethod))
					co.bDone = true;
		}

		// Repeats while a coroutine went on, so one waiting for another that just ended goes on too.
		static void RunCoroutines()
		{
			for (bool bAny = true; bAny; )
			{
				bAny = false;
				foreach (Coroutine co in listCoroutines.ToArray())
				{
					if (co.owner.bDestroyed)
						co.bDone = true;
					if (!co.bDone && co.Ready())
					{
						co.Advance();
						bAny = true;
					}
				}
			}
			listCoroutines.RemoveAll(co => co.bDone);
		}

		internal static void AddInvoke(MonoBehaviour mb, string strMethod, float fTime, float fRepeat)
		{
			listInvokes.Add(new Invocation { mb = mb, strMethod = strMethod, dTime = Time.dTime + fTime, fRepeat = fRepeat });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string strMethod)
		{
			listInvokes.RemoveAll(iv => iv.mb == (object)mb && (strMethod == null || iv.strMethod == strMethod));
		}

		static void RunInvokes()
		{
			foreach (Invocation iv in listInvokes.ToArray())
			{
				if (iv.mb.bDestroyed)
				{
					listInvokes.Remove(iv);
					continue;
				}
				if (Time.dTime < iv.dTime - 1e-6 || !listInvokes.Contains(iv))
					continue;
				if (iv.fRepeat < 0f)
					listInvokes.Remove(iv);
				else
					iv.dTime += Math.Max(iv.fRepeat, 0f);
				MethodInfo m = FindMethod(iv.mb.GetType(), iv.strMethod, 0);
				if (m == null)
					Debug.LogError("Trying to Invoke method: " + iv.mb.GetType().Name + "." + iv.strMethod + " couldn't be called.");
				else
					Invoke(m, iv.mb, null);
			}
		}

		internal static void Destroy(Object obj, bool bImmediate)
		{
			if (!obj)
				return;
			if (bImmediate)
				DestroyNow(obj);
			else if (!listDestroy.Contains(obj))
				listDestroy.Add(obj);
		}

		static void FlushDestroys()
		{
			while (listDestroy.Count > 0)
			{
				Object[] objs = listDestroy.ToArray();
				listDestroy.Clear();
				foreach (Object obj in objs)
					DestroyNow(obj);
			}
			listObjects.RemoveAll(go => go.bDestroyed);
			listBehaviours.RemoveAll(mb => mb.bDestroyed);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.bDestroyed)
				return;
			if (obj is GameObject)
			{
				GameObject go = (GameObject)obj;
				if (go.activeInHierarchy)
					Activate(go, false);
				DestroyTree(go);
				Transform parent = go.transform.tParent;
				if (parent != null)
					parent.listChildren.Remove(go.transform);
			}
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not allowed.");
			else if (obj is Component)
			{
				Component c = (Component)obj;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.bAwoken && mb.bEnabled && mb.go.activeInHierarchy)
				{
					StopCoroutines(mb, null);
					Call(mb, "OnDisable");
				}
				Finish(c);
				c.go.listComponents.Remove(c);
			}
			else
				obj.bDestroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.listComponents.ToArray())
				Finish(c);
			go.bDestroyed = true;
			foreach (Transform child in go.transform.listChildren.ToArray())
				DestroyTree(child.go);
		}

		static void Finish(Component c)
		{
			if (c.bDestroyed)
				return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutines(mb, null);
				CancelInvoke(mb, null);
				if (mb.bAwoken)
					Call(mb, "OnDestroy");
			}
			c.bDestroyed = true;
		}

		internal static void QueueLoad(string strName, bool bAdditive, AsyncOperation op)
		{
			listLoads.Add(new KeyValuePair<string, bool>(strName, bAdditive));
			listLoadOps.Add(op);
		}

		internal static bool bLoading { get { return listLoads.Count > 0; } }

		// A non-additive load first destroys every object not kept by DontDestroyOnLoad.
		static void RunLoads()
		{
			while (listLoads.Count > 0)
			{
				KeyValuePair<string, bool> load = listLoads[0];
				AsyncOperation op = listLoadOps[0];
				if (!load.Value)
				{
					foreach (GameObject go in listObjects.ToArray())
						if (go.transform.tParent == null && !go.bDontDestroyOnLoad)
							DestroyNow(go);
					FlushDestroys();
				}
				Application.strLevelName = load.Key;
				Application.iLevel = SceneNames == null ? 0 : Math.Max(0, Array.IndexOf(SceneNames, load.Key));
				try
				{
					LoadLevelHandler(load.Key, load.Value);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
				listLoads.RemoveAt(0);
				listLoadOps.RemoveAt(0);
				if (op != null)
					op.bDone = true;
				foreach (MonoBehaviour mb in listBehaviours.ToArray())
					if (!mb.bDestroyed && mb.bAwoken && mb.go.activeInHierarchy)
					{
						MethodInfo m = FindMethod(mb.GetType(), "OnLevelWasLoaded", 0);
						if (m != null)
							Invoke(m, mb, null);
						else if ((m = FindMethod(mb.GetType(), "OnLevelWasLoaded", 1)) != null)
							Invoke(m, mb, new object[] { Application.iLevel });
					}
			}
		}

		// The device sends the app to the background (true) or brings it back (false).
		public static void ApplicationPause(bool bPause)
		{
			SendToAll("OnApplicationPause", bPause);
		}

		// The engine's message to every script on an active object, with its arguments.
		internal static void SendToAll(string strMethod, params object[] args)
		{
			foreach (MonoBehaviour mb in listBehaviours.ToArray())
				if (!mb.bDestroyed && mb.bAwoken && mb.go.activeInHierarchy)
					Call(mb, strMethod, args);
		}
	}
}
