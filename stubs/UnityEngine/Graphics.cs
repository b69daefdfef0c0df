// Stands in for the engine's Graphics: Blit copies one texture's pixels into another of the same size.
namespace UnityEngine
{
	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest)
		{
			dest.pixels = (Color[])source.pixels.Clone();
		}
	}
}
