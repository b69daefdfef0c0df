/*
 * Makes the float nibble and, outside one-touch mode, plays a 5-second line. It moves to the bite
 * step on the first tick with no line speaking; in one-touch mode no line starts here, so that can
 * be the very first tick.
 */
using UnityEngine;

public class GUITutorialActionState_Nibble : ActionStepStateBase
{
	public override void		FixedUpdate()
	{
		if ( !ProAssistant.IsSpeechON() )
		{
			GUIStageTutorial.shared.SetActionState( new GUITutorialActionState_Bite() );
		}
	}


	public void					PlayObjectTransitionEndDelegate( enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase )
	{
	}



	//////////////////////////////////////////////////////////////////////////
	//
	public override void		StateOn()
	{
		if ( StageManager.shared.playMode != enSTAGE_PLAY_MODE.ONE_TOUCH )
			ProAssistant.Speech( 407120140u, 5.0f );


		/////////////////////////////////////
		FishingFloatAni.shared.SetNibble();

	}


	public override void		StateOff()
	{
	}


	public override bool		TouchBegin( Vector2 vLTPos, BF2Touch touch )
	{
		return true;
	}
}
