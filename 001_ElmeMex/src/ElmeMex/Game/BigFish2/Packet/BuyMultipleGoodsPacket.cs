/*
 * The request body is the transaction number and a one-byte count. Then comes a four-byte goods
 * code and one extra byte per item, followed by the coupon field. The reply holds only the
 * transaction number and result code.
 */
using System.Collections.Generic;
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2.Packet
{
	/// <summary>
	/// Buys several goods at once, at most 255. Like BuyGoodsPacket, BUY_MULTIPLE_GOODS sends a
	/// coupon flag and BUY_MULTIPLE_GOODS_2 the coupon ID.
	/// </summary>
	class BuyMultipleGoodsPacket : CloneableSmartPacket
	{
		public uint						m_resultCode;
		public List<MultipleGoods>		m_goods;
		public bool						m_useCoupon;
		public uint						m_couponID;

		public BuyMultipleGoodsPacket(PACKET_CODE code)
		{
			m_code						= (uint)code;
		}

		public override void DoEncoding(OSmartStream ossStream)
		{
			ossStream.Encode2(m_transNum);
			// The count is cast to one byte, so 256 items would be announced as 0.
			ossStream.Encode1((byte)m_goods.Count);
			foreach (MultipleGoods goods in m_goods)
			{
				ossStream.Encode4(goods.GoodsCode);
				ossStream.Encode1(goods.Extra);
			}
			// Only BUY_MULTIPLE_GOODS_2 writes the four-byte coupon ID; any other code writes the
			// one-byte flag.
			if (m_code == (uint)PACKET_CODE.BUY_MULTIPLE_GOODS_2)
			{
				ossStream.Encode4(m_couponID);
			}
			else
			{
				ossStream.Encode1((byte)(m_useCoupon ? 1 : 0));
			}
		}

		public override bool DoDecoding(ISmartStream issStream)
		{
			m_transNum					= issStream.Decode2();
			m_resultCode				= issStream.Decode4();

			return issStream.CheckSignature();
		}
	}
}
