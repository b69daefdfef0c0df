// Stands in for the engine's SystemInfo: a fixed description of the (absent) graphics device, and
// this machine's memory.
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string graphicsDeviceVersion { get { return "OpenGL ES 2.0 (stand-in)"; } }

		// In megabytes.
		public static int systemMemorySize { get { return (int)(System.GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
	}
}
