// Stands in for the engine's AudioListener: the ear of the scene, with its master volume.
namespace UnityEngine
{
	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
