/*
 * Bite step: StateOn plays a mode-specific assistant line and makes the float bite. Outside
 * one-touch, it also shows bubble animation 0. FixedUpdate moves to ExplainTensionUI once the
 * angler's state becomes FISHING. StateOff hides the bubble and the speech.
 */
using UnityEngine;

/// <summary>
/// 입질.
/// </summary>
public class GUITutorialActionState_Bite : ActionStepStateBase {

	public override void FixedUpdate() {
		// Checked on every fixed step, so the switch happens on the first step after the angler
		// reaches FISHING.
		if(ProAngler.shared.state == enANGLER_ACTION_STATE.FISHING) {

			/// 알려주기.
			GUIStageTutorial.shared.SetActionState(new GUITutorialActionState_ExplainTensionUI());
		}
	}
	
	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase) {
	}
	
	public override void StateOn() {
		/// 음성.
		if(StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH) {
			ProAssistant.Speech(407130110, 99999);
		}
		else {
			ProAssistant.Speech(407120150, 99999);
		}

		/// 입질 주자.
		FishingFloatAni.shared.SetBite();


		/// UI Explain1.
		if(StageManager.shared.playMode != enSTAGE_PLAY_MODE.ONE_TOUCH) {
			GUIStageTutorial.shared.aniTutorial.gameObject.SetActive(true);
			GUIStageTutorial.shared.aniTutorial.SetAnimation(0);
			GUIStageTutorial.shared.aniTutorial.bEndAnimation = false;
			GUIStageTutorial.shared.aniTutorial.SetMaxLoopCnt(0);
		}
		
	}
	public override void StateOff() {
		GUIStageTutorial.shared.aniTutorial.gameObject.SetActive(false);
		ProAssistant.HideSpeech();
	}
	public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch) {
		return false; // false면 뒤에서 입질을 시작시킴. 통과.
	}
}
