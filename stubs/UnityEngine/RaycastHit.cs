// Stands in for the engine's RaycastHit: what Physics.Raycast hit and where.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}
}
