using System;

/// <summary>
/// One-touch head shake tuning of one difficulty: the wave's size level (15 small, 25 large), the
/// range of its movement speed in degrees and the tension it adds per second in percent.
/// </summary>
[Serializable]
public class FishOneTouchWaveShakeValue
{
	public int				sizeLevel = 15;
	public FishRangeValue	movementDegree = new FishRangeValue();
	public float			tension;
}
