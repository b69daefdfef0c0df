using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Adds one play's perfect moves (five kinds) and line breaks to the user's statistics.
	/// </summary>
	class PlaySingleRecordPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public byte[]					m_perfectMovs = new byte[5];
		public byte						m_lineBreak;

		public PlaySingleRecordPacket()
		{
			m_code						= (uint)PACKET_CODE.PLAY_SINGLE_RECORD;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			foreach (byte count in m_perfectMovs)
			{
				ossStream.Encode1(count);
			}
			ossStream.Encode1(m_lineBreak);
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();

			return issStream.CheckSignature();
		}
	}
}
