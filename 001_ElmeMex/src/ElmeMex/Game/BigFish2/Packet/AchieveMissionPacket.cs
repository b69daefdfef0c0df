using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Reports a completed achievement, for the server to give its reward once. The reply echoes
	/// the achievement's code.
	/// </summary>
	class AchieveMissionPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public uint						m_missionCode;

		public AchieveMissionPacket()
		{
			m_code						= (uint)PACKET_CODE.ACHIEVE_MISSION;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			ossStream.Encode4(m_missionCode);
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();
			m_missionCode				= issStream.Decode4();

			return issStream.CheckSignature();
		}
	}
}
