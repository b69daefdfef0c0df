using System;
using System.IO;
using System.Text;

namespace CyleDor.Foundation.Network.NWI
{
	/// <summary>
	/// Writes one packet frame: length (4 bytes, counting what follows it), code (4 bytes), body,
	/// signature (1 byte, CONSTANT.MAGIC_NUMBER). Numbers are little-endian; a string is a two-byte
	/// byte count followed by its bytes (ANSI: one byte a character, Unicode: UTF-16LE); a buffer
	/// is a four-byte byte count followed by its bytes.
	/// </summary>
	public class OSmartStream
	{
		MemoryStream m_buffer = new MemoryStream();
		BinaryWriter m_writer;

		public OSmartStream(uint code)
		{
			m_writer = new BinaryWriter(m_buffer);
			m_writer.Write(0u);
			m_writer.Write(code);
		}

		public void Encode1(byte value)
		{
			m_writer.Write(value);
		}

		public void Encode2(ushort value)
		{
			m_writer.Write(value);
		}

		public void Encode4(uint value)
		{
			m_writer.Write(value);
		}

		public void Encode8(ulong value)
		{
			m_writer.Write(value);
		}

		public void EncodeStringToAnsi(string value)
		{
			EncodeBytes(Encoding.Latin1.GetBytes(value ?? string.Empty));
		}

		public void EncodeStringToUnicode(string value)
		{
			EncodeBytes(Encoding.Unicode.GetBytes(value ?? string.Empty));
		}

		/// <summary>
		/// A block of bytes (a SimpleStream's content) with a four-byte length.
		/// </summary>
		public void EncodeBuffer(byte[] bytes)
		{
			bytes = bytes ?? new byte[0];
			m_writer.Write((uint)bytes.Length);
			m_writer.Write(bytes);
		}

		void EncodeBytes(byte[] bytes)
		{
			if (bytes.Length > ushort.MaxValue)
			{
				throw new ArgumentException("string too long for the packet");
			}
			m_writer.Write((ushort)bytes.Length);
			m_writer.Write(bytes);
		}

		/// <summary>
		/// Closes the frame with the signature and fills in its length.
		/// </summary>
		public byte[] ToFrame()
		{
			m_writer.Write((byte)CONSTANT.MAGIC_NUMBER);
			byte[] frame = m_buffer.ToArray();
			BitConverter.TryWriteBytes(new Span<byte>(frame, 0, 4), (uint)(frame.Length - 4));
			return frame;
		}
	}
}
