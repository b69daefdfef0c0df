/*
 * Asks the server to restore purchased goods. After the transaction number it sends the goods
 * code, two IAP strings, an extra byte and a version byte. Every reply carries the transaction
 * number, result code and goods code, but the coin amount follows only when the result is SUCCESS.
 * DoDecoding must therefore check the result before it reads any further.
 */
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
    class RestoreGoodsPacket : CloneableSmartPacket
    {
        public uint                     m_resultCode;
        public uint                     m_goodsCode;
        public string                   m_iapData1;
        public string                   m_iapData2;
        public uint                     m_coin;
        public byte                     m_extra;
        public byte                     m_version;

        public RestoreGoodsPacket()
        {
            m_code                  = (uint)PACKET_CODE.RESTORE_GOODS;
        }

        /// <summary>
        /// Only request-side fields are copied, so m_resultCode and m_coin start at zero in the
        /// copy.
        /// </summary>
        public override object Clone()
        {
            return new RestoreGoodsPacket()
            {
                m_transNum          = m_transNum,
                m_goodsCode         = m_goodsCode,
                m_iapData1          = m_iapData1,
                m_iapData2          = m_iapData2,
                m_extra             = m_extra,
                m_version           = m_version
            };
        }

        public override void DoEncoding(OSmartStream ossStream)
        {
            ossStream.Encode2(m_transNum);
            ossStream.Encode4(m_goodsCode);
            ossStream.EncodeStringToAnsi(m_iapData1);
            ossStream.EncodeStringToAnsi(m_iapData2);
            ossStream.Encode1(m_extra);
            ossStream.Encode1(m_version);
        }

        public override bool DoDecoding(ISmartStream issStream)
        {
            m_transNum              = issStream.Decode2();
            m_resultCode            = issStream.Decode4();
            m_goodsCode             = issStream.Decode4();

            // On any other result the coin value is not in the stream and m_coin keeps its earlier
            // value, which is zero on a fresh packet. Reading it anyway would misalign the stream
            // for the signature check.
            if (m_resultCode == ELMEMEX_ERROR_CODE.SUCCESS)
            {
                m_coin              = issStream.Decode4();
            }

            return issStream.CheckSignature();
        }
    }
}
