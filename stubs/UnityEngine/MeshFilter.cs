// Stands in for the engine's MeshFilter: the component that holds a game object's mesh.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		public Mesh mesh;
	}
}
