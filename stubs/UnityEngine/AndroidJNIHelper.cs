// Stands in for the engine's Android JNI helper: there are no Java arrays here, so nothing converts.
using System;

namespace UnityEngine
{
	public static class AndroidJNIHelper
	{
		public static T ConvertFromJNIArray<T>(IntPtr array)
		{
			return default(T);
		}
	}
}
