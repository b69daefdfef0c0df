/*
 * Runs the fish's head-shake jump. StateOn picks a random side and shake direction, plays the jump
 * animation at the lure, takes stamina and focuses the camera. Each FixedUpdate keeps the camera
 * on the jump, then either opens a one-touch timing prompt whose callback applies tension, score
 * and stamina, or judges in normal mode whether the angler's input opposes the fish's side and
 * matches its shake. StateOff settles any reaction still unjudged and restores the line and
 * silhouette. PlayEnd, called when the jump animation ends, picks the next state. nAnglerReaction,
 * bPerfect and the one-touch flags carry results between these steps and are reset in StateOn.
 */
using UnityEngine;
using System;

public class SmartFishActionHeadShake : SmartFishActionBase
{
	/// <summary>
	/// Scales the difficulty's minimum swim speed during the jump, so a Min of 10 gives 6.6.
	/// </summary>
	private float fSpeedRate = 0.66f;

	/// <summary>
	/// Stays NONE until judged. FixedUpdate_Normal or StateOff sets SUCCESS or FAILED, and only the
	/// first verdict is kept.
	/// </summary>
	public enSMART_FISH_ANGLER_REACTION nAnglerReaction;

	private float fPrevActionPlayingTime;

	private bool bPerfect;

	/// <summary>
	/// Counts back-to-back head shakes. Each one lowers a big fish's chance to jump again by 5
	/// points in PlayEnd.
	/// </summary>
	private int continuesJump;

	public bool bControlSuccess;

	private float fOneTouch_JumpFish_SlowMotionTime;

	/// <summary>
	/// Outcome of the one-touch prompt, read by PlayEnd to choose GROGGY or SWIM.
	/// </summary>
	public bool bOneTouchTimingResult;

	/// <summary>
	/// Set once the prompt's callback has run. Together with bOneTouchTimingShow it ends the 4x
	/// speed-up in FixedUpdate.
	/// </summary>
	public bool bOneTouchTimingResult_Called;

	/// <summary>
	/// Ensures the prompt opens only once per jump.
	/// </summary>
	public bool bOneTouchTimingShow;

	public SmartFishActionHeadShake(SmartFish smartFish_)
		: base(smartFish_)
	{
		SESoundTable.shared.GetSoundInfo(enSoundType.ETC, 0);
	}

	public override enSMART_FISH_ACTION_STATE GetState()
	{
		return enSMART_FISH_ACTION_STATE.HEAD_SHAKE;
	}

	/// <summary>
	/// Builds a box 70% the size of the current focus rect, centred on collision box 100 of the
	/// jump animation mapped back through the inverse stage matrix. It is then shifted, not shrunk,
	/// to stay inside 960x640. Example: width 400 gives halfWidth 140, and centre x 50 gives left
	/// -90 and right 190, shifted to 0 and 280.
	/// </summary>
	private void FocusRect()
	{
		SERect r = smartFish.ControlFocusRect();
		Vector2 jumpCenter = BF2Stage.shared.GetCurrentMap().stageTransform.matAniMatrix_Inverse.MultiplyVector2(SmartFish.shared.aniJumpFish.getCollisionBoxWithID(100).GetCenter());
		float halfWidth = r.width / 2f * 0.7f;
		float halfHeight = r.height / 2f * 0.7f;
		SERect focusRect = new SERect(jumpCenter.x - halfWidth, jumpCenter.y - halfHeight, jumpCenter.x + halfWidth, jumpCenter.y + halfHeight);
		if (focusRect.top < 0f)
		{
			focusRect.bottom -= focusRect.top;
			focusRect.top = 0f;
		}
		if (640f < focusRect.bottom)
		{
			focusRect.top -= focusRect.bottom - 640f;
			focusRect.bottom = 640f;
		}
		if (focusRect.left < 0f)
		{
			focusRect.right -= focusRect.left;
			focusRect.left = 0f;
		}
		if (960f < focusRect.right)
		{
			focusRect.left -= focusRect.right - 960f;
			focusRect.right = 960f;
		}
		BF2Stage.shared.GetCurrentMap().stageTransform.FocusRect(focusRect, -1000, 0.3f);
	}

