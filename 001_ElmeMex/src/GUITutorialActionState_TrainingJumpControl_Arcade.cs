/*
 * Tutorial step that trains jump control by alternating the fish's side until each side has
 * succeeded twice. StateOn creates the arrow, the text and the blink on the rod's down control,
 * and caches the angler and fish actions, so it must run before FixedUpdate. For each round,
 * SetupTraningDirection sets side and shake and starts a two-second warm-up swim that ends in a
 * head shake. After a further 0.5 s the stage pauses and the arrow and text appear over the fish.
 * It then waits for the angler's direction to be opposite the fish's and the angler's forward
 * value to match the shake. A match counts the side and waits for the fish to return to tutorial
 * swim before the next round. After two per side it moves to ExplainFishStamina.
 */
using UnityEngine;

public class GUITutorialActionState_TrainingJumpControl_Arcade : ActionStepStateBase
{
	SmartFishActionSwim smartActionSwim;
	SmartFishActionTutorialSwim smartActionTutorialSwim;
	AnglerActionFishing anglerFishing;

	AnimationPlay aniArrow;
	SETextMesh_Play textExplain;

	int leftCount = 0;
	int rightCount = 0;

	float fSwimTime = 0.0f;
	bool bWaitingReaction = false;
	float fReactionContinuesTime = 0.0f;

	bool bWaitingSwim = false;
	bool bWaitingWarmingUpSwim = false;
	float fSwamingUpSwimTime = 0.0f;

	PlayObjectBlink blink = null;

	public GUITutorialActionState_TrainingJumpControl_Arcade()
	{
	}
	
