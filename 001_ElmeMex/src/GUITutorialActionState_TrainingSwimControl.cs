/*
 * Tutorial step that trains swim control by alternating the fish's side. Each round makes the fish
 * swim, and after 1 s pauses the stage until the angler's direction is opposite the fish's. While
 * that holds, the stage runs and hold time builds up. Once it reaches the difficulty's swim
 * reaction time, the success is counted and the side flips. After two successes per side it moves
 * to ExplainJumpControl.
 */
using UnityEngine;

public class GUITutorialActionState_TrainingSwimControl : ActionStepStateBase
{
	SmartFishActionSwim smartActionSwim;
	SmartFishActionTutorialSwim smartActionTutorialSwim;
	AnglerActionFishing anglerFishing;

	int leftCount = 0;
	int rightCount = 0;

	float fSwimTime = 0.0f;
	bool bWaitingReaction = false;
	float fReactionContinuesTime = 0.0f;

	public GUITutorialActionState_TrainingSwimControl()
	{
	}
	
	public override void FixedUpdate()
	{
		if ( bWaitingReaction == false )
		{
			fSwimTime += Time.deltaTime;

			if ( fSwimTime >= 1.0f )
			{
				if ( BF2Stage.shared.GetCurrentMap().stageTransform.pauseCount == 0 )
				{
					BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
				}

				bWaitingReaction = true;
			}
		}
		else
		{
            // The fish direction times -1 gives the opposite side, so the angler must point away
            // from the fish.
            if ( ((int)SmartFish.shared.direction * -1) == ((int)anglerFishing.fishingDirection) )
			{
				if ( BF2Stage.shared.GetCurrentMap().stageTransform.pauseCount > 0 )
				{
					BF2Stage.shared.GetCurrentMap().stageTransform.UnPause();
				}

				// Hold time is only reset in SetupTraningDirection, so it keeps adding up across
				// moments where the input stops matching.
				fReactionContinuesTime += Time.deltaTime;
				
				if ( fReactionContinuesTime >= FishDifficultInfo.shared.GetSwimReactionTime( SmartFish.shared.GetDifficultRampage() ) )
				{
					ProAngler.shared.ControlSuccess(false, false);
					
					if ( SmartFish.shared.direction == enSMART_FISH_DIRECTION.LEFT )
					{
						leftCount++;
					}
					else if ( SmartFish.shared.direction == enSMART_FISH_DIRECTION.RIGHT )
					{
						rightCount++;
					}
					
					// Sides alternate after each success, so four successes (L, R, L, R when
					// starting left) give two per side and end the step.
					if ( ( leftCount == 2 ) &&
						 ( rightCount == 2 ) )
					{
						GUIStageTutorial.shared.SetActionState( new GUITutorialActionState_ExplainJumpControl() );
					}
					else
					{
						SetupTraningDirection( (enSMART_FISH_DIRECTION)(((int)SmartFish.shared.direction) * -1) );
					}
				}
			}
			else
			{
				// A wrong direction keeps or puts the stage back in pause, adding a pause only
				// when none is active.
				if ( BF2Stage.shared.GetCurrentMap().stageTransform.pauseCount == 0 )
				{
					BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
				}
			}
		}
	}

	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
	}

	/// <summary>
	/// Releases any pause, sets the side, starts the tutorial swim, resets the round's timers, and
	/// shows the guide animation and speech line for that side.
	/// </summary>
	void SetupTraningDirection( enSMART_FISH_DIRECTION direction )
	{
		if ( BF2Stage.shared.GetCurrentMap().stageTransform.pauseCount > 0 )
		{
			BF2Stage.shared.GetCurrentMap().stageTransform.UnPause();
		}
		
		SmartFish.shared.direction = direction;
		smartActionTutorialSwim.SetbSwim(true);
		fSwimTime = 0.0f;
		bWaitingReaction = false;
		fReactionContinuesTime = 0.0f;
		
		if ( SmartFish.shared.direction == enSMART_FISH_DIRECTION.LEFT )
		{
			GUIStageTutorial.shared.aniTutorial.SetAnimation(2);
			ProAssistant.Speech(407120220, 99999.0f);
		}
		else
		{
			GUIStageTutorial.shared.aniTutorial.SetAnimation(1);
			ProAssistant.Speech(407120210, 99999.0f);
		}

		GUIStageTutorial.shared.aniTutorial.bEndAnimation = false;
		GUIStageTutorial.shared.aniTutorial.SetMaxLoopCnt(1);
		GUIStageTutorial.shared.aniTutorial.gameObject.SetActive(true);
	}

	public override void StateOn()
	{
		anglerFishing = (AnglerActionFishing)ProAngler.shared.actions[(int)enANGLER_ACTION_STATE.FISHING];
		smartActionSwim = (SmartFishActionSwim)SmartFish.shared.actions[(int)enSMART_FISH_ACTION_STATE.SWIM];
		smartActionTutorialSwim = (SmartFishActionTutorialSwim)SmartFish.shared.actions[(int)enSMART_FISH_ACTION_STATE.TUTORIAL_SWIM];
		
		SmartFish.shared.direction = enSMART_FISH_DIRECTION.LEFT;
		// Starts on the left unless the swim action says the fish cannot move left during the
		// reaction time.
		bool bCanMoveOfLeft = smartActionSwim.CanMoveDuringSwimReactionTime();
		
		if ( bCanMoveOfLeft == false )
		{
			SmartFish.shared.direction = enSMART_FISH_DIRECTION.RIGHT;
		}

		SetupTraningDirection( SmartFish.shared.direction );
	}

	public override void StateOff()
	{
		// Releases a pause left by this state so the stage is not left frozen after it ends.
		if ( BF2Stage.shared.GetCurrentMap().stageTransform.pauseCount > 0 )
		{
			BF2Stage.shared.GetCurrentMap().stageTransform.UnPause();
		}
		
		GUIStageTutorial.shared.aniTutorial.gameObject.SetActive(false);
		smartActionTutorialSwim.SetbSwim(false);

		ProAssistant.HideSpeech();
	}

	public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		return false;
	}
};
