// Stands in for the engine's LayerMask: a bit mask of layers, and the project's layer names.
namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;

		static readonly string[] aNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "GUI" };

		public static int NameToLayer(string layerName)
		{
			return layerName == "" ? -1 : System.Array.IndexOf(aNames, layerName);
		}

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}
}
