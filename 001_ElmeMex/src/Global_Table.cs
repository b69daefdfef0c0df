/// <summary>
/// DATA table ids of the treasure minigame: TREASURE holds one int per box type (points per box),
/// RESULT holds the score bands and their coin rewards.
/// </summary>
public enum Global_Table : uint
{
	e_DATA_INGAME_FISH_MINIGAME01_TREASURE	= 601000140,
	e_DATA_INGAME_FISH_MINIGAME01_RESULT	= 601000150
}
