/*
 * Sends a four-byte map code. The reply repeats it after the result code and, on success, adds a
 * Stage record followed by its fish records.
 */
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Asks for one stage's record with its fish records. The reply echoes the map code.
	/// </summary>
	class GetStageDetailPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public uint						m_mapCode;
		public Stage					m_stage;

		public GetStageDetailPacket()
		{
			m_code						= (uint)PACKET_CODE.GET_STAGE_DETAIL;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			ossStream.Encode4(m_mapCode);
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();
			// Echoed even on failure, when m_stage stays null.
			m_mapCode					= issStream.Decode4();
			if (m_resultCode == ELMEMEX_ERROR_CODE.SUCCESS)
			{
				m_stage					= new Stage() { MapCode = m_mapCode };
				// Decode must run before DecodeRepFishes, because the fish records follow the
				// stage in the stream.
				m_stage.Decode(issStream);
				m_stage.DecodeRepFishes(issStream);
			}

			return issStream.CheckSignature();
		}
	}
}
