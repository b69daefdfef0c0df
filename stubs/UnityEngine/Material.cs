// Stands in for the engine's Material: holds its shader and the properties set on it; draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, object> dicProps = new Dictionary<string, object>();

		public Shader shader;
		public Vector2 mainTextureOffset = Vector2.zero;
		public Vector2 mainTextureScale = Vector2.one;

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		/// <summary>The "_Color" property; white until set, as the shaders' default.</summary>
		public Color color
		{
			get { object o; return dicProps.TryGetValue("_Color", out o) ? (Color)o : Color.white; }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { object o; return dicProps.TryGetValue("_MainTex", out o) ? (Texture)o : null; }
			set { dicProps["_MainTex"] = value; }
		}

		public void SetColor(string strProp, Color color)
		{
			dicProps[strProp] = color;
		}

		public void SetMatrix(string strProp, Matrix4x4 matrix)
		{
			dicProps[strProp] = matrix;
		}

		/// <summary>Readies the material for drawing, which never happens; always succeeds.</summary>
		public bool SetPass(int iPass)
		{
			return true;
		}
	}
}
