/// <summary>
/// ETC sound index of the multiplay countdown; the same clips as enMinigameLongCastSound.
/// </summary>
public enum enFishingStandbySound
{
	CountDown1 = 10,
	CountDown2 = 11,
	CountDown3 = 12,
}
