/*
 * Asks to use an aquarium item, given by item code and a two-byte quantity. The reply is the
 * transaction number, result code, item code and quantity. The reply values replace the ones sent
 * and are read on every result code, so the layout never varies.
 */
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
    class UseAquariumItemPacket : CloneableSmartPacket
    {
        public uint                 m_resultCode;
        public uint                 m_itemCode;
        public ushort               m_quantity;

        public UseAquariumItemPacket()
        {
            m_code                  = (uint)PACKET_CODE.USE_AQUARIUM_ITEM;
        }

        public override object Clone()
        {
            return new UseAquariumItemPacket()
            {
                m_transNum          = m_transNum,
                m_itemCode          = m_itemCode,
                m_quantity          = m_quantity
            };
        }

        public override void DoEncoding(OSmartStream ossStream)
        {
            ossStream.Encode2(m_transNum);
            ossStream.Encode4(m_itemCode);
            // The quantity is a ushort, so it ranges from 0 to 65535 per request.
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
