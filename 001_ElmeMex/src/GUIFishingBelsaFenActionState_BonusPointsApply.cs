/*
 * Counts the perfect-control bonus down on screen and shows its effect on the bad gauge. StateOn
 * copies the bonus into a fixed total and a progress value and sets a one-second delay.
 * FixedUpdate waits out that delay and starts the counting sound. It then lowers progress by 0.25
 * per step, redraws the gauge and the number, and moves to the bad-gauge apply state when progress
 * reaches zero. StateOff stops the counting sound.
 */
using UnityEngine;

public class GUIFishingBelsaFenActionState_BonusPointsApply : ActionStepStateBase
{
	//-----------------------------------------------------------------------------------
	// Member variable
	float perfectControlPoint_Progress;
	/// <summary>
	/// The total read at entry; perfectControlPoint minus progress is the part already counted into
	/// the gauge.
	/// </summary>
	float perfectControlPoint;
	
	float fDelay;	// 진입에 사용하는 delta값
	
	//-----------------------------------------------------------------------------------
	public GUIFishingBelsaFenActionState_BonusPointsApply()
	{
	}
	
	//-----------------------------------------------------------------------------------
	// Implements ActionStepStateBase
	public override void FixedUpdate()
	{
		// 딜레이 사용
		if(fDelay > 0f)
		{
			fDelay -= Time.deltaTime;
			
			// 딜레이를 0으로 내릴 때
			if(fDelay <= 0f)
			{
				SESoundManager.shared.PlayClip(enSoundType.OBJECT, (int)enFishingSoundObject.Anm_Counting);			
			}
			else
			{
				return;
			}
		}
		
		// 애니메이션 하고
		perfectControlPoint_Progress -= 0.25f;
		if(perfectControlPoint_Progress <= 0f)
		{
			perfectControlPoint_Progress = 0f;
		}
		
		// 노력도 = 노력포인트 - 퍼펙션PTS - 콤보PTS
		float lPercentNow = UserStagePlayingData.shared.GetPlayingData().bad - 
			(perfectControlPoint - perfectControlPoint_Progress) -
			ProAngler.shared.GetMaxComboPoint();
		
		// Example: bad 80, a bonus of 10 with 4 already counted, and max combo 20 give 80 - 4 - 20
		// = 56, drawn as 0.56; a negative result is clamped to 0.
		float lPercentResult = lPercentNow / 100;	// 최종치
		if(lPercentResult <= 0f)
		{
			lPercentResult = 0f;
		}
		
		GUIPopupFishingBelsaFen.shared.SetGauge(GUIPopupFishingBelsaFen.shared.sprBadGauge, GUIPopupFishingBelsaFen.shared.sprBadGaugeCap, lPercentResult);
		GUIPopupFishingBelsaFen.shared.textPerfectMovement_No.textMesh.SetAppendFormatInTable(0, (int)perfectControlPoint_Progress);
		
		if(perfectControlPoint_Progress <= 0f)
		{
			GUIPopupFishingBelsaFen.shared.SetActionState(new GUIFishingBelsaFenActionState_BadGaugeApply());
		}
	}
	
	//-----------------------------------------------------------------------------------
	// Event handler
	
	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
	}	
	
	public override void StateOn ()
	{
		// With no bonus the delay stays 0, so the first FixedUpdate plays no sound, clamps
		// progress from -0.25 to 0 and moves on at once.
		perfectControlPoint_Progress = perfectControlPoint = ProAngler.shared.GetPerfectControlPoint();
		
		// 여기까지 들어왔는데 퍼펙트가 없는 것이라면 딜레이를 무시합니다.
		if(perfectControlPoint > 0f)
			fDelay = 1f;
	}
	
	public override void StateOff ()
	{
		SESoundManager.shared.StopClip(enSoundType.OBJECT, (int)enFishingSoundObject.Anm_Counting);			
	}
}
