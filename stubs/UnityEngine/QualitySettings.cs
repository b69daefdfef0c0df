// Stands in for the engine's QualitySettings: the chosen level is held only.
namespace UnityEngine
{
	public static class QualitySettings
	{
		static int iLevel;

		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			iLevel = index;
		}
	}
}