	public override void FixedUpdate()
	{
		// blink is created in StateOn, so FixedUpdate needs StateOn first.
		blink.FixedUpdate();

		// The warm-up excludes the reaction branch, so the 0.5 s swim timer only starts after the
		// warm-up has ended, about 2.5 s after setup.
		if ( bWaitingWarmingUpSwim == true )
		{
			fSwamingUpSwimTime += Time.deltaTime;

			if ( fSwamingUpSwimTime >= 1.0f )
			{
				smartActionTutorialSwim.SetbSwim(true);
			}

			// At 2 s the swim stops, the fish head-shakes and the speech is hidden; between 1 s
			// and 2 s the swim is on.
			if ( fSwamingUpSwimTime >= 2.0f )
			{
				smartActionTutorialSwim.SetbSwim(false);
				bWaitingWarmingUpSwim = false;
				
				SmartFish.shared.SetState( enSMART_FISH_ACTION_STATE.HEAD_SHAKE );
				ProAssistant.HideSpeech();
			}
		}
		else
		{
			if ( bWaitingReaction == false )
			{
				fSwimTime += Time.deltaTime;
				
				if ( fSwimTime >= 0.5f )
				{
					// Pausing only when pauseCount is zero keeps this state from adding more than
					// one pause.
					if ( BF2Stage.shared.GetCurrentMap().stageTransform.pauseCount == 0 )
					{
						BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
					}

					bWaitingReaction = true;

					SERect rcCollision;
					SmartFish.shared.aniJumpFish.GetBoundaryRect(out rcCollision);
					// Arrow and text go to the centre of the jumping fish's bounding rectangle,
					// with the text offset 100 in y.
					Vector2 vArrow = rcCollision.center;
					aniArrow.SetPosition(vArrow);
					aniArrow.gameObject.SetActive(true);

					vArrow.y += 100.0f;
					textExplain.SetPosition(vArrow);
					textExplain.gameObject.SetActive(true);
				}
			}
			else
			{
				if ( bWaitingSwim == true )
				{
					if ( SmartFish.shared.state == enSMART_FISH_ACTION_STATE.TUTORIAL_SWIM )
					{
						// Once two successes per side are counted, the tutorial moves on instead
						// of starting another round.
						if ( ( leftCount == 2 ) &&
							 ( rightCount == 2 ) )
						{
							GUIStageTutorial.shared.SetActionState( new GUITutorialActionState_ExplainFishStamina() );
						}
						else
						{
							// Multiplying by -1 gives the opposite side, which needs LEFT and
							// RIGHT to be integer negatives of each other.
							enSMART_FISH_DIRECTION eDire = (enSMART_FISH_DIRECTION)((int)SmartFish.shared.direction * -1);
							
							if ( eDire == enSMART_FISH_DIRECTION.RIGHT )
							{
								// A side's first round uses an UP shake and its second a DOWN
								// shake.
								if ( rightCount == 0 )
									SetupTraningDirection(enSMART_FISH_DIRECTION.RIGHT, enSMART_FISH_SHAKE.UP);
								else
									SetupTraningDirection(enSMART_FISH_DIRECTION.RIGHT, enSMART_FISH_SHAKE.DOWN);
							}
							else // ( eDire == enSMART_FISH_DIRECTION.LEFT )
							{
								if ( leftCount == 0 )
									SetupTraningDirection(enSMART_FISH_DIRECTION.LEFT, enSMART_FISH_SHAKE.UP);
								else
									SetupTraningDirection(enSMART_FISH_DIRECTION.LEFT, enSMART_FISH_SHAKE.DOWN);
							}
						}
					}
				}
				else
				{
					// Success needs both the angler's direction opposite the fish's and the
					// angler's forward value equal to the fish's shake.
					if ( ((int)SmartFish.shared.direction * -1) == ((int)anglerFishing.fishingDirection) &&
						 ((int)SmartFish.shared.fishShake) == ((int)anglerFishing.fishingForward) )
					{
						if ( BF2Stage.shared.GetCurrentMap().stageTransform.pauseCount > 0 )
						{
							BF2Stage.shared.GetCurrentMap().stageTransform.UnPause();
						}

						aniArrow.gameObject.SetActive(false);
						textExplain.gameObject.SetActive(false);

						fReactionContinuesTime += Time.deltaTime;

						blink.End();

						{
							// The side is counted once here, and bWaitingSwim keeps this branch
							// from running again until the next setup.
							ProAngler.shared.ControlSuccess(false, false);
							
							if ( SmartFish.shared.direction == enSMART_FISH_DIRECTION.LEFT )
							{
								leftCount++;
							}
							else if ( SmartFish.shared.direction == enSMART_FISH_DIRECTION.RIGHT )
							{
								rightCount++;
							}

							bWaitingSwim = true;
						}
					}
					else
					{
						// While the input does not match, the stage stays paused.
						if ( BF2Stage.shared.GetCurrentMap().stageTransform.pauseCount == 0 )
						{
							BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
						}
					}
				}
			}
		}
	}

	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
	}

	/// <summary>
	/// Resets every timer and flag for a new round, starts the warm-up and blink, picks the guide
	/// animation and speech line for the side, and puts the fish into tutorial swim.
	/// </summary>
	void SetupTraningDirection( enSMART_FISH_DIRECTION direction, enSMART_FISH_SHAKE fishShake )
	{
		if ( BF2Stage.shared.GetCurrentMap().stageTransform.pauseCount > 0 )
		{
			BF2Stage.shared.GetCurrentMap().stageTransform.UnPause();
		}
		
		SmartFish.shared.direction = direction;
		SmartFish.shared.fishShake = fishShake;
		smartActionTutorialSwim.SetbSwim(false);

		fSwimTime = 0.0f;
		bWaitingReaction = false;
		fReactionContinuesTime = 0.0f;
		bWaitingSwim = false;

		fSwamingUpSwimTime = 0.0f;
		bWaitingWarmingUpSwim = true;
		
		if ( SmartFish.shared.direction == enSMART_FISH_DIRECTION.LEFT )
		{
			GUIStageTutorial.shared.aniJumpGuide.SetAnimation(4);
			ProAssistant.Speech(407110240, 99999.0f);
		}
		else
		{
			GUIStageTutorial.shared.aniJumpGuide.SetAnimation(3);
			ProAssistant.Speech(407110230, 99999.0f);
		}

		blink.Start();
		textExplain.textMesh.SetTable(406020040);

		GUIStageTutorial.shared.aniJumpGuide.bEndAnimation = false;
		GUIStageTutorial.shared.aniJumpGuide.SetMaxLoopCnt(1);
		GUIStageTutorial.shared.aniJumpGuide.gameObject.SetActive(true);
		
		SmartFish.shared.SetState(enSMART_FISH_ACTION_STATE.TUTORIAL_SWIM);
		smartActionTutorialSwim.SetbSwim(false);
	}

	public override void StateOn()
	{
		aniArrow = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "TUTORIAL/UI_TUTORIAL.ANI", ( int )Tutorial_UI_Animation.ARROW_SHAKE );
		aniArrow.gameObject.SetActive(false);

		textExplain = SETextMesh_Play.CreateTextMeshPlay(GUIStageCustum.shared);
		textExplain.SetCenterAlignment();
		textExplain.gameObject.SetActive(false);
		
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

		blink = new PlayObjectBlink(GUIFishingRodControl.shared.aniDOWN, 0.5f, new Color(0.5f,0.5f,0.5f,1.0f));
		// The blink is stopped at once and only started by SetupTraningDirection.
		blink.End();
		
		SetupTraningDirection( SmartFish.shared.direction, enSMART_FISH_SHAKE.UP );
	}

	public override void StateOff()
	{
		// Releasing a pause left by this state keeps the stage from staying frozen after it ends.
		if ( BF2Stage.shared.GetCurrentMap().stageTransform.pauseCount > 0 )
		{
			BF2Stage.shared.GetCurrentMap().stageTransform.UnPause();
		}

		GUIStageTutorial.shared.aniJumpGuide.gameObject.SetActive(false);
		smartActionTutorialSwim.SetbSwim(false);

		aniArrow.Destroy();

		textExplain.Destroy();

		ProAssistant.HideSpeech();
	}
	
	public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		return false;
	}
};
