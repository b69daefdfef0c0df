// Stands in for the engine's GL: low-level drawing calls; nothing is drawn.
namespace UnityEngine
{
	public static class GL
	{
		public const int LINES = 1;

		/// <summary>The device here keeps the engine's own (OpenGL) convention, so the matrix is unchanged.</summary>
		public static Matrix4x4 GetGPUProjectionMatrix(Matrix4x4 proj, bool renderIntoTexture)
		{
			return proj;
		}

		public static void Begin(int mode)
		{
		}

		public static void Color(Color c)
		{
		}

		public static void Vertex3(float x, float y, float z)
		{
		}

		public static void End()
		{
		}
	}
}
