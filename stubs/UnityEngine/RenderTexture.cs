// Stands in for the engine's RenderTexture: a render target a camera clears (nothing is drawn into it).
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		/// <summary>The target Texture2D.ReadPixels copies from; null is the screen.</summary>
		public static RenderTexture active;

		public readonly int depth;
		public readonly RenderTextureFormat format;

		public RenderTexture(int width, int height, int depth)
		{
			iWidth = width;
			iHeight = height;
			this.depth = depth;
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth)
		{
			this.format = format;
		}

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format, RenderTextureReadWrite readWrite = (RenderTextureReadWrite)0)
		{
			return new RenderTexture(width, height, depthBuffer);
		}
	}
}
