/*
 * Sends only the transaction number. The reply gives the result code and, on success, the new ID
 * as an ANSI string.
 */
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Asks the server for a new guest account ID.
	/// </summary>
	class GetGuestIDPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public string					m_guestID;

		public GetGuestIDPacket()
		{
			m_code						= (uint)PACKET_CODE.GET_GUEST_ID;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();
			if (m_resultCode == ELMEMEX_ERROR_CODE.SUCCESS)
			{
				// On failure m_guestID stays null on a new packet.
				m_guestID				= issStream.DecodeStringFromAnsi();
			}

			return issStream.CheckSignature();
		}
	}
}
