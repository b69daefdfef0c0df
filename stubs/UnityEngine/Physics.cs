// Stands in for the engine's physics: only ray casts, against the world boxes of live colliders.
using System;

namespace UnityEngine
{
	public static class Physics
	{
		/// <summary>The nearest enabled collider of an active object on a layer in layerMask whose
		/// bounds the ray enters within maxDistance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool bHit = false;
			Collider[] all;
			lock (Collider.listAll)
			{
				Collider.listAll.RemoveAll(c => c == null);
				all = Collider.listAll.ToArray();
			}
			foreach (Collider each in all)
			{
				if (!each.enabled || each.gameObject == null || !each.gameObject.activeInHierarchy || (layerMask & (1 << each.gameObject.layer)) == 0)
					continue;
				float fDist;
				if (Enter(ray, each.bounds, out fDist) && fDist <= maxDistance && (!bHit || fDist < hitInfo.distance))
				{
					bHit = true;
					hitInfo.collider = each;
					hitInfo.distance = fDist;
					hitInfo.point = ray.GetPoint(fDist);
				}
			}
			return bHit;
		}

		/// <summary>Slab test: the distance along the ray to where it enters the box (0 when it starts inside).</summary>
		static bool Enter(Ray ray, Bounds box, out float fDist)
		{
			float fNear = 0f, fFar = float.PositiveInfinity;
			Vector3 vMin = box.min, vMax = box.max;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
			float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { vMin.x, vMin.y, vMin.z };
			float[] hi = { vMax.x, vMax.y, vMax.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < lo[i] || o[i] > hi[i])
					{
						fDist = 0f;
						return false;
					}
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				fNear = Math.Max(fNear, Math.Min(t1, t2));
				fFar = Math.Min(fFar, Math.Max(t1, t2));
			}
			fDist = fNear;
			return fNear <= fFar;
		}
	}
}
