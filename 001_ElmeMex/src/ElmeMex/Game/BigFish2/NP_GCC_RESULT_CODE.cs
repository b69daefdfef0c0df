namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// Result of USE_ITEM on a box or coupon item.
	/// </summary>
	public enum NP_GCC_RESULT_CODE : uint
	{
		SUCCESS		= 0,
	}
}
