/*
 * Sends only the transaction number. On success the reply carries a two-byte stage count, and
 * StageBox.DecodeStage reads one stage per count into m_stageBox.
 */
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Asks for the user's stage records; each stage's fish come with GetStageDetailPacket.
	/// </summary>
	class GetStageInfoPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		/// <summary>
		/// Created with the packet, so a failed reply leaves an empty box rather than null.
		/// </summary>
		public StageBox					m_stageBox = new StageBox();

		public GetStageInfoPacket()
		{
			m_code						= (uint)PACKET_CODE.GET_STAGE_INFO;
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
					m_stageBox.DecodeStage(issStream);
				}
			}

			return issStream.CheckSignature();
		}
	}
}
