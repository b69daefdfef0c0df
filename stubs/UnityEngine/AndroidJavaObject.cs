// Stands in for the engine's Android bridge (a Java object). There is no Java here: calls do
// nothing and return default values, except that a call returning a Java object gives another
// plain object of the same class, the billing plug-ins' calls go to the store stand-in
// (InAppStore) and the album plug-in's to the photo album stand-in (PhotoAlbum).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		protected string strClassName;

		internal AndroidJavaObject(string className)
		{
			strClassName = className;
		}

		public void Call(string methodName, params object[] args)
		{
			if (InAppStore.IsStore(strClassName))
			{
				InAppStore.Call(methodName, args);
			}
		}

		public T Call<T>(string methodName, params object[] args)
		{
			if (InAppStore.IsStore(strClassName))
			{
				return Answer<T>(InAppStore.Call(methodName, args));
			}
			if (PhotoAlbum.IsAlbum(strClassName))
			{
				return Answer<T>(PhotoAlbum.Call(methodName, args));
			}
			return Answer<T>(null);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Answer<T>(null);
		}

		public T Get<T>(string fieldName)
		{
			return Answer<T>(null);
		}

		public void Set<T>(string fieldName, T val)
		{
		}

		public T GetStatic<T>(string fieldName)
		{
			if (InAppStore.IsStore(strClassName))
			{
				return Answer<T>(InAppStore.GetStatic(fieldName));
			}
			return Answer<T>(null);
		}

		// A null Java reference.
		public IntPtr GetRawObject()
		{
			return IntPtr.Zero;
		}

		public void Dispose()
		{
		}

		private T Answer<T>(object value)
		{
			if (value is T)
			{
				return (T)value;
			}
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject(strClassName);
			}
			return default(T);
		}
	}
}
