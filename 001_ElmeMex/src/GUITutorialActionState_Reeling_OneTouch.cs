/*
 * Teaches one-touch reeling in three phases tracked by two flags. First the player raises line
 * tension above 0.59, which disables the reel. After that line ends, a long line and the
 * reeling-out tutorial play, and 3 s later the code drives the reel itself. Once tension falls
 * below 0.31 the reel is disabled again, and when the last line ends the fury step follows.
 */
using UnityEngine;

public class GUITutorialActionState_Reeling_OneTouch : ActionStepStateBase
{
	private float			fStartFeetLength;
	private bool			bReelingComplete;
	private bool			bExplainReleaseComplete;
	private float			fPlayTime;

	public override void	FixedUpdate()
	{
		// Keeping the previous time lets the 3-second trigger fire only on the single tick that
		// crosses it, e.g. 2.99 to 3.01.
		float			fPrevPlayTime			= fPlayTime;
		fPlayTime	+= Time.deltaTime;

		////////////////////////////
		if ( !bReelingComplete )
		{
			float		fFeetLength	= CELL_SIZE.GetFeetLengthFromLB( WellMadeFishingGut.shared.vLure );
			if ( WellMadeFishingGut.shared.fTension > 0.59f )
			{
				bReelingComplete	= true;

				ProAssistant.Speech( 407130130u, 5.0f );

				////
				GUIStageTutorial.shared.aniReelingGuide.gameObject.SetActive( false );
				GUIFishingReel.shared.SetbReelingEnable( false );
				fStartFeetLength	= CELL_SIZE.GetFeetLengthFromLB( WellMadeFishingGut.shared.vLure );
			}
		}
		else if ( bReelingComplete && !bExplainReleaseComplete )
		{
			if ( !ProAssistant.IsSpeechON() )
			{
				// While this 99999-second line is on, later ticks take the else branch, so this
				// block runs once, after the first phase's 5-second line ends.
				ProAssistant.Speech( 407130140u, 99999.0f );


				GUIStageLightTutorial.shared.ShowTutorial_ReelingOut();
				fPlayTime	= 0.0f;
			}
			else
			{
				// 대사 재생 3초 후 자동 조작
				if ( fPrevPlayTime < 3.0f && fPlayTime >= 3.0f )
				{
					GUIFishingReel.shared.SetbReelingEnable( true );
					// A new touch with finger id 1 is sent as begin, move and end at the origin,
					// so the reel gets one full touch cycle without player input.
					BF2Touch		touch	= new BF2Touch();
					touch.fingerId			= 1;
					GUIFishingReel.shared.TouchBegin( Vector2.zero, touch );
					GUIFishingReel.shared.TouchMove( Vector2.zero, touch );
					GUIFishingReel.shared.TouchEnd( Vector2.zero, touch );
				}

				float		fFeetLength	= CELL_SIZE.GetFeetLengthFromLB( WellMadeFishingGut.shared.vLure );
				// This test runs on any tick with speech on, including while the first phase's
				// short line is still playing.
				if ( WellMadeFishingGut.shared.fTension < 0.31f )
				{
					bExplainReleaseComplete	= true;

					ProAssistant.Speech( 407130150u, 5.0f );

					GUIStageLightTutorial.shared.OffTutorial_ReelingFinger();

					GUIFishingReel.shared.SetbReelingEnable( false );
				}
			}
		}
		else if ( bExplainReleaseComplete )
		{
			if ( !ProAssistant.IsSpeechON() )
			{
				GUIStageTutorial.shared.SetActionState( new GUITutorialActionState_Fury() );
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
		


		fStartFeetLength	= CELL_SIZE.GetFeetLengthFromLB( WellMadeFishingGut.shared.vLure );


		ProAssistant.Speech( 407130120u, 99999.0f );



		GUIStageTutorial.shared.aniReelingGuide.gameObject.SetActive( true );
	}


	public override void		StateOff()
	{
	}


	public override bool		TouchBegin( Vector2 vLTPos, BF2Touch touch )
	{
		// Passed on to the reel, which this step has the player hold.
		return false;
	}
}
