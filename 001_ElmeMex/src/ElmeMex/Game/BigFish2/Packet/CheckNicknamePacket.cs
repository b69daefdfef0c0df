/*
 * Sends the nickname as a Unicode string after the transaction number. The reply gives the result
 * code and, on success, two one-byte flags, where any nonzero value means true.
 */
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Asks whether a user has this nickname, and whether that user refuses gifts.
	/// </summary>
	class CheckNicknamePacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public string					m_nickname;
		public bool						m_isExisting;
		public bool						m_isGiftRefused;

		public CheckNicknamePacket()
		{
			m_code						= (uint)PACKET_CODE.CHECK_NICKNAME;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			ossStream.EncodeStringToUnicode(m_nickname);
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();
			// On failure the flags are not read and keep their earlier values, which are false on
			// a new packet.
			if (m_resultCode == ELMEMEX_ERROR_CODE.SUCCESS)
			{
				m_isExisting			= issStream.Decode1() > 0;
				m_isGiftRefused			= issStream.Decode1() > 0;
			}

			return issStream.CheckSignature();
		}
	}
}
