using System;

namespace CyleDor.Foundation.Network.NWI.SimpleStream
{
	/// <summary>
	/// A record in a SimpleStream: type id (2 bytes), major and minor version (1 byte each), body
	/// length (2 bytes), then the body OnSerialize writes. Records nested in the body count in it.
	/// </summary>
	public abstract class SimpleStreamSerializable : INwiSerializable
	{
		ushort m_typeID;
		byte m_major;
		byte m_minor;

		protected SimpleStreamSerializable(ushort typeID, byte major, byte minor)
		{
			m_typeID = typeID;
			m_major = major;
			m_minor = minor;
		}

		protected abstract bool OnSerialize(SerializableEncoder encoder, SimpleStream stream);

		protected abstract bool OnDeSerialize(SerializableDecoder decoder, SimpleStream stream);

		public bool Serialize(SimpleStream stream)
		{
			SerializableEncoder encoder = new SerializableEncoder(stream);
			encoder.Encode2(m_typeID);
			encoder.Encode1(m_major);
			encoder.Encode1(m_minor);
			encoder.Encode2(0);
			encoder.Begin();
			if (!OnSerialize(encoder, stream))
			{
				return false;
			}
			stream.Overwrite(encoder.BodyStart - 2, BitConverter.GetBytes((ushort)(stream.Length - encoder.BodyStart)));
			return true;
		}

		/// <summary>
		/// False when the record is of another type or major version, or its body doesn't read
		/// exactly.
		/// </summary>
		public bool DeSerialize(SimpleStream stream)
		{
			try
			{
				SerializableDecoder decoder = new SerializableDecoder(stream, int.MaxValue);
				ushort typeID = decoder.Decode2();
				byte major = decoder.Decode1();
				decoder.Decode1();
				int length = decoder.Decode2();
				if (typeID != m_typeID || major != m_major)
				{
					return false;
				}
				decoder = new SerializableDecoder(stream, stream.Position + length);
				return OnDeSerialize(decoder, stream);
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
