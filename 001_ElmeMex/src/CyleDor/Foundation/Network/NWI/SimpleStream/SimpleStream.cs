/*
 * Growable byte buffer with one read cursor. Writes append at the end or patch bytes already
 * written, and never move the cursor. Each read takes the next bytes from where the previous read
 * stopped.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CyleDor.Foundation.Network.NWI.SimpleStream
{
	/// <summary>
	/// Byte buffer that SimpleStreamSerializable records are written to and read from, one after
	/// another. Numbers are little-endian.
	/// </summary>
	public class SimpleStream
	{
		List<byte> m_data;
		int m_pos;

		public SimpleStream()
		{
			m_data = new List<byte>();
		}

		public SimpleStream(byte[] data)
		{
			m_data = new List<byte>(data ?? new byte[0]);
		}

		public int Position { get { return m_pos; } }

		public int Length { get { return m_data.Count; } }

		public byte[] ToArray()
		{
			return m_data.ToArray();
		}

		internal void Write(byte[] bytes)
		{
			m_data.AddRange(bytes);
		}

		internal void Overwrite(int pos, byte[] bytes)
		{
			for (int i = 0; i < bytes.Length; ++i)
			{
				m_data[pos + i] = bytes[i];
			}
		}

		internal byte[] Read(int size, int limit)
		{
			// The bound is the smaller of the caller's limit and the data length. With 10 bytes,
			// position 8 and size 4, the end would be 12, which exceeds 10, so it throws and
			// nothing is consumed.
			if (size < 0 || m_pos + size > Math.Min(limit, m_data.Count))
			{
				throw new EndOfStreamException();
			}
			byte[] bytes = m_data.GetRange(m_pos, size).ToArray();
			m_pos += size;
			return bytes;
		}
	}
}
