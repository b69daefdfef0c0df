namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// Result code of a multiplayer request, compared with the uint retCode of an event.
	/// </summary>
	public static class RET_CODE
	{
		public const uint SUCCESS = 0;
	}
}
