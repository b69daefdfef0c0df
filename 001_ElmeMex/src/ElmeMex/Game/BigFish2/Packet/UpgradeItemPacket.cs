/*
 * Asks for an item upgrade that names a target inventory slot and an additional inventory slot,
 * each given as an inventory-number byte and a slot-number byte. The reply carries the transaction
 * number and result code. On SUCCESS it also carries the target inventory and slot and the
 * m_isSuccess byte. The additional slot is not in the reply.
 */
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
    class UpgradeItemPacket : CloneableSmartPacket
    {
        public uint                     m_resultCode;
        public byte                     m_targetInvenNum;
        public byte                     m_targetSlotNum;
        public byte                     m_additionalInvenNum;
        public byte                     m_additionalSlotNum;
        public byte                     m_isSuccess;

        public UpgradeItemPacket()
        {
            m_code                      = (uint)PACKET_CODE.UPGRADE_ITEM;
        }

        /// <summary>
        /// The copy gets the transaction number and the four slot bytes, while m_resultCode and
        /// m_isSuccess start at zero.
        /// </summary>
        public override object Clone()
        {
            return new UpgradeItemPacket()
            {
                m_transNum              = m_transNum,
                m_targetInvenNum        = m_targetInvenNum,
                m_targetSlotNum         = m_targetSlotNum,
                m_additionalInvenNum    = m_additionalInvenNum,
                m_additionalSlotNum     = m_additionalSlotNum
            };
        }

        public override void DoEncoding(OSmartStream ossStream)
        {
            ossStream.Encode2(m_transNum);
            ossStream.Encode1(m_targetInvenNum);
            ossStream.Encode1(m_targetSlotNum);
            ossStream.Encode1(m_additionalInvenNum);
            ossStream.Encode1(m_additionalSlotNum);
        }

        public override bool DoDecoding(ISmartStream issStream)
        {
            m_transNum = issStream.Decode2();
            m_resultCode = issStream.Decode4();
            // The result code and m_isSuccess are separate values, and the second is read only
            // when the first is SUCCESS. On any other code all three fields are absent and keep
            // their earlier values.
            if (m_resultCode == ELMEMEX_ERROR_CODE.SUCCESS)
            {
                m_targetInvenNum = issStream.Decode1();
                m_targetSlotNum  = issStream.Decode1();
                m_isSuccess      = issStream.Decode1();
            }

            return issStream.CheckSignature();
        }
    }
}
