namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// Result codes of the game server's packets, as the uint the packets carry.
	/// </summary>
	public static class ELMEMEX_ERROR_CODE
	{
		public const uint SUCCESS = (uint)ERR_CODE.ERR_SUCCESS;
	}
}
