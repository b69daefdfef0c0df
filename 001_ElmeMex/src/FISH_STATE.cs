/// <summary>
/// Mood of a fish in the aquarium.
/// </summary>
public enum FISH_STATE
{
	NORMAL,
	HAPPY,
	ANGRY,
	DEAD,
	MORPH,
}
