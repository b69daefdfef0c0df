// Stands in for the engine's RenderTextureReadWrite: the colour space of a render target.
namespace UnityEngine
{
	public enum RenderTextureReadWrite
	{
		Linear = 1
	}
}
