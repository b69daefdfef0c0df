// Stands in for the engine's TextAlignment: horizontal alignment of text lines.
namespace UnityEngine
{
	public enum TextAlignment
	{
		Left = 0,
		Center = 1,
		Right = 2
	}
}
