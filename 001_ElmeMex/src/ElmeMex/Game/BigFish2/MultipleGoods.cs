namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// One entry of a BuyMultipleGoods request; Extra carries the aquarium number.
	/// </summary>
	public class MultipleGoods
	{
		public uint GoodsCode;
		public byte Extra;
	}
}
