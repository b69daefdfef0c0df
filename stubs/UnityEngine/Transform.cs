// Stands in for the engine's Transform: position, rotation and scale relative to a parent, and the
// list of children (enumerable with foreach).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform tParent;
		internal readonly List<Transform> listChildren = new List<Transform>();
		Vector3 vLocalPosition;
		Quaternion qLocalRotation = Quaternion.identity;
		Vector3 vLocalScale = Vector3.one;

		internal Transform()
		{
		}

		public Vector3 localPosition
		{
			get { return vLocalPosition; }
			set { vLocalPosition = value; }
		}

		internal Quaternion localRotation
		{
			get { return qLocalRotation; }
			set { qLocalRotation = value; }
		}

		internal Vector3 localScale
		{
			get { return vLocalScale; }
			set { vLocalScale = value; }
		}

		public Vector3 position
		{
			get { return tParent == null ? vLocalPosition : tParent.TransformPoint(vLocalPosition); }
			set { vLocalPosition = tParent == null ? value : tParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return tParent == null ? qLocalRotation : tParent.rotation * qLocalRotation; }
			set { qLocalRotation = tParent == null ? value : Quaternion.Inverse(tParent.rotation) * value; }
		}

		internal Vector3 lossyScale
		{
			// Scales multiply per axis and the parents' rotations are ignored, so under a rotated
			// parent with uneven scale this can differ from Unity's lossyScale, which comes from
			// the world matrix.
			get { return tParent == null ? vLocalScale : Vector3.Scale(tParent.lossyScale, vLocalScale); }
		}

		internal Vector3 TransformPoint(Vector3 p)
		{
			p = vLocalPosition + qLocalRotation * Vector3.Scale(vLocalScale, p);
			return tParent == null ? p : tParent.TransformPoint(p);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			if (tParent != null)
				p = tParent.InverseTransformPoint(p);
			p = Quaternion.Inverse(qLocalRotation) * (p - vLocalPosition);
			return new Vector3(Div(p.x, vLocalScale.x), Div(p.y, vLocalScale.y), Div(p.z, vLocalScale.z));
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		internal Transform root
		{
			get { return tParent == null ? this : tParent.root; }
		}

		// Setting the parent keeps the world position, rotation and scale, as in the engine.
		public Transform parent
		{
			get { return tParent; }
			set
			{
				if (value == tParent)
					return;
				for (Transform t = value; t != null; t = t.tParent)
					if (t == this)
					{
						Debug.LogError("Cannot make " + name + " a child of itself or of its own child.");
						return;
					}
				Vector3 vPos = position, vScale = lossyScale;
				Quaternion qRot = rotation;
				bool bWas = go.activeInHierarchy;
				if (tParent != null)
					tParent.listChildren.Remove(this);
				tParent = value;
				if (value != null)
					value.listChildren.Add(this);
				position = vPos;
				rotation = qRot;
				Vector3 vParent = value == null ? Vector3.one : value.lossyScale;
				vLocalScale = new Vector3(Div(vScale.x, vParent.x), Div(vScale.y, vParent.y), Div(vScale.z, vParent.z));
				if (bWas != go.activeInHierarchy)
					EngineHost.Activate(go, !bWas);
			}
		}

		public int childCount { get { return listChildren.Count; } }

		public int GetChildCount()
		{
			return listChildren.Count;
		}

		public Transform GetChild(int index)
		{
			return listChildren[index];
		}

		// A name or a path "a/b" below this transform, inactive children included.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.listChildren.Find(c => c.go.name == part);
				if (t == null)
					return null;
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public void Rotate(Vector3 eulerAngles)
		{
			qLocalRotation = qLocalRotation * Quaternion.Euler(eulerAngles);
		}

		public IEnumerator GetEnumerator()
		{
			// foreach walks a copy of the children, so changing them inside the loop still visits
			// each original child once; Unity's enumerator reads the live list by index.
			return listChildren.ToArray().GetEnumerator();
		}
	}
}
