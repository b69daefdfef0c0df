/*
 * Asks for a fish in an aquarium to be resurrected, or deleted when m_isDeleting is set, and
 * decodes the server's reply. The request is the transaction number, aquarium number, eight-byte
 * fish serial and a flag byte. The reply echoes these after the result code, and it adds the
 * remaining lifetime only for a successful request that is not deleting.
 */
using System;
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
    class ResurrectFishPacket : CloneableSmartPacket
    {
        public uint                     m_resultCode;
        public byte                     m_aquaNum;
        public UInt64                   m_fishSN;
        public bool                     m_isDeleting;
        public uint                     m_remainedLifeTime;

        public ResurrectFishPacket()
        {
            m_code                      = (uint)PACKET_CODE.RESURRECT_FISH;
        }

        public override object Clone()
        {
            return new ResurrectFishPacket()
            {
                m_transNum              = m_transNum,
                m_aquaNum               = m_aquaNum,
                m_fishSN                = m_fishSN,
                m_isDeleting            = m_isDeleting
            };
        }

        public override void DoEncoding(OSmartStream ossStream)
        {
            ossStream.Encode2(m_transNum);
            ossStream.Encode1(m_aquaNum);
            ossStream.Encode8(m_fishSN);
            // The flag goes out as exactly 1 or 0.
            ossStream.Encode1((byte)(m_isDeleting ? 1 : 0));
        }

        public override bool DoDecoding(ISmartStream issStream)
        {
            m_transNum    = issStream.Decode2();
            m_resultCode  = issStream.Decode4();
            m_aquaNum     = issStream.Decode1();
            m_fishSN      = issStream.Decode8();
            // Any nonzero byte decodes as true, so 1 and 255 both mean deleting.
            m_isDeleting  = issStream.Decode1() > 0 ? true : false;

            // Both conditions must hold, so a failed or deleting reply carries no lifetime and
            // m_remainedLifeTime keeps its earlier value. For example, SUCCESS with flag 0 reads
            // four more bytes, while SUCCESS with flag 1 goes straight to the signature check.
            if (m_resultCode == ELMEMEX_ERROR_CODE.SUCCESS && m_isDeleting == false)
            {
                m_remainedLifeTime = issStream.Decode4();
            }

            return issStream.CheckSignature();
        }
    }
}
