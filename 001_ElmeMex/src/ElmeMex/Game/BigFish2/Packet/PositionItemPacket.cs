/*
 * Sends the transaction number, aquarium number, item SN, position, scale and layer-and-order. The
 * reply holds only the transaction number and result code.
 */
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Places an aquarium item: position (x carries the flip), scale and packed layer and order.
	/// </summary>
	class PositionItemPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public byte						m_aquaNum;
		public ulong					m_itemSN;
		public int						m_posX;
		public int						m_posY;
		public byte						m_scale;
		public int						m_layerAndSeq;

		public PositionItemPacket()
		{
			m_code						= (uint)PACKET_CODE.POSITION_ITEM;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			ossStream.Encode1(m_aquaNum);
			ossStream.Encode8(m_itemSN);
			// Signed values go out by their bit pattern through the uint cast, so -5 is written as
			// 4294967291.
			ossStream.Encode4((uint)m_posX);
			ossStream.Encode4((uint)m_posY);
			ossStream.Encode1(m_scale);
			ossStream.Encode4((uint)m_layerAndSeq);
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();

			return issStream.CheckSignature();
		}
	}
}
