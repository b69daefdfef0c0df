/*
 * Reports a level and star count, and reads back the transaction number, result code, level and
 * stars. The decoded level and star values overwrite the ones that were sent. They are read
 * whatever the result code, so after a failure they hold whatever the server put there.
 */
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
    class UpdateLevelPacket : CloneableSmartPacket
    {
        public uint                 m_resultCode;
        public byte                 m_level;
        public uint                 m_star;

        public UpdateLevelPacket()
        {
            m_code                  = (uint)PACKET_CODE.UPDATE_LEVEL;
        }

        public override object Clone()
        {
            return new UpdateLevelPacket()
            {
                m_transNum          = m_transNum,
                m_level             = m_level,
                m_star              = m_star
            };
        }

        public override void DoEncoding(OSmartStream ossStream)
        {
            ossStream.Encode2(m_transNum);
            // The level is one byte (0 to 255), while the star count takes four bytes.
            ossStream.Encode1(m_level);
            ossStream.Encode4(m_star);
        }

        public override bool DoDecoding(ISmartStream issStream)
        {
            m_transNum          = issStream.Decode2();
            m_resultCode        = issStream.Decode4();
            m_level             = issStream.Decode1();
            m_star              = issStream.Decode4();

            return issStream.CheckSignature();
        }
    }
}
