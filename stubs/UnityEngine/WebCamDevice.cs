// Stands in for the engine's WebCamDevice: one camera of the device, by name and facing.
namespace UnityEngine
{
	public struct WebCamDevice
	{
		public string name;
		public bool isFrontFacing;
	}
}
