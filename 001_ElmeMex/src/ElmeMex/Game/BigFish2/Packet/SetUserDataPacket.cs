/*
 * Sends a typed eight-byte user data value with the transaction number. It reads back the
 * transaction number, the result code, and then the type and value as the server returns them,
 * which overwrite the ones that were sent. Every reply field is read regardless of the result
 * code.
 */
using System;
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
    class SetUserDataPacket : CloneableSmartPacket
    {
        public uint                     m_resultCode;
        public byte                     m_type;
        public UInt64                   m_data1;

        public SetUserDataPacket()
        {
            m_code                      = (uint)PACKET_CODE.SET_USER_DATA;
        }

        public override object Clone()
        {
            return new SetUserDataPacket()
            {
                m_transNum              = m_transNum,
                m_type                  = m_type,
                m_data1                 = m_data1
            };
        }

        public override void DoEncoding(OSmartStream ossStream)
        {
            ossStream.Encode2(m_transNum);
            ossStream.Encode1(m_type);
            // m_type is one byte and m_data1 always takes eight bytes, whatever the type selects.
            ossStream.Encode8(m_data1);
        }

        public override bool DoDecoding(ISmartStream issStream)
        {
            m_transNum          = issStream.Decode2();
            m_resultCode        = issStream.Decode4();
            m_type              = issStream.Decode1();
            m_data1             = issStream.Decode8();
            return issStream.CheckSignature();
        }
    }
}
