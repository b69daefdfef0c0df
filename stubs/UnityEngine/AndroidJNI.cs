// Stands in for the engine's Android JNI calls: there is no Java VM here, they do nothing.
namespace UnityEngine
{
	public static class AndroidJNI
	{
		public static int AttachCurrentThread()
		{
			return 0;
		}

		public static int PushLocalFrame(int capacity)
		{
			return 0;
		}
	}
}
