/*
 * Arcade casting practice. It uses the same two-second window and guide button as the simulation
 * step, but prompts only in the POWER state, with no ACC handling and no extra line on a button
 * press.
 */
using UnityEngine;

/// <summary>
/// 캐스팅 실습 게이지.
/// </summary>
public class GUITutorialActionState_CastingGauge_Arcade : ActionStepStateBase {

	float fCheckGaugeDirection = 0;
	float fRightNowTime = 0;
	enCASTING_GAUGE_STATE checkState = enCASTING_GAUGE_STATE.NONE;
	
	public override void FixedUpdate() {
		/// 텀.
		if(fRightNowTime > 0) {
			fRightNowTime -= Time.deltaTime;
			if(fRightNowTime <= 0) {
				GUICastingButton.shared.SetGuideBtnInActive();
			}
		}
		
		/// 멘트를 춰준다.
		if(GUICastingGauge.shared.State == enCASTING_GAUGE_STATE.POWER) {
			/// 나는 게이지.
			if(GUICastingGauge.shared.CheckGaugePosInExpectPower(true)) { // 알려주기.
				fCheckGaugeDirection = GUICastingGauge.shared.fGaugeMovingDirection;
				checkState = GUICastingGauge.shared.State;
				ProAssistant.Speech(407120075, 2f);
				fRightNowTime = 2f;
				GUICastingButton.shared.SetGuideBtnActive();
			}
		}
	}
	
	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase) {
	}
	
	public override void StateOn() {
		/// 음성.
		ProAssistant.Speech(407110070);
	}
	public override void StateOff() {
	}
	public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch) {
		/// 카스팅 버튼 클릭.
		if(fRightNowTime > 0 && GUICastingButton.shared.TouchBegin(vLTPos, touch)) {
			fRightNowTime = 0f;
		}

		/// 짭.
		return true;
	}

}
