using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Moves a count of an item from one inventory slot to another; the new slot contents follow
	/// in NOTIFY_INVENTORY_SLOT_UPDATED.
	/// </summary>
	class MoveItemPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public byte						m_srcInvenNum;
		public byte						m_srcSlotNum;
		public byte						m_count;
		public byte						m_destInvenNum;
		public byte						m_destSlotNum;

		public MoveItemPacket()
		{
			m_code						= (uint)PACKET_CODE.MOVE_ITEM;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			ossStream.Encode1(m_srcInvenNum);
			ossStream.Encode1(m_srcSlotNum);
			ossStream.Encode1(m_count);
			ossStream.Encode1(m_destInvenNum);
			ossStream.Encode1(m_destSlotNum);
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();

			return issStream.CheckSignature();
		}
	}
}
