using UnityEngine;

/// <summary>
/// Swings the colour between the colour at construction and colorBlink, with fSpeed seconds per
/// half cycle. With fSpeed 0.5, the colour is halfway at 0.25 s, full colorBlink at 0.5 s, and back
/// at 1 s.
/// </summary>
public class PlayObjectBlink
{
	private float fTime;
	private float fDirection = -1f;
	private float fSpeed;
	internal protected PlayObjectBase objBlinker;
	private Color color;
	private Color colorBlink;
	private bool bEnd;

	internal protected bool bOriginColor = true;

	public PlayObjectBlink(PlayObjectBase objBlinker_, float fSpeed_, Color colorBlink_)
	{
		objBlinker = objBlinker_;
		fSpeed = fSpeed_;
		colorBlink = colorBlink_;

		color = objBlinker.GetColor();
	}

	public void FixedUpdate()
	{
		// After End, it keeps running until the cycle returns to the original colour.
		if(bEnd == true && bOriginColor == true)
			return;

		fTime += Time.deltaTime * fDirection;
		bOriginColor = false;

		float fValue = fTime / fSpeed;

		if(fValue >= 0f)
		{
			fValue = 0f;
			fDirection = fDirection * -1;
			bOriginColor = true;
		}
		else if(fValue <= -1f)
		{
			fValue = -1f;
			fDirection = fDirection * -1;
		}

		// fValue(-1 ->  0) to (0 ->  1)
		fValue = -fValue;

		objBlinker.SetColor(Color.Lerp(color, colorBlink, fValue));
	}

	public void Start()
	{
		bEnd = false;
	}

	public void End()
	{
		End(false);
	}

	public void End(bool bColorRecover)
	{
		bEnd = true;
		
		if(bColorRecover == true)
		{
			bOriginColor = true;
			objBlinker.SetColor(color);
		}
	}
}
