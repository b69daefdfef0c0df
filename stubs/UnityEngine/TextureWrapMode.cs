// Stands in for the engine's TextureWrapMode: how a texture repeats past its edge (held only).
namespace UnityEngine
{
	public enum TextureWrapMode
	{
		Clamp = 1
	}
}
