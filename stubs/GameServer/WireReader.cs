// Part of the server stand-ins: reads a request body in the client's packet format (see
// WireWriter); a read past the end throws.
using System;
using System.IO;
using System.Text;

namespace Servers
{
	public class WireReader
	{
		byte[] m_data;
		int m_pos;

		public WireReader(byte[] body)
		{
			m_data = body;
		}

		byte[] Take(int size)
		{
			if (size < 0 || m_pos + size > m_data.Length)
			{
				throw new EndOfStreamException();
			}
			byte[] bytes = new byte[size];
			Array.Copy(m_data, m_pos, bytes, 0, size);
			m_pos += size;
			return bytes;
		}

		public byte U1() { return Take(1)[0]; }
		public ushort U2() { return BitConverter.ToUInt16(Take(2), 0); }
		public uint U4() { return BitConverter.ToUInt32(Take(4), 0); }
		public ulong U8() { return BitConverter.ToUInt64(Take(8), 0); }
		public bool Bool() { return U1() != 0; }
		public string Ansi() { return Encoding.Latin1.GetString(Take(U2())); }
		public string Unicode() { return Encoding.Unicode.GetString(Take(U2())); }
		public byte[] Buffer() { return Take((int)U4()); }

		/// <summary>
		/// Reads the next frame; false when the connection closed first.
		/// </summary>
		public static bool ReadFrame(Stream stream, out uint code, out WireReader body)
		{
			code = 0;
			body = null;
			byte[] head = new byte[8];
			try
			{
				stream.ReadExactly(head, 0, 8);
				int length = BitConverter.ToInt32(head, 0);
				byte[] rest = new byte[length - 4];
				stream.ReadExactly(rest, 0, rest.Length);
				code = BitConverter.ToUInt32(head, 4);
				body = new WireReader(rest);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// True when only the signature byte is left.
		/// </summary>
		public bool AtSignature()
		{
			return m_pos == m_data.Length - 1 && m_data[m_pos] == 24;
		}
	}
}
