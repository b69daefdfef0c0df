// Stands in for the engine's GameObject: a named node holding components, one of which is its Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> listComponents = new List<Component>();
		internal bool bActiveSelf = true;
		internal bool bAsset;				// a prefab loaded through Resources: outside the scene
		internal bool bDontDestroyOnLoad;
		readonly Transform trans;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			bAsset = EngineHost.bBuildingAsset;
			trans = new Transform();
			trans.go = this;
			listComponents.Add(trans);
			if (!bAsset)
				EngineHost.listObjects.Add(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
				AddComponent(t);
		}

		public Transform transform { get { return trans; } }
		public bool activeSelf { get { return bActiveSelf; } }

		// The engine's old flag: reads whether it is active in the hierarchy, sets activeSelf.
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public bool activeInHierarchy
		{
			get { return !bAsset && !bDestroyed && bActiveSelf && (trans.tParent == null || trans.tParent.go.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (bActiveSelf == value)
				return;
			bool bWas = activeInHierarchy;
			bActiveSelf = value;
			if (bWas != activeInHierarchy)
				EngineHost.Activate(this, !bWas);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = EngineHost.Create(this, type);
			if (c is MonoBehaviour && activeInHierarchy)
				EngineHost.Wake((MonoBehaviour)c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in listComponents)
				if (c is T)
					return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in listComponents)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in listComponents)
				if (c is T)
					list.Add((T)(object)c);
			return list.ToArray();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SendMessage(string methodName)
		{
			EngineHost.SendMessage(this, methodName, null, false);
		}

		public void SendMessage(string methodName, object value)
		{
			EngineHost.SendMessage(this, methodName, value, true);
		}

		// A plain name finds any active object so named; a path "a/b/c" matches c whose parents are b
		// then a, and a leading '/' requires a to be a root.
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in EngineHost.listObjects.ToArray())
			{
				if (go.bDestroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1])
					continue;
				Transform t = go.trans;
				int i = parts.Length - 2;
				for (; i >= 0; i--)
				{
					t = t.tParent;
					if (t == null || t.go.name != parts[i])
						break;
				}
				if (i < 0 && (!name.StartsWith("/") || t.tParent == null))
					return go;
			}
			return null;
		}

		// Instantiate of a GameObject or Component: copies the whole object tree. The copy is a root
		// with the original's world position and rotation, its components' fields copied (references
		// into the copied tree point at the copies), and is woken once complete.
		internal static Object Clone(Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).go;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool bAsset = EngineHost.bBuildingAsset;
			EngineHost.bBuildingAsset = false;
			GameObject dst;
			try
			{
				dst = CloneObjects(src, null, map);
			}
			finally
			{
				EngineHost.bBuildingAsset = bAsset;
			}
			dst.name = src.name + "(Clone)";
			dst.transform.localPosition = src.transform.position;
			dst.transform.localRotation = src.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			if (dst.activeInHierarchy)
				EngineHost.Activate(dst, true);
			return map[original];
		}

		static GameObject CloneObjects(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name);
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.bActiveSelf = src.bActiveSelf;
			map[src] = dst;
			map[src.transform] = dst.transform;
			if (parent != null)
			{
				dst.transform.tParent = parent;
				parent.listChildren.Add(dst.transform);
			}
			dst.transform.localPosition = src.transform.localPosition;
			dst.transform.localRotation = src.transform.localRotation;
			dst.transform.localScale = src.transform.localScale;
			foreach (Component c in src.listComponents)
				if (!(c is Transform))
				{
					Component copy = EngineHost.Create(dst, c.GetType());
					if (c is Behaviour)
						((Behaviour)copy).bEnabled = ((Behaviour)c).bEnabled;
					map[c] = copy;
				}
			foreach (Transform child in src.transform.listChildren)
				CloneObjects(child.go, dst.transform, map);
			return dst;
		}

		// A script's public fields are copied as the engine serializes them; an engine component's
		// fields are all copied.
		static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
		{
			bool bScript = src is MonoBehaviour;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					// Only public fields reach a script's clone here, so a private field marked
					// SerializeField keeps its constructed value. Unity's Instantiate copies such
					// fields too.
					if (!bScript)
						f.SetValue(dst, Remap(f.GetValue(src), map));
					else if (f.IsPublic && Serializable(f.FieldType))
						f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
				}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			Object copy;
			return o != null && map.TryGetValue(o, out copy) ? copy : v;
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serializable(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType || t.IsPointer)
				return false;
			return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int iDepth)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum)
				return v;
			if (v is Object)
				return Remap(v, map);
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++)
					a.SetValue(CopyValue(a.GetValue(i), map, iDepth), i);
				return a;
			}
			if (v is IList)
			{
				IList list = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v)
					list.Add(CopyValue(e, map, iDepth));
				return list;
			}
			if (v.GetType().IsValueType || iDepth >= 7)
				return v;
			object copy = v.GetType().GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(v.GetType()) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
			foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType))
					f.SetValue(copy, CopyValue(f.GetValue(v), map, iDepth + 1));
			return copy;
		}
	}
}
