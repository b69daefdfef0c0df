/*
 * Asks to use a quantity of the items in a given inventory slot. The reply gives the transaction
 * number and result code. On SUCCESS it also gives a reward goods code, then m_isUnequipped, then
 * m_itemSlotID, in that order. None of these three values are sent in the request.
 */
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
    class UseItemPacket : CloneableSmartPacket
    {
        public uint                 m_resultCode;
        public byte                 m_invenNum;
        public byte                 m_slotNum;
        public byte                 m_quantity;       
        public uint                 m_goodsCodeReward;
        public byte                 m_isUnequipped;
        public byte                 m_itemSlotID;

        public UseItemPacket()
        {
            m_code                  = (uint)PACKET_CODE.USE_ITEM;
        }

        public override object Clone()
        {
            return new UseItemPacket()
            {
                m_transNum          = m_transNum,
                m_invenNum          = m_invenNum,
                m_slotNum           = m_slotNum,
                m_quantity          = m_quantity
            };
        }

        public override void DoEncoding(OSmartStream ossStream)
        {
            ossStream.Encode2(m_transNum);
            ossStream.Encode1(m_invenNum);
            ossStream.Encode1(m_slotNum);
            // The quantity is a single byte here, unlike the two-byte quantity in the
            // aquarium-item packets.
            ossStream.Encode1(m_quantity);
        }

        public override bool DoDecoding(ISmartStream issStream)
        {
            m_transNum          = issStream.Decode2();
            m_resultCode        = issStream.Decode4();
            // On failure the reward code and the two bytes are absent and keep their earlier
            // values, which are zero in a cloned packet.
            if (m_resultCode == ELMEMEX_ERROR_CODE.SUCCESS)
            {
                m_goodsCodeReward   = issStream.Decode4();
                m_isUnequipped      = issStream.Decode1();
                m_itemSlotID        = issStream.Decode1();
            }

            return issStream.CheckSignature();
        }
    }
}
