// Stands in for the engine's Handheld: device functions; there is no device to vibrate.
namespace UnityEngine
{
	public static class Handheld
	{
		public static void Vibrate()
		{
		}
	}
}
