/*
 * Runs the ancient bait-making tutorial as a small state machine. The base class supplies no-op
 * hooks. The greeting state steps through speech bubbles one touch at a time, and the complete
 * state tears the tutorial down and records it. enStateType is static, so every state instance
 * shares it and the latest StateOn sets it. The greeting goes NOTICE, then NEED_COIN, then NEXT,
 * whose callback switches to the complete state.
 */
using UnityEngine;

public class GUIAncientMakeBait_TutorialState_Base {
	public static TUTORIAL_ANCIENT_MAKEBAIT_STATE enStateType = TUTORIAL_ANCIENT_MAKEBAIT_STATE.NONE;
	
	public virtual void FixedUpdate() {}
	public virtual void StateOn() {}
	public virtual void StateOff() {}

	public virtual bool TouchBegin(Vector2 vLTPos , BF2Touch touch){return false;}
}

public class GUIAncientMakeBait_TutorialState_Complete : GUIAncientMakeBait_TutorialState_Base {
	
	public override void FixedUpdate() {}
	
	public override void StateOn() {
		enStateType = TUTORIAL_ANCIENT_MAKEBAIT_STATE.COMPLETE;
		
		AncientMakeBaitTutorial.shared.DestroyTutorial();	
		
		// The flag is set before SaveToLocal so the saved profile includes it.
		UserProfileInfo.shared.bIsTutorialComplete_ANCIENT_MAKEBAIT = true;
		UserProfileInfo.shared.SaveToLocal();
	}
	public override void StateOff() {}
	
	public override bool TouchBegin(Vector2 vLTPos , BF2Touch touch) {
		return false;
	}	
}
	

public class GUIAncientMakeBait_TutorialState_Greeting : GUIAncientMakeBait_TutorialState_Base {
	public enum enMESSAGE_ORDER {
		NOTICE = 0,
		NEED_COIN,
		NEXT
	};
	
	/// <summary>
	/// Starts at NOTICE, the enum's zero default; only the speech callbacks below advance it.
	/// </summary>
	enMESSAGE_ORDER MessageOrderNumber;
	
	public override void FixedUpdate() {}
	
	public override void StateOn() {
		enStateType = TUTORIAL_ANCIENT_MAKEBAIT_STATE.GREETING;
	}
	
	public override void StateOff() {
	}
	
	public override bool TouchBegin(Vector2 vLTPos , BF2Touch touch) {
		
		// Acts only while IsTouchPlz holds. OffTouchPlz right after each step, and OnTouchPlz
		// passed as the next speech's callback, limit input to one step per shown speech. Returns
		// true whether or not a step was taken.
		if( AncientMakeBaitTutorial.shared.IsTouchPlz() ) {	
			if( MessageOrderNumber == enMESSAGE_ORDER.NOTICE ){
				AncientMakeBaitTutorial.shared.HideSpeech(new delegateClickButton( deleMessageNotice));
			} else if(MessageOrderNumber == enMESSAGE_ORDER.NEED_COIN){
				AncientMakeBaitTutorial.shared.HideSpeech(new delegateClickButton( deleMessageMakeBait ));
			} else if(MessageOrderNumber == enMESSAGE_ORDER.NEXT){
				AncientMakeBaitTutorial.shared.HideSpeech(new delegateClickButton( deleMessageNext ));
			}
			
			AncientMakeBaitTutorial.shared.OffTouchPlz();
		}
		
		return true;
	}
	
	void deleMessageNotice() {
		AncientMakeBaitTutorial.shared.ShowSpeech(406030250 , new delegateClickButton(AncientMakeBaitTutorial.shared.OnTouchPlz));
		MessageOrderNumber = enMESSAGE_ORDER.NEED_COIN;
	}
	
	void deleMessageMakeBait() {
		AncientMakeBaitTutorial.shared.ShowSpeech(406030260 , new delegateClickButton(AncientMakeBaitTutorial.shared.OnTouchPlz));
		MessageOrderNumber = enMESSAGE_ORDER.NEXT;
	}
		
	void deleMessageNext() {
		AncientMakeBaitTutorial.shared.SetActionState(new GUIAncientMakeBait_TutorialState_Complete());
	}
}
