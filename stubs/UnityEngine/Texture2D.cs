// Stands in for the engine's Texture2D: a pixel store that is read, written and saved as PNG for real.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		static uint[] aCrcTable;

		public Texture2D(int width, int height)
		{
			iWidth = width;
			iHeight = height;
		}

		/// <summary>
		/// The format and mipmap arguments are ignored: every pixel keeps float RGBA, so an RGB24
		/// texture here keeps the alpha it is given and EncodeToPNG writes RGBA, where Unity stores
		/// only the format's channels.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
		{
		}

		/// <summary>y counts from the bottom row. Outside the texture it clamps or repeats by wrapMode.</summary>
		public Color GetPixel(int x, int y)
		{
			if (iWidth <= 0 || iHeight <= 0)
				return new Color(0f, 0f, 0f, 0f);
			if (wrapMode == TextureWrapMode.Clamp)
			{
				x = Math.Min(Math.Max(x, 0), iWidth - 1);
				y = Math.Min(Math.Max(y, 0), iHeight - 1);
			}
			else
			{
				x = ((x % iWidth) + iWidth) % iWidth;
				y = ((y % iHeight) + iHeight) % iHeight;
			}
			return pixels[y * iWidth + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < iWidth && y < iHeight)
				pixels[y * iWidth + x] = color;
		}

		/// <summary>Copies a rect of RenderTexture.active to (destX, destY); the screen (null) reads as transparent black.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture src = RenderTexture.active;
			int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
			// A source pixel outside the active texture becomes transparent black and a
			// destination pixel outside this texture is dropped, both without a message; Unity
			// logs an out-of-bounds error instead.
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					int ix = sx + x, iy = sy + y;
					Color c = new Color(0f, 0f, 0f, 0f);
					if (src != null && ix >= 0 && iy >= 0 && ix < src.width && iy < src.height)
						c = src.pixels[iy * src.width + ix];
					SetPixel(destX + x, destY + y, c);
				}
		}

		/// <summary>Uploads to the graphics card, which there is none of.</summary>
		public void Apply()
		{
		}

		/// <summary>8-bit RGBA PNG, top row first.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + iWidth * 4];
				for (int y = iHeight - 1; y >= 0; y--)
				{
					for (int x = 0; x < iWidth; x++)
					{
						Color c = pixels[y * iWidth + x];
						row[1 + x * 4] = ToByte(c.r);
						row[2 + x * 4] = ToByte(c.g);
						row[3 + x * 4] = ToByte(c.b);
						row[4 + x * 4] = ToByte(c.a);
					}
					z.Write(row, 0, row.Length);
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			PutInt(ihdr, 0, iWidth);
			PutInt(ihdr, 4, iHeight);
			ihdr[8] = 8;
			ihdr[9] = 6;
			WriteChunk(png, "IHDR", ihdr);
			WriteChunk(png, "IDAT", raw.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		/// <summary>Decodes a PNG (non-interlaced) and takes its size; other data leaves the texture as it was and gives false.</summary>
		public bool LoadImage(byte[] data)
		{
			// Only PNG is read, so a JPG, which Unity's LoadImage also decodes, gives false here.
			try
			{
				return DecodePng(data);
			}
			catch (Exception)
			{
				return false;
			}
		}

		bool DecodePng(byte[] data)
		{
			if (data == null || data.Length < 8 || data[0] != 137 || data[1] != 80 || data[2] != 78 || data[3] != 71)
				return false;
			int w = 0, h = 0, depth = 0, type = 0, interlace = 0;
			byte[] palette = null, trns = null;
			MemoryStream idat = new MemoryStream();
			for (int p = 8; p + 8 <= data.Length; )
			{
				int len = GetInt(data, p);
				string strType = System.Text.Encoding.ASCII.GetString(data, p + 4, 4);
				int at = p + 8;
				if (strType == "IHDR")
				{
					w = GetInt(data, at);
					h = GetInt(data, at + 4);
					depth = data[at + 8];
					type = data[at + 9];
					interlace = data[at + 12];
				}
				else if (strType == "PLTE")
					palette = Slice(data, at, len);
				else if (strType == "tRNS")
					trns = Slice(data, at, len);
				else if (strType == "IDAT")
					idat.Write(data, at, len);
				else if (strType == "IEND")
					break;
				p = at + len + 4;
			}
			int channels = type == 0 ? 1 : type == 2 ? 3 : type == 3 ? 1 : type == 4 ? 2 : type == 6 ? 4 : 0;
			if (w <= 0 || h <= 0 || channels == 0 || interlace != 0 || (type == 3 && palette == null))
				return false;
			int bits = channels * depth, bpp = Math.Max(1, bits / 8), stride = (w * bits + 7) / 8;
			byte[] img = new byte[h * stride];
			idat.Position = 0;
			using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
			{
				byte[] prev = new byte[stride], cur = new byte[stride];
				for (int y = 0; y < h; y++)
				{
					int filter = z.ReadByte();
					z.ReadExactly(cur, 0, stride);
					for (int i = 0; i < stride; i++)
					{
						int a = i >= bpp ? cur[i - bpp] : 0, b = prev[i], c = i >= bpp ? prev[i - bpp] : 0;
						int pred = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? Paeth(a, b, c) : 0;
						cur[i] = (byte)(cur[i] + pred);
					}
					Buffer.BlockCopy(cur, 0, img, y * stride, stride);
					byte[] t = prev; prev = cur; cur = t;
				}
			}
			Color[] a2 = new Color[w * h];
			int max = (1 << Math.Min(depth, 8)) - 1;
			float[] s = new float[4];
			int[] raw = new int[4];
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					for (int ch = 0; ch < channels; ch++)
					{
						int bit = (x * channels + ch) * depth;
						int v = depth >= 8 ? img[y * stride + bit / 8] : (img[y * stride + bit / 8] >> (8 - depth - bit % 8)) & max;
						raw[ch] = v;
						s[ch] = v / (float)max;
					}
					Color col;
					if (type == 3)
					{
						int i = raw[0];
						col = new Color(palette[i * 3] / 255f, palette[i * 3 + 1] / 255f, palette[i * 3 + 2] / 255f, trns != null && i < trns.Length ? trns[i] / 255f : 1f);
					}
					else if (channels <= 2)
						col = new Color(s[0], s[0], s[0], channels == 2 ? s[1] : 1f);
					else
						col = new Color(s[0], s[1], s[2], channels == 4 ? s[3] : 1f);
					a2[(h - 1 - y) * w + x] = col;
				}
			iWidth = w;
			iHeight = h;
			pixels = a2;
			return true;
		}

		static int Paeth(int a, int b, int c)
		{
			int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
			return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
		}

		static byte ToByte(float f)
		{
			return (byte)Math.Round(Math.Min(Math.Max(f, 0f), 1f) * 255f);
		}

		static byte[] Slice(byte[] data, int at, int len)
		{
			byte[] a = new byte[len];
			Buffer.BlockCopy(data, at, a, 0, len);
			return a;
		}

		static int GetInt(byte[] a, int at)
		{
			return (a[at] << 24) | (a[at + 1] << 16) | (a[at + 2] << 8) | a[at + 3];
		}

		static void PutInt(byte[] a, int at, int v)
		{
			a[at] = (byte)(v >> 24);
			a[at + 1] = (byte)(v >> 16);
			a[at + 2] = (byte)(v >> 8);
			a[at + 3] = (byte)v;
		}

		static void WriteChunk(Stream s, string strType, byte[] data)
		{
			byte[] head = new byte[8];
			PutInt(head, 0, data.Length);
			System.Text.Encoding.ASCII.GetBytes(strType, 0, 4, head, 4);
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = Crc(Crc(0xFFFFFFFFu, head, 4, 4), data, 0, data.Length) ^ 0xFFFFFFFFu;
			byte[] tail = new byte[4];
			PutInt(tail, 0, (int)crc);
			s.Write(tail, 0, 4);
		}

		static uint Crc(uint crc, byte[] a, int at, int len)
		{
			if (aCrcTable == null)
			{
				uint[] t = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++)
						c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					t[n] = c;
				}
				aCrcTable = t;
			}
			for (int i = at; i < at + len; i++)
				crc = aCrcTable[(crc ^ a[i]) & 0xFF] ^ (crc >> 8);
			return crc;
		}
	}
}
