// Stands in for the engine's Camera: holds its settings and does its projection math (screen <->
// world) for real; rendering draws nothing and only clears the target texture to backgroundColor.
// Camera.main is the first enabled, active camera whose game object is tagged "MainCamera".
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static readonly List<Camera> listAll = new List<Camera>();

		bool bCustomProjection;
		Matrix4x4 matProjection;

		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		public RenderTexture targetTexture;

		public Camera()
		{
			lock (listAll)
				listAll.Add(this);
		}

		/// <summary>Enabled cameras of active objects, lowest depth first.</summary>
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list;
				lock (listAll)
				{
					listAll.RemoveAll(c => c == null);
					list = listAll.FindAll(c => c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy);
				}
				Camera[] a = list.ToArray();
				Array.Sort(a, (p, q) => p.depth != q.depth ? p.depth.CompareTo(q.depth) : list.IndexOf(p).CompareTo(list.IndexOf(q)));
				return a;
			}
		}

		public static Camera main
		{
			get
			{
				lock (listAll)
					return listAll.Find(c => c != null && c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera");
			}
		}

		/// <summary>The camera rendering now; no camera ever renders, so none.</summary>
		public static Camera current
		{
			get { return null; }
		}

		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		public float aspect { get { return pixelHeight > 0 ? pixelWidth / (float)pixelHeight : 1f; } }

		/// <summary>Worked out from the settings (OpenGL convention) until a matrix is set.</summary>
		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (bCustomProjection)
					return matProjection;
				Matrix4x4 m = new Matrix4x4();
				float fRange = farClipPlane - nearClipPlane;
				if (orthographic)
				{
					m.m00 = 1f / (orthographicSize * aspect);
					m.m11 = 1f / orthographicSize;
					m.m22 = -2f / fRange;
					m.m23 = -(farClipPlane + nearClipPlane) / fRange;
					m.m33 = 1f;
				}
				else
				{
					float f = 1f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
					m.m00 = f / aspect;
					m.m11 = f;
					m.m22 = -(farClipPlane + nearClipPlane) / fRange;
					m.m23 = -2f * farClipPlane * nearClipPlane / fRange;
					m.m32 = -1f;
				}
				return m;
			}
			set
			{
				matProjection = value;
				bCustomProjection = true;
			}
		}

		/// <summary>World to camera space, which looks down its -z (the engine's convention).</summary>
		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				Quaternion qInverse = Quaternion.Inverse(transform.rotation);
				Matrix4x4 m = Matrix4x4.TRS(qInverse * -transform.position, qInverse, Vector3.one);
				m.m20 = -m.m20;
				m.m21 = -m.m21;
				m.m22 = -m.m22;
				m.m23 = -m.m23;
				return m;
			}
		}

		/// <summary>Pixels from the bottom left; z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = worldToCameraMatrix.MultiplyPoint3x4(position);
			Matrix4x4 p = projectionMatrix;
			float w = p.m30 * v.x + p.m31 * v.y + p.m32 * v.z + p.m33;
			float x = (p.m00 * v.x + p.m01 * v.y + p.m02 * v.z + p.m03) / w;
			float y = (p.m10 * v.x + p.m11 * v.y + p.m12 * v.z + p.m13) / w;
			return new Vector3((x + 1f) * 0.5f * pixelWidth, (y + 1f) * 0.5f * pixelHeight, -v.z);
		}

		/// <summary>The world point under a screen pixel, position.z in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float nx = 2f * position.x / pixelWidth - 1f, ny = 2f * position.y / pixelHeight - 1f, vz = -position.z;
			Matrix4x4 p = projectionMatrix;
			// Solve for the camera-space x, y that project to (nx, ny) at depth vz.
			float a = p.m00 - nx * p.m30, b = p.m01 - nx * p.m31, e = nx * (p.m32 * vz + p.m33) - p.m02 * vz - p.m03;
			float c = p.m10 - ny * p.m30, d = p.m11 - ny * p.m31, f = ny * (p.m32 * vz + p.m33) - p.m12 * vz - p.m13;
			float det = a * d - b * c;
			Vector3 v = det == 0f ? new Vector3(0f, 0f, position.z) : new Vector3((e * d - b * f) / det, (a * f - e * c) / det, position.z);
			return transform.position + transform.rotation * v;
		}

		/// <summary>From the near plane through the screen pixel.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 vNear = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 vFar = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
			return new Ray(vNear, vFar - vNear);
		}

		/// <summary>Draws nothing; clears the target texture as the engine does first.</summary>
		public void Render()
		{
			DoClear();
		}

		public void DoClear()
		{
			if (targetTexture != null)
				targetTexture.Fill(backgroundColor);
		}
	}
}
