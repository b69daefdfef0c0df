// Stands in for the engine's FilterMode: how a texture is sampled (held, never used to draw).
namespace UnityEngine
{
	public enum FilterMode
	{
		Bilinear = 1
	}
}
