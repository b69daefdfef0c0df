/*
 * Plays a speech line chosen by play mode on entry, then moves to the Nibble step as soon as the
 * speech is no longer on.
 */
using UnityEngine;

public class GUITutorialActionState_WaitingBite : ActionStepStateBase
{
	public GUITutorialActionState_WaitingBite()
	{
	}
	
	public override void FixedUpdate()
	{
		if ( ProAssistant.shared.IsSpeechOn() == false )
		{
			GUIStageTutorial.shared.SetActionState( new GUITutorialActionState_Nibble() );
		}
	}

	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
	}

	public override void StateOn()
	{
		// One-touch mode gets its own speech line; every other mode shares the second.
		if ( StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH )
		{
			ProAssistant.Speech( 407130100 );
		}
		else
		{
			ProAssistant.Speech( 407120130 );
		}
	}

	public override void StateOff()
	{
	}

	public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		return true;
	}
};
