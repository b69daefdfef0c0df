using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Logs in. On success the reply holds the user (a SimpleStream of User), the user's
	/// statistics and the address of the ranking server.
	/// </summary>
	class LoginPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public byte						m_typeCode;
		public string					m_userID;
		public string					m_pwd;
		public byte						m_languageCode;
		public byte[]					m_userData;
		public UserRecord				m_record = new UserRecord();
		public string					m_rankingIP;
		public ushort					m_rankingPort;

		public LoginPacket()
		{
			m_code						= (uint)PACKET_CODE.LOGIN;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			ossStream.Encode1(m_typeCode);
			ossStream.EncodeStringToAnsi(m_userID);
			ossStream.EncodeStringToAnsi(m_pwd);
			ossStream.Encode1(m_languageCode);
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();
			if (m_resultCode == ELMEMEX_ERROR_CODE.SUCCESS)
			{
				m_userData				= issStream.DecodeBuffer();
				m_record.Decode(issStream);
				m_rankingIP				= issStream.DecodeStringFromAnsi();
				m_rankingPort			= issStream.Decode2();
			}

			return issStream.CheckSignature();
		}
	}
}
