namespace SE.Flow.Model
{
	/// <summary>
	/// Player level steps the game flow asks for, in the player's level types.
	/// </summary>
	public static class Level
	{
		public static class LEVEL_TYPE
		{
			// The first step past a new player's NOVICE.
			public const enPLAYER_LEVEL_TYPE ROOKIE1 = enPLAYER_LEVEL_TYPE.BRONZE;
		}
	}
}
