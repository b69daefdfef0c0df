// Part of the server stand-ins (game server, ranking server): writes the client's packet format.
// A frame is a 4-byte length (of what follows it), a 4-byte code, the body and the signature byte
// 24; numbers are little-endian; a string is a 2-byte byte count then its bytes (ANSI: Latin-1,
// Unicode: UTF-16LE, record strings: UTF-8); a buffer is a 4-byte byte count then its bytes. A
// record is a 2-byte type id, major and minor version (1, 1), a 2-byte body length and its body.
using System;
using System.Collections.Generic;
using System.Text;

namespace Servers
{
	public class WireWriter
	{
		List<byte> m_data = new List<byte>();
		Stack<int> m_records = new Stack<int>();

		/// <summary>
		/// A bare byte block (a buffer's content).
		/// </summary>
		public WireWriter()
		{
		}

		/// <summary>
		/// A frame with this code.
		/// </summary>
		public WireWriter(uint code)
		{
			U4(0);
			U4(code);
		}

		public WireWriter U1(byte value) { m_data.Add(value); return this; }
		public WireWriter U2(ushort value) { m_data.AddRange(BitConverter.GetBytes(value)); return this; }
		public WireWriter U4(uint value) { m_data.AddRange(BitConverter.GetBytes(value)); return this; }
		public WireWriter U8(ulong value) { m_data.AddRange(BitConverter.GetBytes(value)); return this; }
		public WireWriter Bool(bool value) { return U1((byte)(value ? 1 : 0)); }
		public WireWriter Ansi(string value) { return Bytes2(Encoding.Latin1.GetBytes(value ?? string.Empty)); }
		public WireWriter Unicode(string value) { return Bytes2(Encoding.Unicode.GetBytes(value ?? string.Empty)); }
		public WireWriter Utf8(string value) { return Bytes2(Encoding.UTF8.GetBytes(value ?? string.Empty)); }

		public WireWriter Buffer(byte[] bytes)
		{
			U4((uint)bytes.Length);
			m_data.AddRange(bytes);
			return this;
		}

		WireWriter Bytes2(byte[] bytes)
		{
			U2((ushort)bytes.Length);
			m_data.AddRange(bytes);
			return this;
		}

		public WireWriter BeginRecord(ushort typeID)
		{
			U2(typeID).U1(1).U1(1).U2(0);
			m_records.Push(m_data.Count);
			return this;
		}

		public WireWriter EndRecord()
		{
			int start = m_records.Pop();
			byte[] length = BitConverter.GetBytes((ushort)(m_data.Count - start));
			m_data[start - 2] = length[0];
			m_data[start - 1] = length[1];
			return this;
		}

		public byte[] ToArray()
		{
			return m_data.ToArray();
		}

		public byte[] ToFrame()
		{
			U1(24);
			byte[] frame = m_data.ToArray();
			BitConverter.TryWriteBytes(new Span<byte>(frame, 0, 4), (uint)(frame.Length - 4));
			return frame;
		}
	}
}
