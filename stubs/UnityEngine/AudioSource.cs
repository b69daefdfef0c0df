// Stands in for the engine's AudioSource: holds its clip and settings, and plays for the clip's length
// of game time (for ever when looping); nothing is heard.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		bool bPlaying;
		float fStartTime;

		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public float pan;
		public float maxDistance = 500f;
		public bool loop;

		public bool isPlaying
		{
			get
			{
				if (!bPlaying || clip == null)
					return false;
				if (!loop && (Time.time - fStartTime) * Mathf.Abs(pitch) >= clip.length)
					bPlaying = false;
				return bPlaying;
			}
		}

		public void Play()
		{
			bPlaying = true;
			fStartTime = Time.time;
		}

		public void Stop()
		{
			bPlaying = false;
		}
	}
}
