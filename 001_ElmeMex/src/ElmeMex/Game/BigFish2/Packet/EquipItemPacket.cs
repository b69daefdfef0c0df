using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Equips (or takes off) the item in an inventory slot as the given equipment slot.
	/// </summary>
	class EquipItemPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public bool						m_isEquip;
		public byte						m_itemSlotID;
		public byte						m_invenNum;
		public byte						m_slotNum;

		public EquipItemPacket()
		{
			m_code						= (uint)PACKET_CODE.EQUIP_ITEM;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			ossStream.Encode1((byte)(m_isEquip ? 1 : 0));
			ossStream.Encode1(m_itemSlotID);
			ossStream.Encode1(m_invenNum);
			ossStream.Encode1(m_slotNum);
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();

			return issStream.CheckSignature();
		}
	}
}
