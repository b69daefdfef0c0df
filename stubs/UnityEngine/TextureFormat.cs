// Stands in for the engine's TextureFormat: the pixel layout asked of a Texture2D.
namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		ARGB32 = 5,
		BGRA32 = 14
	}
}
