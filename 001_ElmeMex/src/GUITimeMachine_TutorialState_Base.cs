/*
 * Uses the same tutorial state machine pattern for the time machine. The base hooks do nothing,
 * the greeting state steps NOTICE, NEED_COIN, NEXT on touches, and the complete state destroys the
 * tutorial and records completion in the saved profile. The static enStateType is shared by every
 * instance and set by each StateOn.
 */
using UnityEngine;

public class GUITimeMachine_TutorialState_Base {
	public static TUTORIAL_TIMEMACHINE_STATE enStateType	= TUTORIAL_TIMEMACHINE_STATE.NONE;

	public virtual void FixedUpdate(){}
	public virtual void StateOn(){}
	public virtual void StateOff(){}
	
	public virtual bool TouchBegin(Vector2 vLTPos , BF2Touch touch){return false;}
}

public class GUITimeMachine_TutorialState_Complete : GUITimeMachine_TutorialState_Base {	
	public override void FixedUpdate() {}
	public override void StateOn() {
		enStateType = TUTORIAL_TIMEMACHINE_STATE.COMPLETE;
		
		// Null-checked here, so completion is still recorded and saved when the tutorial object is
		// already gone.
		if( TimeMachineTutorial.shared != null ) {
			TimeMachineTutorial.shared.DestroyTutorial();
		}
		
		UserProfileInfo.shared.bIsTutorialComplete_TIMEMACHINE = true;
		UserProfileInfo.shared.SaveToLocal();
	}
	public override void StateOff() {}
	
	public override bool TouchBegin(Vector2 vLTPos , BF2Touch touch) {
		return false;
	}	
}
	

public class GUITimeMachine_TutorialState_Greeting : GUITimeMachine_TutorialState_Base {
	public enum enMESSAGE_ORDER {
		NOTICE = 0,
		NEED_COIN,
		NEXT
	};
	
	enMESSAGE_ORDER MessageOrderNumber;
	
	public override void FixedUpdate() {}
	public override void StateOn() {
		enStateType = TUTORIAL_TIMEMACHINE_STATE.GREETING;
	}
	public override void StateOff() {}
	
	public override bool TouchBegin(Vector2 vLTPos , BF2Touch touch) {
		// IsTouchPlz gates input. OffTouchPlz after hiding, and OnTouchPlz passed as the new
		// speech's callback, limit progress to one step per shown speech. MessageOrderNumber
		// starts at NOTICE.
		if( TimeMachineTutorial.shared.IsTouchPlz() ) {	
			if( MessageOrderNumber == enMESSAGE_ORDER.NOTICE ) {
				TimeMachineTutorial.shared.HideSpeech(new delegateClickButton( deleMessageNotice));
			} else if(MessageOrderNumber == enMESSAGE_ORDER.NEED_COIN) {
				TimeMachineTutorial.shared.HideSpeech(new delegateClickButton( deleMessageNotice2 ));
			} else if(MessageOrderNumber == enMESSAGE_ORDER.NEXT) {
				TimeMachineTutorial.shared.HideSpeech(new delegateClickButton( deleMessageNext ));
			}
			
			TimeMachineTutorial.shared.OffTouchPlz();
		}
		
		return true;
	}
	
	void deleMessageNotice() {
		TimeMachineTutorial.shared.ShowSpeech(406030220 , new delegateClickButton(TimeMachineTutorial.shared.OnTouchPlz));
		MessageOrderNumber = enMESSAGE_ORDER.NEED_COIN;
	}
	void deleMessageNotice2() {
		TimeMachineTutorial.shared.ShowSpeech(406030230 , new delegateClickButton(TimeMachineTutorial.shared.OnTouchPlz));
		MessageOrderNumber = enMESSAGE_ORDER.NEXT;
	}
	/// <summary>
	/// Reached on the third accepted touch; hands control to the complete state.
	/// </summary>
	void deleMessageNext() {
		TimeMachineTutorial.shared.SetActionState(new GUITimeMachine_TutorialState_Complete());
	}
}
