using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// First request on a connection: the client's four-part protocol version (VERSION), the
	/// product byte and the config data the server gave last time (empty on a first run). The
	/// reply carries the config data to keep.
	/// </summary>
	class HelloPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public ushort[]					m_version;
		public byte						m_productVersion;
		public byte[]					m_configData;

		public HelloPacket()
		{
			m_code						= (uint)PACKET_CODE.HELLO;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			foreach (ushort part in m_version)
			{
				ossStream.Encode2(part);
			}
			ossStream.Encode1(m_productVersion);
			ossStream.EncodeBuffer(m_configData);
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();
			if (m_resultCode == ELMEMEX_ERROR_CODE.SUCCESS)
			{
				m_configData			= issStream.DecodeBuffer();
			}

			return issStream.CheckSignature();
		}
	}
}
