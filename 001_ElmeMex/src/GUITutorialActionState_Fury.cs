/*
 * Runs the tutorial step for the fish's fury stage. On entry it puts the swim action into fury
 * mode, turns reeling off and sets line tension to 0.5. Each fixed tick first plays three
 * assistant lines in turn, each waiting for the previous one to end, while the tension gauge
 * follows the line's tension. A touch, accepted only once the touch prompt is up, starts the
 * fish's head shake. About five seconds later, once the fish is back in its tutorial swim, the
 * fish-stamina step follows; FishingResultClosed picks the ending step when the result window
 * closes.
 */
using UnityEngine;

/// <summary>
/// 튜토리얼중 뒤로 튀는 타이밍
/// UI 가 다 정리된 후 물고길 수 조절 하면서 한 5 초 진행 
/// GUITutorialActionState_ExplainFishStamina
/// </summary>
public class GUITutorialActionState_Fury : ActionStepStateBase
{
	//////////////////////////////////////////////////////////////////////////
	//
	public static GUITutorialActionState_Fury	shared;
	//
	//////////////////////////////////////////////////////////////////////////
	private float				fPlayTime;
	private bool				bPause;
	/// <summary>
	/// Set by an accepted touch; it switches FixedUpdate from the speech sequence to the
	/// five-second head-shake wait.
	/// </summary>
	private bool				bHeadShake;
	/// <summary>
	/// b2Step marks that the second line has started and b3Step that the third has started with the
	/// touch prompt; TouchBegin also requires b2Step.
	/// </summary>
	private bool				b2Step;
	private bool				b3Step;

	private void				FixedUpdate_HeadShake()
	{
	}

	public override void		FixedUpdate()
	{
		if ( bHeadShake )
		{
			if ( fPlayTime < 5.0f )
			{
				fPlayTime	+= Time.deltaTime;
				if ( fPlayTime >= 5.0f )
				{
					if ( bPause )
					{
						// UnPause
						BF2Stage.shared.GetCurrentMap().stageTransform.UnPause();
						bPause		= false;
					}
				}
			}
			else
			{
				// Checked on every tick after the 5 s until the fish's state machine returns to
				// its tutorial swim.
				if ( SmartFish.shared.state == enSMART_FISH_ACTION_STATE.TUTORIAL_SWIM )
					GUIStageTutorial.shared.SetActionState( new GUITutorialActionState_ExplainFishStamina() );
			}
		}
		else
		{
			if ( !b3Step )
			{
				// The first 2 s of the step: the first line starts on the tick the count crosses
				// 2.0, e.g. 1.98 + 0.02.
				if ( fPlayTime < 2.0f )
				{
					fPlayTime	+= Time.deltaTime;
					if ( fPlayTime >= 2.0f )
						ProAssistant.Speech( 407130160u, 5.0f );
				}
				else
				{
					if ( !b2Step )
					{
						if ( !ProAssistant.IsSpeechON() )
						{
							ProAssistant.Speech( 407130170u, 5.0f );
							b2Step	= true;
						}
					}
					else
					{
						if ( !ProAssistant.IsSpeechON() )
						{
							// The long duration keeps this line up until TouchBegin hides it;
							// fPlayTime restarts below so the 3-second touch delay counts from the
							// moment the prompt appears.
							ProAssistant.Speech( 407130180u, 99999.0f );
							b3Step		= true;

							{
								GUIStageTutorial.shared.textTouchPlz.gameObject.SetActive( true );
								fPlayTime	= 0.0f;
							}
						}
					}
				}
			}
			else
			{
				// After the third line, time keeps counting so TouchBegin can check the 3 s since
				// the prompt.
				fPlayTime	+= Time.deltaTime;
			}

			// The gauge is refreshed only before the head shake starts.
			GUIFishingTension.shared.SetTension( WellMadeFishingGut.shared.fTension, false );
		}
	}

	//////////////////////////////////////////////////////////////////////////
	// 결과창에서 Quit가 발생 했을때
	public void				FishingResultClosed()
	{
		bool			bCatchFishTutorialComplete = false;
		// Simulation mode checks one achievement and every other mode another; a completed one
		// sends the flow to the re-tutorial ending.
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
		// shared is set here and cleared in StateOff, so it refers to this step only while it is
		// active.
		shared		= this;

		fPlayTime	= 0.0f;

		/////////////////////////////////////////
		SmartFishActionSwim			actionSwim	= SmartFish.shared.actions[(int)enSMART_FISH_ACTION_STATE.SWIM]	as SmartFishActionSwim;
		actionSwim.SetFury();


		GUIFishingReel.shared.SetbReelingEnable( false );


		{
			WellMadeFishingGut.shared.SetTension( 0.5f );
		}
	}


	public override void		StateOff()
	{
		shared	= null;

		GUIFishingReel.shared.SetbReelingEnable( false );

		if ( bPause )
		{
			BF2Stage.shared.GetCurrentMap().stageTransform.UnPause();
		}
	}


	/// <summary>
	/// Accepted only while the touch prompt is visible, the second line has started and at least 3
	/// s have passed since the prompt appeared; it returns false either way.
	/// </summary>
	public override bool		TouchBegin( Vector2 vLTPos, BF2Touch touch )
	{
		// 행동 유발
		if (    GUIStageTutorial.shared.textTouchPlz.gameObject.activeSelf
				&& b2Step
				& fPlayTime >= 3.0f )
		{
			ProAssistant.HideSpeech();

			GUIStageTutorial.shared.textTouchPlz.gameObject.SetActive( false );

			SmartFish.shared.SetState( enSMART_FISH_ACTION_STATE.HEAD_SHAKE );
			bHeadShake	= true;
			fPlayTime	= 0.0f;
		}

		return false;
	}
}
