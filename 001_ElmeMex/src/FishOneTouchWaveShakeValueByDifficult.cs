using System;

/// <summary>
/// One-touch head shake tuning per fish difficulty. A difficulty past the last entry takes the
/// last entry.
/// </summary>
[Serializable]
public class FishOneTouchWaveShakeValueByDifficult
{
	public FishOneTouchWaveShakeValue[] values = new FishOneTouchWaveShakeValue[0];

	public FishOneTouchWaveShakeValue this[int difficult]
	{
		get
		{
			if(values.Length == 0)
			{
				return new FishOneTouchWaveShakeValue();
			}
			return values[Math.Max(0, Math.Min(difficult, values.Length - 1))];
		}
	}
}
