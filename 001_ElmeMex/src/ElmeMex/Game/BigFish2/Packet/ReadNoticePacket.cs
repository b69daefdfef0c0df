/*
 * Sends the transaction number, a one-byte count and each notice SN as eight bytes. The reply
 * holds the transaction number and result code.
 */
using System.Collections.Generic;
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Marks notices as read, at most 255 in one request.
	/// </summary>
	class ReadNoticePacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public List<ulong>				m_noticeSNs;

		public ReadNoticePacket()
		{
			m_code						= (uint)PACKET_CODE.READ_NOTICE;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			// The count is cast to a byte, so a list of 256 would be announced as 0.
			ossStream.Encode1((byte)m_noticeSNs.Count);
			foreach (ulong sn in m_noticeSNs)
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
