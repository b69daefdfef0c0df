using UnityEngine;

/// <summary>
/// Eases a length down to 0 over a number of Play steps. GetfTotalLength is what remains (the
/// full length right after SetSmooth, exactly 0 after the last step) and GetfSmoothSpeed what the
/// last step covered. The level bends the pace: 0 is even, negative starts fast and slows down
/// (-1000 fully), positive starts slow and speeds up (1000 fully). PlaySpeed scales how far each
/// Play advances.
/// </summary>
public class SmoothSpeed
{
	float fLength;
	float fRemain;
	float fFrame;
	int iTotalFrame;
	float fLevel;
	float fSmoothSpeed;

	public float PlaySpeed = 1.0f;

	public void Init()
	{
		fLength = 0;
		fRemain = 0;
		fFrame = 0;
		iTotalFrame = 0;
		fLevel = 0;
		fSmoothSpeed = 0;
		PlaySpeed = 1.0f;
	}

	public void SetSmooth(int iTotalFrame_, float fLength_, int iLevel)
	{
		iTotalFrame = iTotalFrame_;
		fLength = fLength_;
		fRemain = fLength_;
		fFrame = 0;
		fLevel = Mathf.Clamp(iLevel / 1000.0f, -1.0f, 1.0f);
		fSmoothSpeed = 0;
	}

	public void Play()
	{
		if(fRemain == 0.0f)
		{
			fSmoothSpeed = 0;
			return;
		}

		fFrame += PlaySpeed;
		float u = (iTotalFrame <= 0) ? 1.0f : Mathf.Clamp(fFrame / iTotalFrame, 0.0f, 1.0f);

		// Progress blends the even pace with a quadratic ease.
		float fEase = (fLevel >= 0.0f) ? u * u : 1.0f - (1.0f - u) * (1.0f - u);
		float fProgress = (1.0f - Mathf.Abs(fLevel)) * u + Mathf.Abs(fLevel) * fEase;

		float fNewRemain = (u >= 1.0f) ? 0.0f : fLength * (1.0f - fProgress);
		fSmoothSpeed = fRemain - fNewRemain;
		fRemain = fNewRemain;
	}

	public float GetfTotalLength()
	{
		return fRemain;
	}

	public float GetfTotalLength_Inverse()
	{
		return fLength - fRemain;
	}

	public float GetfSmoothSpeed()
	{
		return fSmoothSpeed;
	}
}
