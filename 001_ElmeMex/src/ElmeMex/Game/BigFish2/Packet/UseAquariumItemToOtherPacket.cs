/*
 * Asks to use an aquarium item on another user's caught fish. The body is the transaction number,
 * the other user's serial, an eight-byte caught-fish serial, the item code and the quantity. The
 * reply holds only the transaction number, result code, item code and quantity, so m_otherUserSN
 * and m_caughtFishSN stay as sent after decoding.
 */
using System;
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
    class UseAquariumItemToOtherPacket : CloneableSmartPacket
    {
        public uint                 m_resultCode;
        public uint                 m_otherUserSN;
        public UInt64               m_caughtFishSN;
        public uint                 m_itemCode;
        public ushort               m_quantity;       
    
        public UseAquariumItemToOtherPacket()
        {
            m_code                  = (uint)PACKET_CODE.USE_AQUARIUM_ITEM_TO_OTHER;
        }

        /// <summary>
        /// All five request fields are copied, so the copy encodes the same body again, and its
        /// m_resultCode starts at zero.
        /// </summary>
        public override object Clone()
        {
            return new UseAquariumItemToOtherPacket()
            {
                m_transNum          = m_transNum,
                m_otherUserSN       = m_otherUserSN,
                m_caughtFishSN      = m_caughtFishSN,
                m_itemCode          = m_itemCode,
                m_quantity          = m_quantity
            };
        }

        public override void DoEncoding(OSmartStream ossStream)
        {
            ossStream.Encode2(m_transNum);
            ossStream.Encode4(m_otherUserSN);
            ossStream.Encode8(m_caughtFishSN);
            ossStream.Encode4(m_itemCode);
            ossStream.Encode2(m_quantity);
        }

        public override bool DoDecoding(ISmartStream issStream)
        {
            m_transNum          = issStream.Decode2();
            m_resultCode        = issStream.Decode4();
            m_itemCode          = issStream.Decode4();
            m_quantity          = issStream.Decode2();

            return issStream.CheckSignature();
        }
    }
}
