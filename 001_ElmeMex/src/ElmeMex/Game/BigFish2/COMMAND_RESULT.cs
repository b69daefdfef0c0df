namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// Result of DO_ACTION. ALREADY_ACTED answers an action the user already did to the same
	/// target today (a second "I like it" on one aquarium).
	/// </summary>
	public enum COMMAND_RESULT : uint
	{
		ALREADY_ACTED	= 120123001,
	}
}
