using System;

/// <summary>
/// A tuning value per fish grade (enFISH_GRADE as index). A grade past the last entry takes the
/// last entry.
/// </summary>
[Serializable]
public class FishValueByGrade
{
	public float[] values = new float[0];

	public float this[int grade]
	{
		get
		{
			if(values.Length == 0)
			{
				return 0f;
			}
			return values[Math.Max(0, Math.Min(grade, values.Length - 1))];
		}
	}
}
