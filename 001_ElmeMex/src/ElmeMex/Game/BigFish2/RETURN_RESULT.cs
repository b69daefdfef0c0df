namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// Result of PLAY_GACHA.
	/// </summary>
	public enum RETURN_RESULT : uint
	{
		SUCCESS		= 0,
	}
}
