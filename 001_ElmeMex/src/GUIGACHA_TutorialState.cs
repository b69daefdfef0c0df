/*
 * Runs the gacha-screen tutorial as a set of states that react to touches through
 * GACHATutorial.shared. The greeting state advances one message per touch while the touch prompt
 * is shown. Each step hides the current speech, and the hide callback shows the next message and
 * moves the order on; the last step switches to the completion state. Completion tears the
 * tutorial down and records it as finished in the locally saved profile. One static field, shared
 * by all states, holds the state kind.
 */
using UnityEngine;
using BF2statistics;

public class GUIGACHA_TutorialState_Base
{
	/// <summary>
	/// Static, so every state instance and any outside reader see the kind set by the last state
	/// that ran StateOn.
	/// </summary>
	public static TUTORIAL_GACHA_STATE			enStateType		=	TUTORIAL_GACHA_STATE.NONE;
	
	public virtual void FixedUpdate () {}
	public virtual void StateOn () {}
	public virtual void StateOff () {}
	
	public virtual bool TouchBegin (Vector2 vLTPos, BF2Touch touch) {return false;}
}

public class GUIGACHA_TutorialState_Complete : GUIGACHA_TutorialState_Base
{
	
	public override void FixedUpdate()
	{
		
	}
	public override void StateOn()
	{
		enStateType					=	TUTORIAL_GACHA_STATE.COMPLETE;
		GACHATutorial.shared.DestroyTutorial();
		
		UserProfileInfo.shared.bIsTutorialComplete_GACHA			=	true;
		UserProfileInfo.shared.SaveToLocal();
	}
	public override void StateOff()
	{
		
	}
	
	public override bool TouchBegin (Vector2 vLTPos, BF2Touch touch)
	{
		return false;
	}
}

public class GUIGACHA_TutorialState_Greeting : GUIGACHA_TutorialState_Base
{
	public enum enMESSAGE_ORDER			:		int
	{
		NOTICE,
		NEED_COIN,
		NEXT,
	}
	
	/// <summary>
	/// Starts at NOTICE, the enum's zero value; each speech callback moves it forward one step.
	/// </summary>
	enMESSAGE_ORDER						MessageOrderNumber;

	public override void FixedUpdate()
	{
		
	}
	public override void StateOn()
	{
		enStateType					=	TUTORIAL_GACHA_STATE.GREETING;
	}
	public override void StateOff()
	{
		
	}
	
	public override bool TouchBegin (Vector2 vLTPos, BF2Touch touch)
	{
		// The prompt is turned off before hiding, so taps during the hide animation skip this
		// block and return true without advancing again.
		if( GACHATutorial.shared.IsTouchPlz() )
		{
			if( MessageOrderNumber == enMESSAGE_ORDER.NOTICE )
			{
				GACHATutorial.shared.OffTouchPlz();
				GACHATutorial.shared.HideSpeech(deleMessageNotice);
			}else if( MessageOrderNumber == enMESSAGE_ORDER.NEED_COIN )
			{
				GACHATutorial.shared.OffTouchPlz();
				GACHATutorial.shared.HideSpeech(deleMessageNeedCoin);
			}else if( MessageOrderNumber == enMESSAGE_ORDER.NEXT )
			{
				GACHATutorial.shared.OffTouchPlz();
				GACHATutorial.shared.HideSpeech(deleMessageNext);
			}
		}
		return true;
	}
	
	void	deleMessageNotice	()
	{
		GACHATutorial.shared.ShowSpeech				(406030190, GACHATutorial.shared.OnTouchPlz);
		MessageOrderNumber							=	enMESSAGE_ORDER.NEED_COIN;
	}
	
	void	deleMessageNeedCoin	()
	{
		GACHATutorial.shared.ShowSpeech				(406030200, GACHATutorial.shared.OnTouchPlz);
		MessageOrderNumber							=	enMESSAGE_ORDER.NEXT;
	}
	
	void	deleMessageNext	()
	{
		// The last greeting step hands over to the completion state, which destroys the tutorial.
		GACHATutorial.shared.SetActionState(new GUIGACHA_TutorialState_Complete());
	}
	

}
