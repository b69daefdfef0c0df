/*
 * Drives the bad gauge by turning a 0–100 bad value into a fill fraction. It blinks when the value
 * rises past the half and nine-tenths marks, and it restores the gauge from saved playing data on
 * Awake.
 */
using UnityEngine;

using muy;

public class GUIFishingGaugeBad : GUIFishingGaugeBase
{
	public static GUIFishingGaugeBad	shared;

	float				fPrevBadNormalize;

	protected override void	Awake()
	{
		shared		= this;

		strGaugeName	= "BAD GAGE";
		gaugeType		= enFISHING_GAUGE_TYPE.BAD;
		base.Awake();

		// A saved zero shows a truly empty gauge, whereas SetGaugeWithValue(0) would show 0.1.
		if( UserStagePlayingData.shared.GetPlayingData().bad == 0)
		{
			SetGauge( 0.0f, true, false);
		}
		else
		{
			SetGaugeWithValue( UserStagePlayingData.shared.GetPlayingData().bad, true);
		}
	}

	public void	SetGaugeWithValue( float fBad, bool bImmediate = false)
	{
		float fNormalize	= fBad/100.0f;

		if( fNormalize > fPrevBadNormalize)
		{
			if( fPrevBadNormalize < 0.5f && fNormalize >= 0.5f)
			{
				SetBlink( 3, 0.5f);
			}
			if( fPrevBadNormalize < 0.9f && fNormalize >= 0.9f)
			{
				SetBlink( 0, 0.8f);
			}
		}

		if( fNormalize < 0.5f)
		{
			SetBlinkStop();
		}

		// Stored before clamping, so a value above 100 is remembered raw for the next crossing
		// test.
		fPrevBadNormalize	= fNormalize;

		if( fNormalize <= 0.0f)
			fNormalize = 0.0f;
		if( fNormalize >= 1.0f)
			fNormalize = 1.0f;

		// Maps 0..1 onto 0.1..1, e.g. bad 40 gives 0.4 and then 0.46.
		fNormalize	= 0.1f + 0.9f * fNormalize;

		aniIcon.SetFrameZero();
		aniIcon.bEndAnimation		= false;
		aniIcon.bLoopEndToFirstFrame	= true;
		aniIcon.SetMaxLoopCnt(1);

		SetGauge( fNormalize, bImmediate);
	}

	protected override void	OnDestroy()
	{
		if( BF2Global.bOnApplicationQuit)
			return;

		base.OnDestroy();

		shared		= null;
	}
}
