using UnityEngine;

public class GUIFishingBelsaFenActionState_BadGaugeApply : ActionStepStateBase
{
	//-----------------------------------------------------------------------------------
	// Member variable
	float bad_Progress;
	float bad;
	
	float fDelay;
	
	//-----------------------------------------------------------------------------------
	public GUIFishingBelsaFenActionState_BadGaugeApply()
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
		
		if(bad_Progress < 0f)
		{
			return;
		}
		
		// 애니메이션 하고
		bad_Progress -= 1f;
		
		// 공략도
		float lPercentNow = UserStagePlayingData.shared.GetPlayingData().good / StageManager.shared.GetClearExp() * 100; 	// 현재공략치
		// Good gauge: good as a percent of clear exp, minus the amount drained, as a 0 to 1
		// fraction floored at 0. Good 90 of 100 with 20 drained gives 0.70.
		float lPercentTerm = lPercentNow - (bad - bad_Progress); // 공략치 감소 치
		float lPercentResult = lPercentTerm / 100;	// 최종치
		if(lPercentResult <= 0f)
		{
			lPercentResult = 0f;
		}
		
		// 애니메이션 표시하고
		if(bad_Progress <= 0f)
		{
			bad_Progress = 0f;
		}
		
		// 공략도
		GUIPopupFishingBelsaFen.shared.SetGauge(GUIPopupFishingBelsaFen.shared.sprGoodGauge, GUIPopupFishingBelsaFen.shared.sprGoodGaugeCap, lPercentResult);
		
		// 노력도
		GUIPopupFishingBelsaFen.shared.SetGauge(GUIPopupFishingBelsaFen.shared.sprBadGauge, GUIPopupFishingBelsaFen.shared.sprBadGaugeCap, bad_Progress / 100);
		
		// 끝나면 다음으로
		if(bad_Progress <= 0f)
		{
			// 신기록인지 검사해서 별 표시 효과로 진입하든지, 신기록이 표시되는 타임으로 진입하든지 하자
			if(GUIPopupFishingBelsaFen.shared.isNewRecord())
				GUIPopupFishingBelsaFen.shared.SetActionState(new GUIFishingBelsaFenActionState_RecordStar());	// 별 추가 획득 애니메이션 효과
			else
				GUIPopupFishingBelsaFen.shared.SetActionState(new GUIFishingBelsaFenActionState_RecordText());	// 신기록 달성
		}
	}
	
	//-----------------------------------------------------------------------------------
	// Event handler
	
	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
	}
	
	public override void StateOn ()
	{
		// 보너스만큼 deltaTime은 딜레이출력
		fDelay = 1f;
		
		// Bad after bonuses, floored at 0. Bad 80, perfect 10, combo 5 gives 65.
		bad_Progress = bad = UserStagePlayingData.shared.GetPlayingData().bad - 
			ProAngler.shared.GetPerfectControlPoint() - 
			ProAngler.shared.GetMaxComboPoint();
		if (bad <= 0)
		{
			bad_Progress = bad = 0f;
		}
	}
	
	public override void StateOff ()
	{
		// 보너스 점수 적용 사운드가 재생되야 하는 구간에서 확인을 누르면 사운드 꺼줘야 함
		SESoundManager.shared.StopClip(enSoundType.OBJECT, (int)enFishingSoundObject.Anm_Counting);
	}
}
