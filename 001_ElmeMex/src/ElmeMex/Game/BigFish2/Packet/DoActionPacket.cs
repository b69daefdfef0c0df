using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Reports a social action (ACTION_ID) with up to four parameters, such as "I like it" on
	/// the aquarium of the user whose SN is the first parameter.
	/// </summary>
	class DoActionPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public byte						m_actionID;
		public uint						m_param1;
		public uint						m_param2;
		public uint						m_param3;
		public uint						m_param4;

		public DoActionPacket()
		{
			m_code						= (uint)PACKET_CODE.DO_ACTION;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			ossStream.Encode1(m_actionID);
			ossStream.Encode4(m_param1);
			ossStream.Encode4(m_param2);
			ossStream.Encode4(m_param3);
			ossStream.Encode4(m_param4);
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();

			return issStream.CheckSignature();
		}
	}
}
