/*
 * Sends a one-byte account type and an ANSI ID. The reply holds the result code and, only on
 * success, a one-byte existence flag, where nonzero means true.
 */
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Asks whether an account with this type and ID exists.
	/// </summary>
	class CheckUserIDPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public byte						m_typeCode;
		public string					m_userID;
		public bool						m_isExisting;

		public CheckUserIDPacket()
		{
			m_code						= (uint)PACKET_CODE.CHECK_USER_ID;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			ossStream.Encode1(m_typeCode);
			ossStream.EncodeStringToAnsi(m_userID);
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();
			// On failure m_isExisting stays false on a new packet, and the signature check still
			// follows.
			if (m_resultCode == ELMEMEX_ERROR_CODE.SUCCESS)
			{
				m_isExisting			= issStream.Decode1() > 0;
			}

			return issStream.CheckSignature();
		}
	}
}
