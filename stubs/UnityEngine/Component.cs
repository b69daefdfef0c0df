// Stands in for the engine's Component: something attached to a GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal static GameObject goPending;		// set while AddComponent constructs the component
		internal GameObject go;

		public Component()
		{
			go = goPending;
		}

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }

		public override string name
		{
			get { return go.name; }
			set { go.name = value; }
		}

		public T GetComponent<T>()
		{
			return go.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return go.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return go.GetComponents<T>();
		}

		public void SendMessage(string methodName)
		{
			go.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			go.SendMessage(methodName, value);
		}

		public Renderer renderer { get { return go.GetComponent<Renderer>(); } }
		public AudioSource audio { get { return go.GetComponent<AudioSource>(); } }
		public Camera camera { get { return go.GetComponent<Camera>(); } }
		public Collider collider { get { return go.GetComponent<Collider>(); } }
	}
}
