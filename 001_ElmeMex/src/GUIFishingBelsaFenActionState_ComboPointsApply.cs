using UnityEngine;

/// <summary>
/// Only waits 1 s, then moves to BonusPointsApply.
/// </summary>
public class GUIFishingBelsaFenActionState_ComboPointsApply : ActionStepStateBase
{
	//-----------------------------------------------------------------------------------
	// Member variable
	float comboControlPoint_Progress;
	float comboControlPoint;
	
	float fDelay;	// 진입에 사용하는 delta값
	
	//-----------------------------------------------------------------------------------
	public GUIFishingBelsaFenActionState_ComboPointsApply()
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
				GUIPopupFishingBelsaFen.shared.SetActionState(new GUIFishingBelsaFenActionState_BonusPointsApply());
			}
			else
			{
				return;
			}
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
	}
	
	public override void StateOff ()
	{
		// 보너스 점수 적용 사운드가 재생되야 하는 구간에서 확인을 누르면 사운드 꺼줘야 함
		SESoundManager.shared.StopClip(enSoundType.OBJECT, (int)enFishingSoundObject.Anm_Counting);			
	}
}
