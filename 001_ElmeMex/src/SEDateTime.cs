using System;

/// <summary>
/// The game's clock. Save stamps, fish life times and notice ids all read the time here.
/// </summary>
public static class SEDateTime
{
	public static DateTime Now
	{
		get { return DateTime.Now; }
	}

	public static DateTime UtcNow
	{
		get { return DateTime.UtcNow; }
	}
}
