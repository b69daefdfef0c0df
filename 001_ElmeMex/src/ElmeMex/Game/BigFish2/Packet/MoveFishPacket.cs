/*
 * Sends the transaction number, the source aquarium number, the fish's eight-byte SN and the
 * target aquarium number. The reply holds only the transaction number and result code before the
 * signature check.
 */
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Moves a fish from one aquarium to another.
	/// </summary>
	class MoveFishPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public byte						m_aquaNum;
		public ulong					m_fishSN;
		public byte						m_toAquaNum;

		public MoveFishPacket()
		{
			m_code						= (uint)PACKET_CODE.MOVE_FISH;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			ossStream.Encode1(m_aquaNum);
			ossStream.Encode8(m_fishSN);
			ossStream.Encode1(m_toAquaNum);
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();

			return issStream.CheckSignature();
		}
	}
}
