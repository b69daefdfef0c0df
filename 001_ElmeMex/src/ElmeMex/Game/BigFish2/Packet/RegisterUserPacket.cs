/*
 * Builds the register-user request and reads its reply. The constructor tags it with the
 * REGISTER_USER code. DoEncoding writes the type code, ID, password, nickname, country code and
 * character code, and DoDecoding reads back a single result code. Neither direction carries a
 * transaction number, unlike the other request packets here.
 */
using System;
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
    class RegisterUserPacket:CloneableSmartPacket
    {
        public uint m_resultCode;
        public byte m_typeCode;
        public string m_userID;
        public string m_pwd;
        public string m_nickname;
        public UInt16 m_countryCode;
        public uint m_characterCode;

        public RegisterUserPacket()
        {
            m_code = (uint)PACKET_CODE.REGISTER_USER;
        }

        public override void DoEncoding(OSmartStream ossStream)
        {
            ossStream.Encode1(m_typeCode);
            ossStream.EncodeStringToAnsi(m_userID);
            ossStream.EncodeStringToAnsi(m_pwd);
            // The nickname goes through the Unicode string encoder, while the ID and password go
            // through the ANSI one.
            ossStream.EncodeStringToUnicode(m_nickname);
            ossStream.Encode2(m_countryCode);
            ossStream.Encode4(m_characterCode);
        }

        public override bool DoDecoding(ISmartStream issStream)
        {
            m_resultCode = issStream.Decode4();

            return issStream.CheckSignature();
        }
    }
}
