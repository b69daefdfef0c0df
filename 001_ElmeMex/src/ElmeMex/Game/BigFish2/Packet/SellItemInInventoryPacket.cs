/*
 * Asks to sell m_itemCnt items from a given inventory and slot. The reply gives the transaction
 * number and result code, and on SUCCESS two more bytes, m_isUnequipped and m_itemSlotID, which
 * the request never sends.
 */
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
    class SellItemInInventoryPacket : CloneableSmartPacket
    {
        public uint                 m_resultCode;
        public byte                 m_invenNum;
        public byte                 m_slotNum;
        public byte                 m_itemCnt;
        public byte                 m_isUnequipped;
        public byte                 m_itemSlotID;

        public SellItemInInventoryPacket()
        {
            m_code                  = (uint)PACKET_CODE.SELL_ITEM_IN_INVENTORY;
        }

        /// <summary>
        /// The copy holds the transaction number and the three request bytes, and its reply fields
        /// start at zero.
        /// </summary>
        public override object Clone()
        {
            return new SellItemInInventoryPacket()
            {
                m_transNum          = m_transNum,
                m_invenNum          = m_invenNum,
                m_slotNum           = m_slotNum,
                m_itemCnt           = m_itemCnt
            };
        }

        public override void DoEncoding(OSmartStream ossStream)
        {
            ossStream.Encode2(m_transNum);
            ossStream.Encode1(m_invenNum);
            ossStream.Encode1(m_slotNum);
            // The count is one byte, so one request covers 0 to 255 items.
            ossStream.Encode1(m_itemCnt);
        }

        public override bool DoDecoding(ISmartStream issStream)
        {
            m_transNum          = issStream.Decode2();
            m_resultCode        = issStream.Decode4();
            // On failure the two trailing bytes are absent and the fields keep their earlier
            // values. Callers must check m_resultCode before they use them.
            if (m_resultCode == ELMEMEX_ERROR_CODE.SUCCESS)
            {
                m_isUnequipped      = issStream.Decode1();
                m_itemSlotID        = issStream.Decode1();
            }

            return issStream.CheckSignature();
        }
    }
}
