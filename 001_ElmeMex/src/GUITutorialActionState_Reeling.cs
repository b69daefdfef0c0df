/*
 * Teaches reeling. Entry enables the reel, records how far out the lure is, plays a line chosen by
 * mode and shows the reeling guide. Once the player has pulled the lure in by more than 15 feet,
 * the step plays a short line, hides the guide and disables the reel. When that line ends,
 * swim-control training follows.
 */
using UnityEngine;

public class GUITutorialActionState_Reeling : ActionStepStateBase
{
	private float			fStartFeetLength;
	private bool			bReelingComplete;

	public override void	FixedUpdate()
	{
		

		if ( !bReelingComplete )
		{
			float		fFeetLength	= CELL_SIZE.GetFeetLengthFromLB( WellMadeFishingGut.shared.vLure );
			// Distance reeled is start minus current, e.g. 40 ft down to 24.5 ft gives 15.5 and
			// completes; exactly 15 does not.
			if ( fStartFeetLength - fFeetLength > 15.0f )
			{
				bReelingComplete	= true;

				ProAssistant.Speech( 407120202u, 5.0f );

				GUIStageTutorial.shared.aniReelingGuide.gameObject.SetActive( false );

				// 감기 동작을 멈추자
				GUIFishingReel.shared.SetbReelingEnable( false );
			}
		}
		else
		{
			// 대사가 다 끝나면
			if ( !ProAssistant.IsSpeechON() )
			{
				GUIStageTutorial.shared.SetActionState( new GUITutorialActionState_TrainingSwimControl() );
			}
		}
	}


	public void					PlayObjectTransitionEndDelegate( enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase )
	{
	}



	//////////////////////////////////////////////////////////////////////////
	//
	public override void		StateOn()
	{
		GUIFishingReel.shared.SetbReelingEnable( true );



		// Taken once on entry, so every later tick measures against where the lure was when the
		// step began.
		fStartFeetLength	= CELL_SIZE.GetFeetLengthFromLB( WellMadeFishingGut.shared.vLure );


		if ( StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION )
		{
			ProAssistant.Speech( 407120201u, 99999.0f );
		}
		else if ( StageManager.shared.playMode == enSTAGE_PLAY_MODE.ARCADE )
		{
			ProAssistant.Speech( 407110201u, 99999.0f );
		}
		else
		{
			ProAssistant.Speech( 407130120u, 99999.0f );
		}




		GUIStageTutorial.shared.aniReelingGuide.gameObject.SetActive( true );
	}


	public override void		StateOff()
	{
	}


	public override bool		TouchBegin( Vector2 vLTPos, BF2Touch touch )
	{
		// Passed on to the reel, which this step has the player turn.
		return false;
	}
}
