using UnityEngine;

/// <summary>
/// 캐스팅 성공 체크, 연출.
/// </summary>
public class GUITutorialActionState_CastingSuccess : ActionStepStateBase {

	public override void FixedUpdate() {
		// Checked on every fixed step, so the switch happens as soon as the assistant stops
		// speaking.
		if(!ProAssistant.IsSpeechON()) {
			/// 시작할까?
			GUIStageTutorial.shared.SetActionState(new GUITutorialActionState_ExplainStaminaUI());
		}
	}
	
	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase) {
	}
	
	public override void StateOn() {
		/// 음성.
		if(GUICastingGauge.shared.IsExpectPower() && GUICastingGauge.shared.accSetLevel == 0) {
			/// 대사가 다르다.
			ProAssistant.Speech(407120090);
		}
		else {
			ProAssistant.Speech(407120100);
		}
	}
	public override void StateOff() {
	}
	public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch) {
		return true; // 못터치.
	}
}
