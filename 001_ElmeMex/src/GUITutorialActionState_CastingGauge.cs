/*
 * Simulation casting practice. On each fixed step it checks GUICastingGauge. When the gauge is
 * inside the expected power zone (POWER) or the first acceleration step (ACC), it plays a line,
 * lights the guide button and opens a two-second window. During that window a touch is forwarded
 * to the casting button. When the window runs out, the guide button is turned off.
 */
using UnityEngine;

/// <summary>
/// 캐스팅 실습 게이지.
/// </summary>
public class GUITutorialActionState_CastingGauge : ActionStepStateBase {

	/// <summary>
	/// Direction and state at the last ACC prompt, so one pass through the ACC zone prompts only
	/// once instead of on every frame.
	/// </summary>
	float fCheckGaugeDirection = 0;
	float fRightNowTime = 0;
	enCASTING_GAUGE_STATE checkState = enCASTING_GAUGE_STATE.NONE;

	public override void FixedUpdate() {
		// Countdown example: starting at 2f with 0.02 s steps, the button goes off after about 100
		// fixed steps.
		if(fRightNowTime > 0) {
			fRightNowTime -= Time.deltaTime;
			if(fRightNowTime <= 0) {
				GUICastingButton.shared.SetGuideBtnInActive();
			}
		}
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
		else if(GUICastingGauge.shared.State == enCASTING_GAUGE_STATE.ACC) {
			/// 엑셀 게이지.
			if(GUICastingGauge.shared.CheckGaugePosInAcc1Step(true)) {
				if(fCheckGaugeDirection != GUICastingGauge.shared.fGaugeMovingDirection ||checkState != GUICastingGauge.shared.State) {
					
					fCheckGaugeDirection = GUICastingGauge.shared.fGaugeMovingDirection;
					checkState = GUICastingGauge.shared.State;
					ProAssistant.Speech(407120075, 2f);
					fRightNowTime = 2f;
					GUICastingButton.shared.SetGuideBtnActive();
				}
			}
		}
	}
	
	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase) {
	}
	
	public override void StateOn() {
		/// 음성.
		ProAssistant.Speech(407120070);
	}
	public override void StateOff() {
	}
	public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch) {
		
		/// 카스팅 버튼 클릭.
		if(fRightNowTime > 0 && GUICastingButton.shared.TouchBegin(vLTPos, touch)) {
			fRightNowTime = 0f;

			/// 엑셀대사로 하트비트를 지운다.
			if(GUICastingGauge.shared.State == enCASTING_GAUGE_STATE.ACC) {
				ProAssistant.Speech(407120080);
			}
		}
		
		/// 짭.
		return true;
	}
}
