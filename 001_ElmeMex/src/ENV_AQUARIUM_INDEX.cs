/// <summary>
/// Index of the extra aquariums in aquariumAll; the first aquarium (0) is always open.
/// </summary>
public enum ENV_AQUARIUM_INDEX
{
	FIRST = 1,
	SECOND = 2,
}
