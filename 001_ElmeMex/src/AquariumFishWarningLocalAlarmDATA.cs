using System;

/// <summary>
/// One local notification planned for the aquarium: when it fires and how many coins the fish
/// will have made by then.
/// </summary>
public class AquariumFishWarningLocalAlarmDATA
{
	public DateTime	fishWarningDateTime;
	public int		coinCount;

	public AquariumFishWarningLocalAlarmDATA(DateTime fishWarningDateTime_, int coinCount_)
	{
		fishWarningDateTime	= fishWarningDateTime_;
		coinCount			= coinCount_;
	}
}
