namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// The product byte sent with HELLO: the build kind in the low bits, the store in the high
	/// four bits (one store at a time).
	/// </summary>
	public enum ProductVersion
	{
		COMERCIAL			= 0x01,
		PAID				= 0x02,
		OLLEH_SERVICE		= 0x10,
		GOOGLE_SERVICE		= 0x20,
		APPLE_SERVICE		= 0x30,
		TSTORE_SERVICE		= 0x40,
		NSTORE_SERVICE		= 0x50,
		LGUSTORE_SERVICE	= 0x60,
		FACEBOOK_CANVAS		= 0x70,
	}
}
