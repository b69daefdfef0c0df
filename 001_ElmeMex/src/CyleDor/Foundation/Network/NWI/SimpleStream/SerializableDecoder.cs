using System;
using System.Text;

namespace CyleDor.Foundation.Network.NWI.SimpleStream
{
	/// <summary>
	/// Reads a record's fields from its SimpleStream; a read past the record's body throws.
	/// </summary>
	public class SerializableDecoder
	{
		SimpleStream m_stream;
		int m_end;

		internal SerializableDecoder(SimpleStream stream, int end)
		{
			m_stream = stream;
			m_end = end;
		}

		public byte Decode1()
		{
			return m_stream.Read(1, m_end)[0];
		}

		public ushort Decode2()
		{
			return BitConverter.ToUInt16(m_stream.Read(2, m_end), 0);
		}

		public uint Decode4()
		{
			return BitConverter.ToUInt32(m_stream.Read(4, m_end), 0);
		}

		public ulong Decode8()
		{
			return BitConverter.ToUInt64(m_stream.Read(8, m_end), 0);
		}

		public string DecodeString()
		{
			int size = Decode2();
			return Encoding.UTF8.GetString(m_stream.Read(size, m_end));
		}

		/// <summary>
		/// True when the record's body was read to its exact end.
		/// </summary>
		public bool IsValid()
		{
			return m_stream.Position == m_end;
		}
	}
}
