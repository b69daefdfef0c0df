/*
 * Sends only the transaction number. On success the reply carries a two-byte count of Gift
 * records, collected by their gift SN.
 */
using System.Collections.Generic;
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Asks for the gifts waiting for the user.
	/// </summary>
	class GetGiftBoxPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public Dictionary<ulong, Gift>	m_gifts = new Dictionary<ulong, Gift>();

		public GetGiftBoxPacket()
		{
			m_code						= (uint)PACKET_CODE.GET_GIFT_BOX;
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
				for (int i = issStream.Decode2(); i > 0; --i)
				{
					Gift gift			= Gift.Decode(issStream);
					// A gift SN sent twice keeps the later record. The dictionary starts empty, so
					// a failure leaves it empty.
					m_gifts[gift.GiftSN] = gift;
				}
			}

			return issStream.CheckSignature();
		}
	}
}
