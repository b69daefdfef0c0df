/// <summary>
/// ETC sound index of the long-cast countdown; the same clips as enFishingStandbySound.
/// </summary>
public enum enMinigameLongCastSound
{
	countdown1 = 10,
	countdown2 = 11,
	countdown3 = 12,
}
