// Stands in for the engine's MeshRenderer: the renderer of a MeshFilter's mesh.
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
