// Stands in for EZ GUI's UISlider: a control holding a value from 0 to 1.
using UnityEngine;

public class UISlider : AutoSpriteControlBase
{
	private float fValue;

	public float Value
	{
		get { return fValue; }
		set { fValue = Mathf.Clamp01(value); }
	}
}
