// Stands in for the engine's SleepTimeout: values for Screen.sleepTimeout.
namespace UnityEngine
{
	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}
}
