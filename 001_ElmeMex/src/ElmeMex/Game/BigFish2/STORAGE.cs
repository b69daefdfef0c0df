namespace ElmeMex.Game.BigFish2
{
	/// <summary>
	/// How many slots a user's storage has: aquariums 0 to 2.
	/// </summary>
	public enum STORAGE
	{
		AQUARIUM	= 3,
	}
}
