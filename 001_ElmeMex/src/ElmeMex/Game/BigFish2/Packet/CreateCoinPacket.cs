using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Turns the minutes a fish spent happy into coins; the new coin total follows in
	/// NOTIFY_POINT_UPDATED.
	/// </summary>
	class CreateCoinPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public byte						m_aquaNum;
		public ulong					m_fishSN;
		public uint						m_happyTime;

		public CreateCoinPacket()
		{
			m_code						= (uint)PACKET_CODE.CREATE_COIN;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			ossStream.Encode1(m_aquaNum);
			ossStream.Encode8(m_fishSN);
			ossStream.Encode4(m_happyTime);
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();

			return issStream.CheckSignature();
		}
	}
}
