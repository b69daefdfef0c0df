/*
 * Sends only the transaction number. On success the reply carries a two-byte count of
 * CaughtFishGift records, which are decoded in turn.
 */
using System.Collections.Generic;
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Asks for the food visitors gave to the user's aquarium fish.
	/// </summary>
	class GetCFGiftBoxPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		/// <summary>
		/// Created with the packet, so a failed or empty reply leaves an empty list, never null.
		/// </summary>
		public List<CaughtFishGift>		m_gifts = new List<CaughtFishGift>();

		public GetCFGiftBoxPacket()
		{
			m_code						= (uint)PACKET_CODE.GET_CFGIFT_BOX;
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
				// A count of 0 skips the loop.
				for (int i = issStream.Decode2(); i > 0; --i)
				{
					m_gifts.Add(CaughtFishGift.Decode(issStream));
				}
			}

			return issStream.CheckSignature();
		}
	}
}
