/*
 * Sends a matching request that lists friend serial numbers, and reads back the transaction number
 * and result code. The encoded body is the two-byte transaction number, then a one-byte count,
 * then one four-byte value for each entry of m_friendSNs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
    class RequestMatchingPacket : CloneableSmartPacket
    {
        public uint                     m_resultCode;
        public List<uint>               m_friendSNs;

        public RequestMatchingPacket()
        {
            m_code          = (uint)PACKET_CODE.REQUEST_MATCHING;
        }

        /// <summary>
        /// The copy holds the same List instance as the original rather than a new list, so adding
        /// or removing a friend through either packet changes both.
        /// </summary>
        public override object Clone()
        {
            return new RequestMatchingPacket()
            {
                m_transNum          = m_transNum,
                m_friendSNs         = m_friendSNs
            };
        }

        public override void DoEncoding(OSmartStream ossStream)
        {
            ossStream.Encode2(m_transNum);
            // m_friendSNs must be set before encoding, because reading Count on a null list
            // throws.
            ossStream.Encode1((byte)m_friendSNs.Count);
            foreach(uint friend in m_friendSNs)
            {
                ossStream.Encode4(friend);
            }
        }

        public override bool DoDecoding(ISmartStream issStream)
        {
            m_transNum          = issStream.Decode2();
            m_resultCode        = issStream.Decode4();           

            return issStream.CheckSignature();
        }
    }
}
