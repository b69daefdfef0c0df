// Stands in for the engine's AudioClip: a named sound of a given length in seconds; nothing is heard.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>Seconds, set by whatever loads the clip; 0 for a blank clip, which ends as soon as it starts.</summary>
		public float length;
	}
}
