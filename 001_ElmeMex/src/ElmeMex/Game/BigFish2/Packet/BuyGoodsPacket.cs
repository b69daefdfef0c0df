using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Buys goods, for the user or as a gift to the receiver's nickname. iapData1 and iapData2 hold
	/// a store receipt for goods paid with real money. BUY_GOODS sends a coupon flag, BUY_GOODS_2
	/// the coupon ID. The reply always echoes the goods code.
	/// </summary>
	class BuyGoodsPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public uint						m_goodsCode;
		public string					m_iapData1;
		public string					m_iapData2;
		public byte						m_extra;
		public bool						m_useCoupon;
		public uint						m_couponID;
		public string					m_receiver;

		public BuyGoodsPacket(PACKET_CODE code)
		{
			m_code						= (uint)code;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			ossStream.Encode4(m_goodsCode);
			ossStream.EncodeStringToAnsi(m_iapData1);
			ossStream.EncodeStringToAnsi(m_iapData2);
			ossStream.Encode1(m_extra);
			if (m_code == (uint)PACKET_CODE.BUY_GOODS_2)
			{
				ossStream.Encode4(m_couponID);
			}
			else
			{
				ossStream.Encode1((byte)(m_useCoupon ? 1 : 0));
			}
			ossStream.EncodeStringToUnicode(m_receiver);
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();
			m_goodsCode					= issStream.Decode4();

			return issStream.CheckSignature();
		}
	}
}
