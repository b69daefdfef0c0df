// Stands in for the engine's LineRenderer: a renderer of line strips; draws nothing.
namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
	}
}
