// Stands in for the engine's Renderer: holds its materials and enabled flag; draws nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] aMaterials = new Material[0];

		public bool enabled = true;

		/// <summary>The first material; a renderer without one gets a new material of its own.</summary>
		public Material material
		{
			get
			{
				if (aMaterials.Length == 0 || aMaterials[0] == null)
					aMaterials = new Material[] { new Material((Shader)null) };
				return aMaterials[0];
			}
			set
			{
				if (aMaterials.Length == 0)
					aMaterials = new Material[1];
				aMaterials[0] = value;
			}
		}

		public Material[] materials
		{
			get
			{
				if (aMaterials.Length == 0)
					return new Material[] { material };
				return (Material[])aMaterials.Clone();
			}
		}

		/// <summary>Draws the given material's pass; nothing is drawn.</summary>
		public void Render(int iMaterial)
		{
		}
	}
}
