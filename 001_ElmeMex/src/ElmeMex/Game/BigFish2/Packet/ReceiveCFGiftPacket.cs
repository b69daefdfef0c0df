/*
 * Sends the transaction number, a two-byte count and each gift SN as eight bytes. The reply holds
 * only the transaction number and result code before the signature check.
 */
using System.Collections.Generic;
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Tells the server the given fish food gifts were taken.
	/// </summary>
	class ReceiveCFGiftPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public List<ulong>				m_cfGiftSNs;

		public ReceiveCFGiftPacket()
		{
			m_code						= (uint)PACKET_CODE.RECEIVE_CFGIFT;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			// The count is cast to ushort; the list must not be null.
			ossStream.Encode2((ushort)m_cfGiftSNs.Count);
			foreach (ulong sn in m_cfGiftSNs)
			{
				ossStream.Encode8(sn);
			}
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();

			return issStream.CheckSignature();
		}
	}
}
