// Stands in for the engine's UnityEngine.SocialPlatforms namespace, which the game names in using
// lines but takes nothing from; this internal type only makes the namespace exist.
namespace UnityEngine.SocialPlatforms
{
	internal static class SocialPlatformsNamespace
	{
	}
}
