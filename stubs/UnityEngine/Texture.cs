// Stands in for the engine's Texture: a size, sampling settings and a pixel store that nothing draws.
using System.Threading;

namespace UnityEngine
{
	public class Texture : Object
	{
		static int iLastNativeID;

		readonly int iNativeID = Interlocked.Increment(ref iLastNativeID);
		protected int iWidth;
		protected int iHeight;
		Color[] aPixels;

		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode;

		public int width { get { return iWidth; } }
		public int height { get { return iHeight; } }

		public int GetNativeTextureID()
		{
			return iNativeID;
		}

		/// <summary>Pixels row by row from the bottom; transparent black until written.</summary>
		internal Color[] pixels
		{
			get
			{
				if (aPixels == null || aPixels.Length != iWidth * iHeight)
					aPixels = new Color[iWidth * iHeight];
				return aPixels;
			}
			set { aPixels = value; }
		}

		internal void Fill(Color color)
		{
			Color[] a = pixels;
			for (int i = 0; i < a.Length; i++)
				a[i] = color;
		}
	}
}