	public override void FixedUpdate()
	{
		FocusRect();
		float fDeltaSpeed = 1f;
		// While the one-touch prompt is open and unanswered, the fish swims 4x faster. The stage
		// transform's focus and animation are stepped by hand here when it is not playing on its
		// own.
		if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH && bOneTouchTimingShow && !bOneTouchTimingResult_Called)
		{
			fDeltaSpeed = 4f;
			if (!BF2Stage.shared.GetCurrentMap().stageTransform.isPlayed())
			{
				BF2Stage.shared.GetCurrentMap().stageTransform.UpdateFocus();
				BF2Stage.shared.GetCurrentMap().stageTransform.UpdateAnimationRecursively();
			}
		}
		// Speed is Min x 0.66 x fDeltaSpeed. With Min 10 that is 6.6, or 26.4 while the prompt is
		// open.
		smartFish.Swim(Time.deltaTime, FishDifficultInfo.shared.swimSpeed[smartFish.GetDifficult()].Min * fSpeedRate * fDeltaSpeed);
		smartFish.aniJumpFish.SetPosition(WellMadeFishingGut.shared.vLure);
		if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
		{
			FixedUpdate_OneTouch();
		}
		else
		{
			FixedUpdate_Normal();
		}
	}

	private void FixedUpdate_OneTouch()
	{
		// Opens the prompt on frame 5 of the jump. shakeControlCount is clamped to 0..4 and added
		// to the difficulty, so the prompt level rises with earlier successes. The stage then runs
		// at quarter speed until the callback restores 1.
		if (smartFish.aniJumpFish.CurrentFrame == 5 && !bOneTouchTimingShow)
		{
			bOneTouchTimingShow = true;
			int shakeLevel = ProAngler.shared.shakeControlCount;
			if (shakeLevel < 0)
			{
				shakeLevel = 0;
			}
			if (4 <= shakeLevel)
			{
				shakeLevel = 4;
			}
			GUIFishingShakeOneTouch.shared.Show(smartFish.GetDifficult() + shakeLevel, OneTouchTimingResult);
			GUIFishingReel.shared.Hide();
			if (GUIStageLightTutorial.shared != null)
			{
				GUIStageLightTutorial.shared.OffTutorial_ReelingArcade();
			}
			BF2Stage.shared.GetCurrentMap().stageTransform.SetfPlaySpeed(0.25f);
		}
	}

	/// <summary>
	/// Callback passed to GUIFishingShakeOneTouch.Show; bSuccess is the prompt's verdict.
	/// </summary>
	private void OneTouchTimingResult(bool bSuccess)
	{
		BF2Stage.shared.GetCurrentMap().stageTransform.SetfPlaySpeed(1f);
		bOneTouchTimingResult_Called = true;
		if (bSuccess)
		{
			float tensionDelta = 0f;
			// Below 0.5 the success amount is subtracted, and above it is added. The result is
			// clamped at 0.5 so tension never crosses to the other side. Example: tension 0.4 with
			// an amount of -0.2 gives 0.6, clamped to 0.5, a delta of +0.1.
			if (WellMadeFishingGut.shared.fTension < 0.5f)
			{
				float newTension = WellMadeFishingGut.shared.fTension - FishDifficultInfo.shared.GetOneTouchShakeReactionSuccess((int)smartFish.GetDifficult());
				if (0.5f <= newTension)
				{
					newTension = 0.5f;
				}
				tensionDelta = newTension - WellMadeFishingGut.shared.fTension;
			}
			else
			{
				float newTension = WellMadeFishingGut.shared.fTension + FishDifficultInfo.shared.GetOneTouchShakeReactionSuccess((int)smartFish.GetDifficult());
				if (newTension <= 0.5f)
				{
					newTension = 0.5f;
				}
				tensionDelta = newTension - WellMadeFishingGut.shared.fTension;
			}
			GUIFishingTension.shared.bEnd = false;
			WellMadeFishingGut.shared.AddTension(tensionDelta);
			if (GUIStageSinglePoint.shared != null)
			{
				GUIStageSinglePoint.shared.CreateBigBonusEffect(PlaySinglePointInfo.shared.jumpingControl_Bonus, new Vector2(480f, 400f));
			}
			// Taken before ControlSuccess, plus one. The stamina cut grows with it: 3%, 5%, 7%,
			// 9%, 15% of max for counts 0 to 4, and none above. For example, shakeControlCount 2
			// gives count 3 and a 9% cut.
			int count = ProAngler.shared.shakeControlCount + 1;
			ProAngler.shared.ControlSuccess(true, true);
			if (count == 0)
			{
				smartFish.AddStamina((0f - smartFish.GetfMaxStamina()) * 0.03f);
			}
			else if (count == 1)
			{
				smartFish.AddStamina((0f - smartFish.GetfMaxStamina()) * 0.05f);
			}
			else if (count == 2)
			{
				smartFish.AddStamina((0f - smartFish.GetfMaxStamina()) * 0.07f);
			}
			else if (count == 3)
			{
				smartFish.AddStamina((0f - smartFish.GetfMaxStamina()) * 0.09f);
			}
			else if (count == 4)
			{
				smartFish.AddStamina((0f - smartFish.GetfMaxStamina()) * 0.15f);
			}
			if (ProAngler.shared.state == enANGLER_ACTION_STATE.FISHING)
			{
				GUIFishingReel.shared.Show();
			}
		}
		else
		{
			ProAngler.shared.ControlFailed();
			if (WellMadeFishingGut.shared.fTension < 0.5f)
			{
				// The failure amount uses the same side rule as success but has no clamp at 0.5.
				WellMadeFishingGut.shared.AddTension(-FishDifficultInfo.shared.GetOneTouchShakeReactionFailed((int)smartFish.GetDifficult()));
			}
			else
			{
				WellMadeFishingGut.shared.AddTension(FishDifficultInfo.shared.GetOneTouchShakeReactionFailed((int)smartFish.GetDifficult()));
			}
			if (GUIStageSinglePoint.shared != null)
			{
				GUIStageSinglePoint.shared.CreateBigBonusEffect(0f - PlaySinglePointInfo.shared.jumpingControl_Bonus, new Vector2(480f, 400f));
			}
			// Failure resets the success streak and the reeling bonus rate and raises the angry
			// gauge one step.
			ProAngler.shared.shakeControlCount = 0;
			if (GUIStageSinglePoint.shared != null)
			{
				GUIStageSinglePoint.shared.SetReelingBonusRate(1);
			}
			if (GUIFishingAngryGauge.shared != null)
			{
				GUIFishingAngryGauge.shared.SetStep(GUIFishingAngryGauge.shared.GetStep() + 1, false);
			}
			// In tutorial mode the stage is frozen (speed 0) and the prompt reopens at base
			// difficulty, so the player retries instead of moving on.
			if (StageManager.shared.bTutorialMode)
			{
				bOneTouchTimingShow = true;
				BF2Stage.shared.GetCurrentMap().stageTransform.SetfPlaySpeed(0f);
				GUIFishingShakeOneTouch.shared.Show(smartFish.GetDifficult(), OneTouchTimingResult);
			}
			else if (ProAngler.shared.state == enANGLER_ACTION_STATE.FISHING)
			{
				GUIFishingReel.shared.Show();
			}
		}
		bOneTouchTimingResult = bSuccess;
	}

	private void FixedUpdate_Normal()
	{
		AnglerActionFishing anglerActionFishing = ProAngler.shared.actions[8] as AnglerActionFishing;
		// Judged only once (while NONE), never in tutorial mode, and only within the difficulty's
		// reaction window from the start of the action.
		if (nAnglerReaction == enSMART_FISH_ANGLER_REACTION.NONE && !StageManager.shared.bTutorialMode && smartFish.fActionPlayingTime < FishDifficultInfo.shared.GetShakeReactionTime(StageManager.shared.playMode, smartFish.GetDifficult()))
		{
			// Success needs the angler's direction opposite the fish's side and the angler's
			// forward input equal to the fish's shake, e.g. fish LEFT/UP needs direction RIGHT and
			// forward UP, assuming opposite enum values.
			if ((int)anglerActionFishing.fishingDirection == -1 * (int)smartFish.direction && (int)anglerActionFishing.fishingForward == (int)smartFish.fishShake)
			{
				if (!GUIFishingReel.shared.IsLongTouchIdleTime())
				{
					bControlSuccess = true;
					// Reacting within the perfect time gives the perfect bonus and a stronger
					// converging effect; later success gives the jumping bonus.
					if (smartFish.fActionPlayingTime <= FishDifficultInfo.shared.GetShakePerfectTime(StageManager.shared.playMode))
					{
						bPerfect = true;
						ProAngler.shared.ControlSuccess(true, true);
						EffectSpecial.shared.ShowConverging(1f);
						if (GUIStageSinglePoint.shared != null)
						{
							GUIStageSinglePoint.shared.CreateBigBonusEffect(PlaySinglePointInfo.shared.perfectControl_Bonus, new Vector2(480f, 400f));
						}
					}
					else
					{
						bPerfect = false;
						ProAngler.shared.ControlSuccess(true, false);
						EffectSpecial.shared.ShowConverging(0.2f);
						if (GUIStageSinglePoint.shared != null)
						{
							GUIStageSinglePoint.shared.CreateBigBonusEffect(PlaySinglePointInfo.shared.jumpingControl_Bonus, new Vector2(480f, 400f));
						}
					}
					// The same clamped tension change as the one-touch success path, using the
					// normal-mode success amount.
					float tensionDelta = 0f;
					if (WellMadeFishingGut.shared.fTension < 0.5f)
					{
						float newTension = WellMadeFishingGut.shared.fTension - FishDifficultInfo.shared.GetShakeReactionSuccess((int)smartFish.GetDifficult());
						if (0.5f <= newTension)
						{
							newTension = 0.5f;
						}
						tensionDelta = newTension - WellMadeFishingGut.shared.fTension;
					}
					else
					{
						float newTension = WellMadeFishingGut.shared.fTension + FishDifficultInfo.shared.GetShakeReactionSuccess((int)smartFish.GetDifficult());
						if (newTension <= 0.5f)
						{
							newTension = 0.5f;
						}
						tensionDelta = newTension - WellMadeFishingGut.shared.fTension;
					}
					GUIFishingTension.shared.bEnd = false;
					WellMadeFishingGut.shared.AddTension(tensionDelta);
					nAnglerReaction = enSMART_FISH_ANGLER_REACTION.SUCCESS;
				}
				else
				{
					bPerfect = false;
				}
			}
			else if (anglerActionFishing.fishingForward != 0 && anglerActionFishing.fishingDirection != 0)
			{
				bPerfect = false;
				nAnglerReaction = enSMART_FISH_ANGLER_REACTION.FAILED;
			}
		}
	}

	public override void StateOn(enSMART_FISH_ACTION_STATE prevState)
	{
		ProAssistant.HideSpeech();
		bOneTouchTimingResult_Called = false;
		bOneTouchTimingShow = false;
		bOneTouchTimingResult = false;
		StageVibrate.shared.VibrateScratch(2f);
		// Re-entering from HEAD_SHAKE extends the streak; any other entry resets it.
		if (prevState == enSMART_FISH_ACTION_STATE.HEAD_SHAKE)
		{
			continuesJump++;
		}
		else
		{
			continuesJump = 0;
		}
		smartFish.SetupHeadShakeRemainTime();
		bPerfect = false;
		bControlSuccess = false;
		fPrevActionPlayingTime = 0f;
		nAnglerReaction = enSMART_FISH_ANGLER_REACTION.NONE;
		// Outside tutorial mode the side is random, 50/50. A trial swim over the jump's length
		// (TotalFrame / GAME_FRAME seconds) tests for room. If blocked, the side flips and is
		// tested again; if still blocked, it flips back. The lure is restored afterwards so the
		// trial does not move it.
		if (!StageManager.shared.bTutorialMode)
		{
			if (UnityEngine.Random.Range(0, 100) < 50)
			{
				smartFish.direction = enSMART_FISH_DIRECTION.RIGHT;
			}
			else
			{
				smartFish.direction = enSMART_FISH_DIRECTION.LEFT;
			}
			float jumpSeconds = (float)smartFish.aniJumpFish.TotalFrame / (float)BF2Global.GAME_FRAME;
			Vector2 vLure = WellMadeFishingGut.shared.vLure;
			if (!smartFish.Swim(jumpSeconds, FishDifficultInfo.shared.swimSpeed[smartFish.GetDifficult()].Min * fSpeedRate))
			{
				smartFish.direction = (enSMART_FISH_DIRECTION)(-1 * (int)SmartFish.shared.direction);
				if (!smartFish.Swim(jumpSeconds, FishDifficultInfo.shared.swimSpeed[smartFish.GetDifficult()].Min * fSpeedRate))
				{
					smartFish.direction = (enSMART_FISH_DIRECTION)(-1 * (int)SmartFish.shared.direction);
				}
			}
			WellMadeFishingGut.shared.vLure = vLure;
		}
		// Mirrors the jump animation by the sign of the x scale to face the chosen side.
		if (smartFish.direction == enSMART_FISH_DIRECTION.RIGHT)
		{
			smartFish.aniJumpFish.SetScale(Mathf.Abs(FishingSilhouetteAni.shared.GetScale().x));
		}
		else
		{
			smartFish.aniJumpFish.SetScale(0f - Mathf.Abs(FishingSilhouetteAni.shared.GetScale().x), Mathf.Abs(FishingSilhouetteAni.shared.GetScale().y));
		}
		WellMadeFishingGut.shared.SetState(enFISHING_GUT_STATE.HEAD_SHAKE);
		smartFish.aniJumpFish.gameObject.SetActive(true);
		smartFish.aniJumpFish.playEndDelegate = smartFish.PlayEndDelegate;
		smartFish.aniJumpFish.bEndAnimation = false;
		smartFish.aniJumpFish.SetMaxLoopCnt(1);
		smartFish.aniJumpFish.SetPosition(WellMadeFishingGut.shared.vLure);
		smartFish.ShowWaterSplash(WellMadeFishingGut.shared.vLure);
		if (!StageManager.shared.bTutorialMode)
		{
			if (UnityEngine.Random.Range(0, 100) < 50)
			{
				smartFish.fishShake = enSMART_FISH_SHAKE.UP;
			}
			else
			{
				smartFish.fishShake = enSMART_FISH_SHAKE.DOWN;
			}
		}
		// While Toby is stealing, animations 5/4 are used instead of 1/0, with a 50% chance of the
		// NPC sound.
		if (StageTobySteal.shared != null && StageTobySteal.shared.state == enTOBY_STEAL_STATE.STEALING)
		{
			if (smartFish.fishShake == enSMART_FISH_SHAKE.UP)
			{
				smartFish.aniJumpFish.SetAnimation(5);
			}
			else
			{
				smartFish.aniJumpFish.SetAnimation(4);
			}
			if (UnityEngine.Random.Range(0, 100) < 50)
			{
				SESoundManager.shared.PlayClip(enSoundType.NPC, 33);
			}
		}
		else if (smartFish.fishShake == enSMART_FISH_SHAKE.UP)
		{
			smartFish.aniJumpFish.SetAnimation(1);
		}
		else
		{
			smartFish.aniJumpFish.SetAnimation(0);
		}
		FishingSilhouetteAni.shared.Hide();
		smartFish.aniJumpSplash.SetScale(smartFish.aniJumpFish.GetScale());
		FocusRect();
		// Cuts shakeReduce_Stamina percent of max stamina unless the reel is in long-touch idle.
		// For example, max 1000 with 5 removes 50.
		if (!GUIFishingReel.shared.IsLongTouchIdleTime())
		{
			smartFish.AddStamina((0f - smartFish.GetfMaxStamina()) * (FishDifficultInfo.shared.shakeReduce_Stamina / 100f));
		}
		if (GUIStageLightTutorial.shared != null)
		{
			GUIStageLightTutorial.shared.ShowTutorial_FishMove(smartFish.direction, smartFish.fishShake);
		}
		if (ProAngler.shared != null)
		{
			GUIStageCustum.shared.aniWaterDrop.gameObject.SetActive(true);
			GUIStageCustum.shared.aniWaterDrop.bEndAnimation = false;
			GUIStageCustum.shared.aniWaterDrop.SetMaxLoopCnt(1);
			// Range excludes its upper bound, so big fish get drop animations 0 or 1 and others 2
			// to 4.
			if (FishGrade.isBigFish(SmartFish.shared.grade))
			{
				GUIStageCustum.shared.aniWaterDrop.SetAnimation(UnityEngine.Random.Range(0, 2));
			}
			else
			{
				GUIStageCustum.shared.aniWaterDrop.SetAnimation(UnityEngine.Random.Range(2, 5));
			}
		}
		if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
		{
			SESoundManager.shared.PlayClip(enSoundType.ETC, 0);
		}
	}

	public override void StateOff(enSMART_FISH_ACTION_STATE newState)
	{
		GUIFishingReel.shared.SetfReelingStopTime(0f);
		GUIFishingReel.shared.SetfShortTouchTime(0f);
		// Normal mode only. An unjudged reaction that matched on either axis is still accepted as
		// SUCCESS through AddGood, and so avoids the penalty below.
		if (!StageManager.shared.bTutorialMode && StageManager.shared.playMode != enSTAGE_PLAY_MODE.ONE_TOUCH)
		{
			if (nAnglerReaction == enSMART_FISH_ANGLER_REACTION.NONE)
			{
				AnglerActionFishing anglerActionFishing = ProAngler.shared.actions[8] as AnglerActionFishing;
				if ((int)anglerActionFishing.fishingDirection == -1 * (int)smartFish.direction || (int)anglerActionFishing.fishingForward == (int)smartFish.fishShake)
				{
					ProAngler.shared.AddGood(0f, true);
					nAnglerReaction = enSMART_FISH_ANGLER_REACTION.SUCCESS;
					if (GUIStageSinglePoint.shared != null)
					{
						GUIStageSinglePoint.shared.SetReelingBonusRate(1);
					}
					if (GUIFishingAngryGauge.shared != null)
					{
						GUIFishingAngryGauge.shared.SetStep(GUIFishingAngryGauge.shared.GetStep() + 1, false);
					}
				}
			}
			// A failed or unanswered jump pushes tension by the failure amount and raises the
			// angry gauge. A perfect success instead removes perfectReduce_Stamina percent of max
			// stamina.
			if (nAnglerReaction == enSMART_FISH_ANGLER_REACTION.FAILED || nAnglerReaction == enSMART_FISH_ANGLER_REACTION.NONE)
			{
				if (WellMadeFishingGut.shared.fTension < 0.5f)
				{
					WellMadeFishingGut.shared.AddTension(-FishDifficultInfo.shared.GetShakeReactionFailed((int)smartFish.GetDifficult()));
				}
				else
				{
					WellMadeFishingGut.shared.AddTension(FishDifficultInfo.shared.GetShakeReactionFailed((int)smartFish.GetDifficult()));
				}
				if (ProAngler.shared.state != enANGLER_ACTION_STATE.MISSING && !StageManager.shared.bTutorialMode)
				{
					ProAngler.shared.ControlFailed();
				}
				if (GUIStageSinglePoint.shared != null)
				{
					GUIStageSinglePoint.shared.SetReelingBonusRate(1);
				}
				if (GUIFishingAngryGauge.shared != null)
				{
					GUIFishingAngryGauge.shared.SetStep(GUIFishingAngryGauge.shared.GetStep() + 1, false);
				}
			}
			else if (bPerfect)
			{
				smartFish.AddStamina((0f - smartFish.GetfMaxStamina()) * (FishDifficultInfo.shared.perfectReduce_Stamina / 100f));
			}
		}
		else if (!bOneTouchTimingResult && !bOneTouchTimingResult_Called && ProAngler.shared.state != enANGLER_ACTION_STATE.MISSING && !StageManager.shared.bTutorialMode)
		{
			ProAngler.shared.ControlFailed();
		}
		// Detaches the end callbacks so finished animations stop calling PlayEnd after the state
		// is left.
		if (smartFish.aniJumpFish != null)
		{
			smartFish.aniJumpFish.playEndDelegate = null;
		}
		if (smartFish.aniJumpSplash != null)
		{
			smartFish.aniJumpSplash.playEndDelegate = null;
		}
		// Unless the angler is MISSING, restores the silhouette and stamina sprites and returns
		// the line to BITE.
		if (ProAngler.shared.state != enANGLER_ACTION_STATE.MISSING)
		{
			FishingSilhouetteAni.shared.gameObject.SetActive(true);
			FishingStaminaSpr.shared.gameObject.SetActive(true);
			if (FishingStateAni.shared != null)
			{
				FishingStateAni.shared.gameObject.SetActive(true);
			}
			WellMadeFishingGut.shared.SetState(enFISHING_GUT_STATE.BITE);
		}
		if (GUIStageLightTutorial.shared != null)
		{
			GUIStageLightTutorial.shared.OffTutorial();
		}
	}

	public override void PlayEnd(PlayObjectBase obj)
	{
		// Only the jump animation's end is handled here: it starts the splash at the lure and
		// chooses the next state.
		if (obj == smartFish.aniJumpFish)
		{
			smartFish.aniJumpFish.gameObject.SetActive(false);
			smartFish.aniJumpSplash.SetPosition(WellMadeFishingGut.shared.vLure);
			smartFish.aniJumpSplash.SetAnimation(3);
			smartFish.aniJumpSplash.bEndAnimation = false;
			smartFish.aniJumpSplash.SetMaxLoopCnt(1);
			smartFish.aniJumpSplash.SetActiavteWithDelay(0.001f);
			if (StageManager.shared.bTutorialMode)
			{
				smartFish.SetState(enSMART_FISH_ACTION_STATE.TUTORIAL_SWIM);
			}
			else if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
			{
				if (StageManager.shared.bTutorialMode)
				{
					smartFish.SetState(enSMART_FISH_ACTION_STATE.SWIM);
				}
				else if (bOneTouchTimingResult)
				{
					int upperBound = 100;
					int draw = UnityEngine.Random.Range(0, upperBound);
					if (draw < (int)StageInvenItem.shared.GetTableEquipFeatureMerge().Groggy)
					{
						smartFish.SetState(enSMART_FISH_ACTION_STATE.GROGGY);
					}
					else
					{
						smartFish.SetState(enSMART_FISH_ACTION_STATE.SWIM);
					}
				}
				else
				{
					smartFish.SetState(enSMART_FISH_ACTION_STATE.SWIM);
					// The draw is 0 to 29, so the first check always passes, and after subtracting
					// 30 it is negative, so both rampage and fury are set.
					int upperBound = 30;
					int draw = UnityEngine.Random.Range(0, upperBound);
					if (draw < 30)
					{
						(smartFish.actions[2] as SmartFishActionSwim).SetRampage();
					}
					draw -= 30;
					if (draw < 30)
					{
						(smartFish.actions[2] as SmartFishActionSwim).SetFury();
					}
				}
			}
			else
			{
				int upperBound = 100;
				int draw = UnityEngine.Random.Range(0, upperBound);
				// Only a perfect reaction can cause GROGGY. Otherwise a big fish jumps again with
				// a 25 - 5 x continuesJump percent chance: 25% first, 15% after two repeats, none
				// from five on.
				if (bPerfect && draw < (int)StageInvenItem.shared.GetTableEquipFeatureMerge().Groggy)
				{
					smartFish.SetState(enSMART_FISH_ACTION_STATE.GROGGY);
				}
				else if (FishGrade.isBigFish(smartFish.grade) && UnityEngine.Random.Range(0, 100) < 25 - continuesJump * 5)
				{
					smartFish.SetState(enSMART_FISH_ACTION_STATE.HEAD_SHAKE);
				}
				else
				{
					smartFish.SetState(enSMART_FISH_ACTION_STATE.SWIM);
				}
			}
		}
	}

	public override void EventOccur(AnimationEventBase eventBase)
	{
	}

	public override void FishingGutStateChange(enFISHING_GUT_STATE prevState, enFISHING_GUT_STATE newState)
	{
	}

	public override void AddAccelerometer(Vector3 vAcc, float fDelta)
	{
	}
}
