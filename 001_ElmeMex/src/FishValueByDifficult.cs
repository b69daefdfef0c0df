using System;

/// <summary>
/// A tuning value per fish difficulty. A difficulty past the last entry takes the last entry.
/// </summary>
[Serializable]
public class FishValueByDifficult
{
	public float[] values = new float[0];

	public float this[int difficult]
	{
		get
		{
			if(values.Length == 0)
			{
				return 0f;
			}
			return values[Math.Max(0, Math.Min(difficult, values.Length - 1))];
		}
	}
}
