/*
 * Sends only the transaction number. On success, UserRecord.Decode reads the record from the reply
 * right after the result code.
 */
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Asks for the user's multiplayer and play statistics.
	/// </summary>
	class GetRecordPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		/// <summary>
		/// Created with the packet, so a failed reply still yields an empty UserRecord rather than
		/// null.
		/// </summary>
		public UserRecord				m_record = new UserRecord();

		public GetRecordPacket()
		{
			m_code						= (uint)PACKET_CODE.GET_RECORD;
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
				m_record.Decode(issStream);
			}

			return issStream.CheckSignature();
		}
	}
}
