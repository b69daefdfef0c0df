// Stands in for the engine's RenderTextureFormat: the pixel layout of a render target.
namespace UnityEngine
{
	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Default = 7
	}
}
