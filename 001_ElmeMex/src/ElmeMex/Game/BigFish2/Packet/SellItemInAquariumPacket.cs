/*
 * Asks to sell one item in an aquarium, identified by aquarium number, the m_isFish byte and an
 * eight-byte item serial. The reply echoes those fields after the transaction number and result
 * code. The reply layout is fixed: every field is read whatever the result code, unlike the
 * packets that branch on SUCCESS.
 */
using System;
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
    class SellItemInAquariumPacket : CloneableSmartPacket
    {
        public uint                 m_resultCode;
        public byte                 m_aquaNum;
        public byte                 m_isFish;
        public UInt64               m_itemSN;

        public SellItemInAquariumPacket()
        {
            m_code                  = (uint)PACKET_CODE.SELL_ITEM_IN_AQUARIUM;
        }

        public override object Clone()
        {
            return new SellItemInAquariumPacket()
            {
                m_transNum          = m_transNum,
                m_aquaNum           = m_aquaNum,
                m_isFish            = m_isFish,
                m_itemSN            = m_itemSN
            };
        }

        public override void DoEncoding(OSmartStream ossStream)
        {
            ossStream.Encode2(m_transNum);
            ossStream.Encode1(m_aquaNum);
            // m_isFish is sent as the raw byte with no 0/1 normalising, so the server sees
            // whatever value the caller stored.
            ossStream.Encode1(m_isFish);
            ossStream.Encode8(m_itemSN);
        }

        public override bool DoDecoding(ISmartStream issStream)
        {
            m_transNum          = issStream.Decode2();
            m_resultCode        = issStream.Decode4();
            m_aquaNum           = issStream.Decode1();
            m_isFish            = issStream.Decode1();
            m_itemSN            = issStream.Decode8();

            return issStream.CheckSignature();
        }
    }
}
