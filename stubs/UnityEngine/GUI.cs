// Stands in for the engine's immediate-mode GUI: holds its colour and matrix; drawing calls draw nothing.
namespace UnityEngine
{
	public static class GUI
	{
		public static Color color = Color.white;
		public static Color contentColor = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static void DrawTexture(Rect position, Texture image)
		{
		}

		public static void Label(Rect position, string text)
		{
		}
	}
}
