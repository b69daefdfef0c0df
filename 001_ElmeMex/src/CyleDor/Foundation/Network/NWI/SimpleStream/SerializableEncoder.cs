using System;
using System.IO;
using System.Text;

namespace CyleDor.Foundation.Network.NWI.SimpleStream
{
	/// <summary>
	/// Writes a record's fields to its SimpleStream. A string is a two-byte byte count and its
	/// UTF-8 bytes.
	/// </summary>
	public class SerializableEncoder
	{
		SimpleStream m_stream;
		int m_bodyStart;

		internal SerializableEncoder(SimpleStream stream)
		{
			m_stream = stream;
		}

		internal int BodyStart { get { return m_bodyStart; } }

		internal void Begin()
		{
			m_bodyStart = m_stream.Length;
		}

		public void Encode1(byte value)
		{
			m_stream.Write(new byte[] { value });
		}

		public void Encode2(ushort value)
		{
			m_stream.Write(BitConverter.GetBytes(value));
		}

		public void Encode4(uint value)
		{
			m_stream.Write(BitConverter.GetBytes(value));
		}

		public void Encode8(ulong value)
		{
			m_stream.Write(BitConverter.GetBytes(value));
		}

		public void EncodeString(string value)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
			if (bytes.Length > ushort.MaxValue)
			{
				throw new InvalidDataException("string too long for the record");
			}
			Encode2((ushort)bytes.Length);
			m_stream.Write(bytes);
		}

		/// <summary>
		/// Throws when the body written so far no longer fits the record's two-byte length.
		/// </summary>
		public void CheckFunction()
		{
			if (m_stream.Length - m_bodyStart > ushort.MaxValue)
			{
				throw new InvalidDataException("record too long");
			}
		}
	}
}
