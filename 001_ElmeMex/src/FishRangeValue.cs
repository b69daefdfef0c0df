using System;
using UnityEngine;

/// <summary>
/// A tuning range; GetfRandom draws a value inside it.
/// </summary>
[Serializable]
public class FishRangeValue
{
	public float Min;
	public float Max;

	public FishRangeValue()
	{
	}

	public FishRangeValue(float fMin, float fMax)
	{
		Min = fMin;
		Max = fMax;
	}

	public float GetfRandom()
	{
		return UnityEngine.Random.Range(Min, Max);
	}
}
