/*
 * Runs the step in which the fish goes groggy and the player reels it in. Entry plays a line
 * chosen by mode, drains the fish's stamina with a large negative amount, sets it groggy, shows
 * the reeling guide and enables the reel. Each tick hides the guide once the fishing silhouette
 * animation is inactive. When the result window closes, FishingResultClosed uses the play mode's
 * catch achievement to choose between the re-tutorial ending and normal completion.
 */
using UnityEngine;

public class GUITutorialActionState_Groggy : ActionStepStateBase
{
	//////////////////////////////////////////////////////////////////////////
	//
	public static GUITutorialActionState_Groggy	shared;
	//
	//////////////////////////////////////////////////////////////////////////

	public override void		FixedUpdate()
	{
		if ( !FishingSilhouetteAni.shared.gameObject.activeSelf )
		{
			GUIStageTutorial.shared.aniReelingGuide.gameObject.SetActive( false );
		}
	}

	//////////////////////////////////////////////////////////////////////////
	// 결과창에서 Quit가 발생 했을때
	public void				FishingResultClosed()
	{
		bool			bCatchFishTutorialComplete = false;
		// Simulation reads one achievement and any other mode reads another; if it is completed,
		// the tutorial has been finished before.
		if ( StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION )
			bCatchFishTutorialComplete	= UserAchievement.shared.GetAchievementState( 701010020u ) == enACHIEVEMENT_STATE.COMPLETE;
		else
			bCatchFishTutorialComplete	= UserAchievement.shared.GetAchievementState( 701010010u ) == enACHIEVEMENT_STATE.COMPLETE;
		if ( bCatchFishTutorialComplete )
		{
			// 리 튜토리얼 이다
			// 리 튜토리얼 끝 UI 보여주고 끝
			GUIStageTutorial.shared.SetActionState( new GUITutorialActionState_ReTutorialEnd() );
		}
		else
		{
			GUIStageTutorial.shared.SetActionState( new GUITutorialActionState_Complete() );
		}
	}


	

	public void				PlayObjectTransitionEndDelegate( enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase )
	{
	}



	//////////////////////////////////////////////////////////////////////////
	//
	public override void		StateOn()
	{
		shared	= this;


		////
		if ( StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION )
		{
			ProAssistant.Speech( 407120271u );
		}
		else if ( StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH )
		{
			ProAssistant.Speech( 407130190u );
		}
		else
		{
			ProAssistant.Speech( 407110250u );
		}


		/////////////////////////////////////
		SmartFish.shared.AddStamina( -100000.0f );
		SmartFish.shared.SetState( enSMART_FISH_ACTION_STATE.GROGGY );


		/////////////////////////////////////
		{
			GUIStageTutorial.shared.aniReelingGuide.gameObject.SetActive( true );
		}


		GUIFishingReel.shared.SetbReelingEnable( true );
	}


	public override void		StateOff()
	{
		shared	= null;


		// The guide is also hidden on exit, which covers leaving the step before the silhouette
		// went inactive.
		GUIStageTutorial.shared.aniReelingGuide.gameObject.SetActive( false );
	}


	public override bool		TouchBegin( Vector2 vLTPos, BF2Touch touch )
	{
		return false;
	}
}
