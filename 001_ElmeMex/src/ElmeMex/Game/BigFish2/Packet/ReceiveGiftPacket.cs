using System.Collections.Generic;
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Takes a gift out of the gift box. The reply echoes the gift and, on success, lists the goods
	/// it gave.
	/// </summary>
	class ReceiveGiftPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public ulong					m_giftSN;
		public List<uint>				m_goodsCodes = new List<uint>();

		public ReceiveGiftPacket()
		{
			m_code						= (uint)PACKET_CODE.RECEIVE_GIFT;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			ossStream.Encode8(m_giftSN);
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();
			m_giftSN					= issStream.Decode8();
			if (m_resultCode == ELMEMEX_ERROR_CODE.SUCCESS)
			{
				for (int i = issStream.Decode1(); i > 0; --i)
				{
					m_goodsCodes.Add(issStream.Decode4());
				}
			}

			return issStream.CheckSignature();
		}
	}
}
