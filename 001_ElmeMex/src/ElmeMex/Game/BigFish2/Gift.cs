using System.Collections.Generic;
using CyleDor.Foundation.Network.NWI;

namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// A gift waiting in the user's gift box. GoodsInfos lists the items of the goods by item code
	/// with their counts.
	/// </summary>
	public class Gift
	{
		public ulong GiftSN { get; internal set; }
		public GIFT_TYPE GiftType { get; internal set; }
		public uint GoodsCode { get; set; }
		public string SenderNickname { get; internal set; }
		public Dictionary<uint, uint> GoodsInfos { get; private set; }

		public Gift()
		{
			GoodsInfos = new Dictionary<uint, uint>();
		}

		internal static Gift Decode(ISmartStream s)
		{
			Gift gift = new Gift() { GiftSN = s.Decode8(), GiftType = (GIFT_TYPE)s.Decode1(), GoodsCode = s.Decode4(), SenderNickname = s.DecodeStringFromUnicode() };
			for (int i = s.Decode1(); i > 0; --i)
			{
				uint itemCode = s.Decode4();
				gift.GoodsInfos[itemCode] = s.Decode4();
			}
			return gift;
		}
	}
}
