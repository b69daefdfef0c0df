// Stands in for the engine's GUIUtility: helpers that turn GUI.matrix for drawing, which never happens.
namespace UnityEngine
{
	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
		}

		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
		}
	}
}
