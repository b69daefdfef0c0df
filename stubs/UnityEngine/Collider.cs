// Stands in for the engine's Collider: a box in the world that Physics.Raycast can hit. This base
// one is an empty box at its object's position; shaped colliders give their own bounds.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal static readonly List<Collider> listAll = new List<Collider>();

		public bool enabled = true;

		public Collider()
		{
			lock (listAll)
				listAll.Add(this);
		}

		/// <summary>The world-space box around the collider.</summary>
		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}
	}
}
