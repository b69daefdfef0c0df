/*
 * A sync message with no body: encoding writes nothing, and decoding only returns the result of
 * CheckSignature. It derives from SmartPacket rather than CloneableSmartPacket and defines no
 * Clone.
 */
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
    class SyncPacket : SmartPacket
    {
        public SyncPacket()
        {
            m_code                  = (uint)PACKET_CODE.SYNC;
        }

        public override void DoEncoding(OSmartStream stream)
        {}

        public override bool DoDecoding(ISmartStream stream)
        {
            return stream.CheckSignature();
        }
    }
}
