// Stands in for the engine's Mesh: holds copies of its vertex data and works out its bounds; draws nothing.
namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] aVertices = new Vector3[0];
		Vector2[] aUV = new Vector2[0];
		Vector2[] aUV1 = new Vector2[0];
		Vector2[] aUV2 = new Vector2[0];
		Color[] aColors = new Color[0];
		int[] aIndices = new int[0];
		Bounds boundsMesh;

		// Like the engine, a mesh keeps its own copies: what is read back is a copy too.
		public Vector3[] vertices { get { return Copy(aVertices); } set { aVertices = Copy(value); } }
		public Vector2[] uv { get { return Copy(aUV); } set { aUV = Copy(value); } }
		public Vector2[] uv1 { get { return Copy(aUV1); } set { aUV1 = Copy(value); } }
		public Vector2[] uv2 { get { return Copy(aUV2); } set { aUV2 = Copy(value); } }
		public Color[] colors { get { return Copy(aColors); } set { aColors = Copy(value); } }

		/// <summary>Setting the triangles recalculates the bounds, as in the engine.</summary>
		public int[] triangles
		{
			get { return Copy(aIndices); }
			set
			{
				aIndices = Copy(value);
				RecalculateBounds();
			}
		}

		public Bounds bounds { get { return boundsMesh; } }

		public void SetTriangles(int[] triangles, int submesh)
		{
			this.triangles = triangles;
		}

		public void SetIndices(int[] indices, MeshTopology topology, int submesh)
		{
			aIndices = Copy(indices);
		}

		/// <summary>The box around all vertices.</summary>
		public void RecalculateBounds()
		{
			if (aVertices.Length == 0)
			{
				boundsMesh = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Vector3 vMin = aVertices[0], vMax = aVertices[0];
			foreach (Vector3 v in aVertices)
			{
				vMin = new Vector3(Mathf.Min(vMin.x, v.x), Mathf.Min(vMin.y, v.y), Mathf.Min(vMin.z, v.z));
				vMax = new Vector3(Mathf.Max(vMax.x, v.x), Mathf.Max(vMax.y, v.y), Mathf.Max(vMax.z, v.z));
			}
			boundsMesh = new Bounds((vMin + vMax) * 0.5f, vMax - vMin);
		}

		/// <summary>Normals only feed lighting, which nothing draws.</summary>
		public void RecalculateNormals()
		{
		}

		/// <summary>Reorders data for the graphics card, which there is none of.</summary>
		public void Optimize()
		{
		}

		static T[] Copy<T>(T[] a)
		{
			return a == null ? new T[0] : (T[])a.Clone();
		}
	}
}
