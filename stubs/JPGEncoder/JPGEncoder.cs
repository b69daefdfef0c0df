// Stands in for the JPGEncoder plug-in: encodes a Texture2D's pixels as JPEG bytes, handing the
// encoding on to StbImageWriteSharp.
using System;
using System.IO;
using StbImageWriteSharp;
using UnityEngine;

public class JPGEncoder
{
	private Texture2D texSource;
	private float fQuality;
	private byte[] arrBytes;

	public JPGEncoder(Texture2D tex, float quality)
	{
		texSource = tex;
		fQuality = quality;
	}

	public void doEncoding()
	{
		int iWidth = texSource.width;
		int iHeight = texSource.height;
		byte[] arrRGB = new byte[iWidth * iHeight * 3];
		// Texture rows start at the bottom, JPEG rows at the top.
		int i = 0;
		for (int y = iHeight - 1; y >= 0; y--)
		{
			for (int x = 0; x < iWidth; x++)
			{
				Color c = texSource.GetPixel(x, y);
				arrRGB[i++] = ToByte(c.r);
				arrRGB[i++] = ToByte(c.g);
				arrRGB[i++] = ToByte(c.b);
			}
		}
		using (MemoryStream ms = new MemoryStream())
		{
			new ImageWriter().WriteJpg(arrRGB, iWidth, iHeight, ColorComponents.RedGreenBlue, ms, Math.Clamp((int)fQuality, 1, 100));
			arrBytes = ms.ToArray();
		}
	}

	public byte[] GetBytes()
	{
		return arrBytes;
	}

	private static byte ToByte(float f)
	{
		return (byte)Math.Clamp((int)Math.Round(f * 255f), 0, 255);
	}
}
