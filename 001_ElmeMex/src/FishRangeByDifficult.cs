using System;

/// <summary>
/// A tuning range per fish difficulty. A difficulty past the last entry takes the last entry.
/// </summary>
[Serializable]
public class FishRangeByDifficult
{
	public FishRangeValue[] values = new FishRangeValue[0];

	public FishRangeValue this[int difficult]
	{
		get
		{
			if(values.Length == 0)
			{
				return new FishRangeValue();
			}
			return values[Math.Max(0, Math.Min(difficult, values.Length - 1))];
		}
	}
}
