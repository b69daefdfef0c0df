using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Sets an aquarium fish's remaining life time and how much it has eaten; a life time of 0 with
	/// nothing eaten removes a dead fish.
	/// </summary>
	class ChangeFishStatePacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public byte						m_aquaNum;
		public ulong					m_fishSN;
		public uint						m_lifeTime;
		public byte						m_cntEaten;

		public ChangeFishStatePacket()
		{
			m_code						= (uint)PACKET_CODE.CHANGE_FISH_STATE;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			ossStream.Encode1(m_aquaNum);
			ossStream.Encode8(m_fishSN);
			ossStream.Encode4(m_lifeTime);
			ossStream.Encode1(m_cntEaten);
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();

			return issStream.CheckSignature();
		}
	}
}
