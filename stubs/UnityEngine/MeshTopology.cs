// Stands in for the engine's MeshTopology: how Mesh.SetIndices reads its index list.
namespace UnityEngine
{
	public enum MeshTopology
	{
		LineStrip = 4
	}
}
