using System;
using System.Text;

namespace CyleDor.Foundation.Network.NWI
{
	/// <summary>
	/// Reads the body of one received frame (what follows its code) in the layout OSmartStream
	/// writes. A read past the end gives 0 or an empty string and makes CheckSignature fail.
	/// </summary>
	public class ISmartStream
	{
		byte[] m_data;
		int m_pos;
		int m_end;
		bool m_overrun;

		public ISmartStream(byte[] data, int offset, int count)
		{
			m_data = data;
			m_pos = offset;
			m_end = offset + count;
		}

		bool Take(int size)
		{
			if (m_overrun || m_pos + size > m_end)
			{
				m_overrun = true;
				return false;
			}
			m_pos += size;
			return true;
		}

		public byte Decode1()
		{
			return Take(1) ? m_data[m_pos - 1] : (byte)0;
		}

		public ushort Decode2()
		{
			return Take(2) ? BitConverter.ToUInt16(m_data, m_pos - 2) : (ushort)0;
		}

		public uint Decode4()
		{
			return Take(4) ? BitConverter.ToUInt32(m_data, m_pos - 4) : 0u;
		}

		public ulong Decode8()
		{
			return Take(8) ? BitConverter.ToUInt64(m_data, m_pos - 8) : 0ul;
		}

		public string DecodeStringFromAnsi()
		{
			int size = Decode2();
			return Take(size) ? Encoding.Latin1.GetString(m_data, m_pos - size, size) : string.Empty;
		}

		public string DecodeStringFromUnicode()
		{
			int size = Decode2();
			return Take(size) ? Encoding.Unicode.GetString(m_data, m_pos - size, size) : string.Empty;
		}

		public byte[] DecodeBuffer()
		{
			int size = (int)Decode4();
			if (size < 0 || !Take(size))
			{
				m_overrun = true;
				return new byte[0];
			}
			byte[] bytes = new byte[size];
			Array.Copy(m_data, m_pos - size, bytes, 0, size);
			return bytes;
		}

		/// <summary>
		/// True when every field was there, the signature follows them and nothing comes after it.
		/// </summary>
		public bool CheckSignature()
		{
			return Decode1() == (byte)CONSTANT.MAGIC_NUMBER && !m_overrun && m_pos == m_end;
		}
	}
}
