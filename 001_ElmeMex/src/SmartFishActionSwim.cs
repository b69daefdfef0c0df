/*
 * Runs a hooked fish's swim state on every physics tick. It picks a swim speed from several
 * modifiers and checks whether the angler is pulling against the fish. It moves line tension to
 * match, and turns the fish around whenever it cannot swim further. Three timed modes live in this
 * object's fields and run alongside swimming: rampage (backing off while draining stamina), fury
 * (slower swim for 6–10 s), and a shaking-swim event with its own tension minigame. At the end of
 * each tick the next behaviour is chosen from SmartFish_BehaviourDecision, the head-shake timers
 * on the shared SmartFish, and the shared tension, reel and play-mode singletons. StateOn resets
 * the per-swim counters, and StateOff ends the shaking display and clears warm-up and fury.
 */
using UnityEngine;

public class SmartFishActionSwim : SmartFishActionBase
{
	/// <summary>
	/// While true, FixedUpdate eases speed toward 100 instead of the computed speed and suppresses
	/// the alert, and StateOn keeps the current direction; StateOff clears it on the first exit
	/// from this state.
	/// </summary>
	public bool bWarmingUp = true;
	public bool bOnceIgnore;
	/// <summary>
	/// Outcome of the current swim's reaction window: the check runs only while this is NONE, and
	/// it is reset to NONE on every turn-around and on StateOn.
	/// </summary>
	public enSMART_FISH_ANGLER_REACTION nAnglerReaction;
	/// <summary>
	/// Last tick's copy of smartFish.fActionPlayingTime; while the reel is released the fish's time
	/// is put back to this value, so the reaction clock stands still.
	/// </summary>
	public float fPrevActionPlayingTime;
	/// <summary>
	/// Chosen at random as UP or DOWN when a shaking event starts; during shaking the angler's
	/// fishingForward must match it for reeling to count as stable.
	/// </summary>
	public enSMART_FISH_SHAKE shakeMovingDir = enSMART_FISH_SHAKE.UP;
	/// <summary>
	/// Set when the state was entered from HEAD_SHAKE; it blocks the reaction check until the first
	/// turn-around clears it.
	/// </summary>
	public bool bHeadShakeMoving;
	public bool bRampage;
	public bool bAnglerDirectionCenter;
	/// <summary>
	/// Decreases by 1.5 every rampage tick; the rampage ends on the first tick that starts with
	/// this at or below zero, so a length of 30 lasts about 20 ticks.
	/// </summary>
	public float fRampageAwayLength;
	public float fRampageTime;
	/// <summary>
	/// Counts turn-arounds since StateOn, which zeroes it.
	/// </summary>
	public int reSwimCount;
	/// <summary>
	/// Result of simulating whether the fish can swim through the reaction window without being
	/// blocked; it gates the reaction check and rampage backing, and decides whether the fish
	/// drifts back.
	/// </summary>
	public bool bCanMoveSwimReactionTime;
	/// <summary>
	/// Seconds of unbroken unstable reeling; each whole second crossed shows UNSTABLE_BAD, and
	/// crossing 2 also fails the control.
	/// </summary>
	public float fUnstableTime;
	public float fShakingMovingTime;
	/// <summary>
	/// Elapsed seconds in the current shaking event, used to time the first-shaking tutorial.
	/// </summary>
	public float fShakingMovingRemainTime; // 0보다 크면 떨기중
	public bool bFury;
	public float fFuryTime_Flow;
	public float fSetFuryTime;
	/// <summary>
	/// Set with 70% odds when fury or rampage starts; clearing it during those modes raises
	/// bInitheadShakeRemainTime, which in one-touch mode sends the fish to HEAD_SHAKE.
	/// </summary>
	public bool bOneTouchMode_HeadShakeOn;
	/// <summary>
	/// Marks that a shaking event has started, so the next head shake cannot start another one; it
	/// is cleared when a head shake turns into fury or HEAD_SHAKE instead.
	/// </summary>
	public bool bShakingMoving_Occur;
	/// <summary>
	/// Seconds of success accumulated in ShakingResult; each time it passes 0.5 a bonus is shown
	/// and it restarts from zero.
	/// </summary>
	float fShakingResultGoodTime;
	/// <summary>
	/// Base speed drawn by ResetSpeed; FixedUpdate scales a copy of it on every tick.
	/// </summary>
	float fSetSpeed;
	public bool bControlGood;
	/// <summary>
	/// Grace timer: bControlGood turns true as soon as the direction is good, but turns false only
	/// after 0.15 s of continuous bad direction.
	/// </summary>
	public float fControlNotGoodStayTime;
	SmartFish_BehaviourDecision behaviourDecision = new SmartFish_BehaviourDecision();

	public SmartFishActionSwim(SmartFish smartFish_) : base(smartFish_)
	{

	}
	public override enSMART_FISH_ACTION_STATE GetState()
	{
		return enSMART_FISH_ACTION_STATE.SWIM;
	}

	/// <summary>
	/// Result callback handed to GUIFishingWaveShakeOneTouch.Show. Success pulls tension toward 0.5
	/// (it adds below 0.5 and subtracts above), while failure pushes it away. The rate is the table
	/// value / 100 per second, so a table value of 20 moves tension by 0.2 per second.
	/// </summary>
	void ShakingResult(bool bSuccess)
	{
		if (bSuccess)
		{
			fShakingResultGoodTime += Time.deltaTime;
			if (fShakingResultGoodTime > 0.5f)
			{
				SERect feetRect;
				FishingSilhouetteAni.shared.aniNormalSilhouette.GetBoundaryRectThisOnly(out feetRect);
				GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.GOOD_FAST, 0.0f, false);
				if (GUIStageSinglePoint.shared != null)
					GUIStageSinglePoint.shared.CreateBigBonusEffect(PlaySinglePointInfo.shared.shakingReelingControl_Bonus, feetRect.center);
				fShakingResultGoodTime = 0.0f;
			}
			if (WellMadeFishingGut.shared.fTension < 0.5f)
				WellMadeFishingGut.shared.AddTension(FishDifficultInfo.shared.one_touch_Shaking[smartFish.GetDifficult()].tension / 100 * Time.deltaTime);
			else
				WellMadeFishingGut.shared.AddTension(-FishDifficultInfo.shared.one_touch_Shaking[smartFish.GetDifficult()].tension / 100 * Time.deltaTime);
		}
		else
		{
			if (WellMadeFishingGut.shared.fTension < 0.5f)
				WellMadeFishingGut.shared.AddTension(-FishDifficultInfo.shared.one_touch_Shaking[smartFish.GetDifficult()].tension / 100 * Time.deltaTime);
			else
				WellMadeFishingGut.shared.AddTension(FishDifficultInfo.shared.one_touch_Shaking[smartFish.GetDifficult()].tension / 100 * Time.deltaTime);
		}
	}
	public override void FixedUpdate()
	{
		bool bNeedAlert = false;
		if (GUIStageLightTutorial.shared != null)
			GUIStageLightTutorial.shared.ShowTutorial_FishMove(smartFish.direction, enSMART_FISH_SHAKE.NONE);
		// Modifiers multiply together: with a base of 50, reeling gives 70, pulling against the
		// fish gives 42, fury gives 25.2, and shaking gives 50.4.
		float fSpeed = fSetSpeed;
		if (GUIFishingReel.shared.bReeling == true)
			fSpeed *= 1.4f;
		AnglerActionFishing anglerActionFishing = ProAngler.shared.actions[(int)enANGLER_ACTION_STATE.LURE_CONTROL] as AnglerActionFishing;
		// 구더기 감기
		if (StageManager.shared.playMode != enSTAGE_PLAY_MODE.ONE_TOUCH && (int)anglerActionFishing.fishingDirection == (int)smartFish.direction * -1)
		{
			fSpeed *= 0.6f;
			bNeedAlert = true;
		}
		// fury
		if (bFury == true)
		{
			fSpeed *= 0.6f;
		}
		if (fShakingMovingRemainTime > 0.0f)
		{
			fSpeed *= 2.0f;
			StageManager.shared.SetShakingWaveEffect(0.1f);
		}
		if (bWarmingUp == true)
		{
			// A lerp factor of 0.1 on every tick eases speed toward 100 gradually while warming
			// up.
			smartFish.fSwimSpeed = Mathf.Lerp(smartFish.fSwimSpeed, 100, 0.1f);
			bNeedAlert = false;
		}
		else
		{
			smartFish.fSwimSpeed = Mathf.Lerp(smartFish.fSwimSpeed, fSpeed, 0.5f);
			// Short-touch time above 4 is reset here, and it also raises the angry gauge. In
			// one-touch mode it then either kicks tension by 0.2–0.3 in a random direction or
			// zeroes both head-shake timers, each with a 50% chance.
			if (GUIFishingReel.shared.GetfShortTouchTime() > 4)
			{
				GUIFishingReel.shared.SetfShortTouchTime(0.0f);
				if (GUIFishingHelpDialog.shared != null)
					GUIFishingHelpDialog.shared.bRepeatedlyTouchReel = true;

				// 원터치 무.조.건. 술 가능하게
				if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
				{
					if (Random.Range(0, 100) < 50)
					{
						if (Random.Range(0, 100) < 50)
							WellMadeFishingGut.shared.AddTension(Random.Range(0.2f, 0.3f));
						else
							WellMadeFishingGut.shared.AddTension(Random.Range(-0.2f, -0.3f));
					}
					else
					{
						smartFish.fHighTensionHeadShakeRemainTime = 0.0f;
						smartFish.fStableTensionHeadShakeRemainTime = 0.0f;
					}
				}
				if (GUIFishingAngryGauge.shared != null)
					GUIFishingAngryGauge.shared.SetStep(GUIFishingAngryGauge.shared.GetStep() + 1, false);
			}
			if (StageManager.shared.playMode != enSTAGE_PLAY_MODE.ONE_TOUCH)
			{
				// Reeling counts only when the reel rate's magnitude is above 0.1.
				bool bHasReelingRate = Mathf.Abs(GUIFishingReel.shared.GetfCurrentReelingRate()) > 0.1f;
				bool bGoodDir = (int)anglerActionFishing.fishingDirection == (int)smartFish.direction * -1;
				if (bGoodDir)
				{
					bControlGood = bGoodDir;
					fControlNotGoodStayTime = 0.0f;
				}
				else
				{
					fControlNotGoodStayTime += Time.deltaTime;
					if (fControlNotGoodStayTime > 0.15f)
						bControlGood = false;
				}
				// SWIM 반응시간?
				if (bCanMoveSwimReactionTime == true && nAnglerReaction == (int)enSMART_FISH_ANGLER_REACTION.NONE && bHeadShakeMoving == false && true == bHasReelingRate)
				{
					// Pulling against the fish inside the window is a success. Reaching the window
					// limit is a failure, and so is picking a direction after having been centred.
					// A neutral direction only marks the angler as centred, so that a later wrong
					// direction fails at once.
					if (fPrevActionPlayingTime < FishDifficultInfo.shared.GetSwimReactionTime(smartFish.GetDifficultRampage()))
					{
						// 성공
						if ((int)anglerActionFishing.fishingDirection == (int)smartFish.direction * -1)
						{
							nAnglerReaction = enSMART_FISH_ANGLER_REACTION.SUCCESS;
							WellMadeFishingGut.shared.AddTension(FishDifficultInfo.shared.GetSwimReactionSuccess(smartFish.GetDifficultRampage()));
							ProAngler.shared.ControlSuccess(false, false);
						}
						// 실패
						else if (smartFish.fActionPlayingTime >= FishDifficultInfo.shared.GetSwimReactionTime(smartFish.GetDifficultRampage())
							|| (anglerActionFishing.fishingDirection != (int)enSMART_FISH_DIRECTION.NONE && (bAnglerDirectionCenter == true || fPrevActionPlayingTime >= FishDifficultInfo.shared.GetSwimReactionTime(smartFish.GetDifficultRampage()))))
						{
							nAnglerReaction = enSMART_FISH_ANGLER_REACTION.FAILED;
							ProAngler.shared.ControlFailed();
							WellMadeFishingGut.shared.AddTension(FishDifficultInfo.shared.GetSwimReactionFailed(smartFish.GetDifficultRampage()));
						}
						else if (anglerActionFishing.fishingDirection == (int)enSMART_FISH_DIRECTION.NONE)
							bAnglerDirectionCenter = true;
					}
				}
				else
				{
					// Outside the window, reeling is stable when the angler pulls against the fish
					// while reeling or shaking. During shaking the forward direction must also
					// match shakeMovingDir, and tension is steered toward 0.5.
					bool bStableReeling = false;
					// 감기
					if ((int)anglerActionFishing.fishingDirection == (int)smartFish.direction * -1)
					{
						// 전진감기 아니고
						// 릴링 누르고 있거나, shaking 후폭후. 
						if(fShakingMovingRemainTime <= 0.0f || (int)anglerActionFishing.fishingForward == (int)shakeMovingDir)
							if (fShakingMovingRemainTime > 0.0f || true == bHasReelingRate)
							{
								if (fShakingMovingRemainTime > 0.0f)
								{
									EffectSpecial.shared.ShowConverging(0.2f);
									if (WellMadeFishingGut.shared.fTension < 0.5f)
										WellMadeFishingGut.shared.AddTension(FishDifficultInfo.shared.shaking_tension[smartFish.GetDifficult()] / 100 * Time.deltaTime);
									else
										WellMadeFishingGut.shared.AddTension(-FishDifficultInfo.shared.shaking_tension[smartFish.GetDifficult()] / 100 * Time.deltaTime);
								}
								fUnstableTime = 0.0f;
								bStableReeling = true;
							}
					}
					if (bStableReeling == false)
					{
						// Whole-second crossing check: for example, going from 0.98 to 1.01 gives
						// a ceiling of 1 and triggers once. A value of exactly 0 has a ceiling of
						// 0, so it cannot trigger until it grows.
						float prevTimeInt = fUnstableTime;
						fUnstableTime += Time.deltaTime;
						int iTimeInt = Mathf.CeilToInt(prevTimeInt);
						// 불안정 감지
						if (prevTimeInt < iTimeInt && fUnstableTime >= iTimeInt)
						{
							GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.UNSTABLE_BAD);
							if (iTimeInt == 2)
								ProAngler.shared.ControlFailed(false);
						}

						// shaking 전에 줄다라무리.
						if (!bHasReelingRate || fShakingMovingRemainTime > 0.0f)	// 버튼 안누른 채로 감기면
						{
							if (WellMadeFishingGut.shared.fTension < 0.5f)
								WellMadeFishingGut.shared.AddTension(-FishDifficultInfo.shared.shaking_tension[smartFish.GetDifficult()] / 100 * Time.deltaTime);
							else
								WellMadeFishingGut.shared.AddTension(FishDifficultInfo.shared.shaking_tension[smartFish.GetDifficult()] / 100 * Time.deltaTime);
						}
						if (fShakingMovingRemainTime > 0.0f)
							EffectSpecial.shared.HideConverging();
					}
				}
			}
		}
		// Swim returning false means the fish is blocked. It reverses, re-tests the reaction
		// window and draws a new speed. If both the full window and a 0.3 s test fail, it reverses
		// back and tries to swim down, then sideways. Otherwise the per-swim state is reset.
		if (smartFish.Swim(Time.deltaTime, smartFish.fSwimSpeed, bOnceIgnore) == false)
		{
			smartFish.direction = (enSMART_FISH_DIRECTION)((int)SmartFish.shared.direction * -1);
			bCanMoveSwimReactionTime = CanMoveDuringSwimReactionTime();	// 한바퀴 돌아서 다시 움직이는 곳이면.
			ResetSpeed();
			// 1차 돌았는데 안될 때.
			if (bCanMoveSwimReactionTime == false && CanMoveDuringSwimReactionTime(0.3f) == false)
			{
				ResetSpeed();
				smartFish.direction = (enSMART_FISH_DIRECTION)((int)SmartFish.shared.direction * -1);
				bCanMoveSwimReactionTime = CanMoveDuringSwimReactionTime();	// 한바퀴 돌아서 다시 움직이는 곳이면.
				if (smartFish.SwimToDown(Time.deltaTime, smartFish.fSwimSpeed) == false)
				{
					if (smartFish.direction == enSMART_FISH_DIRECTION.RIGHT)
					{
						if (smartFish.SwimToLeft(Time.deltaTime, smartFish.fSwimSpeed) == false)
						{
							// 에러
						}
					}
					else
					{
						if (smartFish.SwimToRight(Time.deltaTime, smartFish.fSwimSpeed) == false)
						{
							// 에러
						}
					}
				}
			}
			else
			{
				bAnglerDirectionCenter = false;
				reSwimCount++;
				bHeadShakeMoving = false;
				if (StageManager.shared.playMode != enSTAGE_PLAY_MODE.ONE_TOUCH)
				{
					fPrevActionPlayingTime = smartFish.fActionPlayingTime = 0.0f;
				}
				nAnglerReaction = enSMART_FISH_ANGLER_REACTION.NONE;
				fUnstableTime = 0.0f;
				behaviourDecision.Init(smartFish);
			}
		}
		// rampage
		bool bInitheadShakeRemainTime = false;
		// Rampage drains stamina at rampageReduce_StaminaBySec percent of max stamina per second,
		// and at half that rate once the away length has run out. Zero stamina forces the length
		// to 0, which ends the rampage on the next tick.
		if (bRampage == true)
		{
			fRampageTime -= Time.deltaTime;
			// The fish backs off by this amount on every tick, and the away length drops by the
			// same amount.
			const float fRampageSpeed = 1.5f;
			if (fRampageAwayLength <= 0.0f)
			{
				if (bOneTouchMode_HeadShakeOn == true) bInitheadShakeRemainTime = true;
				bOneTouchMode_HeadShakeOn = false;
				fRampageAwayLength = 0.0f;
				fRampageTime = 0.0f;
				bRampage = false;

				// 술 끊겨도 괜찮게. 힐링시키자
				GUIFishingReel.shared.SetfReelingStopTime(0.0f);
				GUIFishingReel.shared.SetfShortTouchTime(0.0f);
				// 아이콘 숨기기
				if (GUIFishingTension.shared != null)
					GUIFishingTension.shared.HideFishState();
				if (FishingStateAni.shared != null)
					FishingStateAni.shared.SetNormal();
			}
			else
			{
				if (bCanMoveSwimReactionTime == true)
					smartFish.SwimToBack(fRampageSpeed);
			}
			fRampageAwayLength -= fRampageSpeed;
			if (StageManager.shared.playMode != enSTAGE_PLAY_MODE.ONE_TOUCH)
			{
				if (fRampageAwayLength > 0.0f)
					smartFish.AddStamina(-smartFish.GetfMaxStamina() * (FishDifficultInfo.shared.rampageReduce_StaminaBySec / 100.0f) * Time.deltaTime);
				else
					smartFish.AddStamina(-smartFish.GetfMaxStamina() * (FishDifficultInfo.shared.rampageReduce_StaminaBySec / 100.0f / 2.0f) * Time.deltaTime);
			}
			if (smartFish.stamina == 0.0f)
				fRampageAwayLength = 0.0f;
			else if (bOneTouchMode_HeadShakeOn == true && fRampageTime < FishDifficultInfo.shared.rampageTime / 2 && Random.Range(0, 30) == 0)
			{
				bOneTouchMode_HeadShakeOn = false;
				bInitheadShakeRemainTime = true;
			}
		}
		// Fury runs until its elapsed time reaches fSetFuryTime. After 5 s there is a 1 in 30
		// chance per tick of releasing the one-touch head-shake hold.
		if (bFury == true)
		{
			fFuryTime_Flow += Time.deltaTime;
			if (bOneTouchMode_HeadShakeOn == true && fFuryTime_Flow >= 5.0f && Random.Range(0, 30) == 0)
			{
				bOneTouchMode_HeadShakeOn = false;
				bInitheadShakeRemainTime = true;
			}
			if (fSetFuryTime <= fFuryTime_Flow)
			{
				if (bOneTouchMode_HeadShakeOn == true) bInitheadShakeRemainTime = true;
				bOneTouchMode_HeadShakeOn = false;
				fFuryTime_Flow = 0.0f;
				bFury = false;
				if (GUIFishingTension.shared != null)
					GUIFishingTension.shared.HideFishState();
				if (FishingStateAni.shared != null)
					FishingStateAni.shared.SetNormal();
			}
		}
		// 옆으로 날리기
		if (bCanMoveSwimReactionTime == false)
		{
		}
		else
			FishingStaminaSpr.shared.HideRecoverEffect();
		// If the fish cannot move through the reaction window, SwimToBack is called with -0.2 on
		// every tick.
		if (bCanMoveSwimReactionTime == false)
		{
			smartFish.SwimToBack(-0.2f);
		}
		else
			FishingStaminaSpr.shared.HideRecoverEffect();
		// A fish held in place skips focusing and behaviour selection for this tick.
		if (smartFish.state == enSMART_FISH_ACTION_STATE.HOLD)
			return;
		if (fShakingMovingRemainTime > 0.0f)
			FocusRect_ShakingMoving();
		else
			smartFish.ControlFocusRect();

		bool bNeedHeadShake = false;
		enSMART_FISH_BEHAVIOUR nextValue = enSMART_FISH_BEHAVIOUR.NONE;
		// Shaking tick. Integer division of the remaining time triggers events on boundary
		// crossings: a fish group every 2 s in multiplayer, and a bonus every 0.5 s outside
		// one-touch mode. For example, 1.52 → 1.49 gives 3 → 2 in half-second steps and fires.
		// Both require fUnstableTime under 0.1.
		if (fShakingMovingRemainTime > 0.0f)
		{
			fShakingMovingTime += Time.deltaTime;
			float prevTime = fShakingMovingRemainTime;
			fShakingMovingRemainTime -= Time.deltaTime;

			// 멀티플레이 같으면 물풍선만
			if (MultiplayData.shared.MultiplayActive == true && (int)(fShakingMovingRemainTime / 2.0f) < (int)(prevTime / 2.0f) && fUnstableTime < 0.1f)
				EffectBonusFishGroup.shared.ShowFishGroup(1, enBONUS_FISH_GROUP_TYPE.RANDOM);

			// 싱글모드면 20밸류
			if (StageManager.shared.playMode != enSTAGE_PLAY_MODE.ONE_TOUCH && (int)(fShakingMovingRemainTime / 0.5f) < (int)(prevTime / 0.5f) && fUnstableTime < 0.1f)
			{
				SERect feetRect;
				FishingSilhouetteAni.shared.aniNormalSilhouette.GetBoundaryRectThisOnly(out feetRect);
				GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.GOOD_FAST, 0.0f, false);
				if (GUIStageSinglePoint.shared != null)
				{
					if (GUIFishingReel.shared.GetbReeling() == true && GUIFishingReel.shared.GetfTouchIdleTime() < 0.2f)
						GUIStageSinglePoint.shared.CreateBigBonusEffect(PlaySinglePointInfo.shared.shakingReelingControl_Bonus, feetRect.center);
					else
						GUIStageSinglePoint.shared.CreateBigBonusEffect(PlaySinglePointInfo.shared.shakingControl_Bonus, feetRect.center);
				}
				else if (MultiplayData.shared.MultiplayActive == true)
				{
					if (GUIFishingReel.shared.GetbReeling() == true && GUIFishingReel.shared.GetfTouchIdleTime() < 0.2f)
						ProAngler.shared.AddGood(StageManager.shared.GetfExpValueBy100Per(0.1f), true);
					else
						ProAngler.shared.AddGood(StageManager.shared.GetfExpValueBy100Per(0.2f), true);
				}
			}

			bool bFirstShaking = false;
			if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION)
				bFirstShaking = UserProfileInfo.shared.iShakingSuccess_Simulation_Count == 0;
			else
				bFirstShaking = UserProfileInfo.shared.iShakingSuccess_Aracde_Count == 0;
			// First-ever shaking tutorial: after 0.5 s, if the counter is zero and not in
			// multiplayer. Both counters are bumped so it shows once. The stage is paused until
			// ShakingToturialEnd resumes it.
			if (fShakingMovingTime >= 0.5f && bFirstShaking == true
			 && MultiplayData.shared.MultiplayActive == false)	// 멀티플레이 튜토리얼 없음
			{
				UserProfileInfo.shared.iShakingSuccess_Aracde_Count++;
				UserProfileInfo.shared.iShakingSuccess_Simulation_Count++;
				UserProfileInfo.shared.SaveToLocal();

				if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
					GUIGlobalTobyExplain.CreateExplain(402030100, ShakingToturialEnd);
				else
					GUIGlobalTobyExplain.CreateExplain(402030090, ShakingToturialEnd);

				if (GUIFishingWaveShakeOneTouch.shared != null)
					GUIFishingWaveShakeOneTouch.shared.enabled = false;
				StageVibrate.shared.VibrateCancel();
				BF2Stage.shared.GetCurrentMap().stageTransform.Pause();
			}

			// When shaking ends, the reaction clock is reset and its UI is hidden. Outside
			// one-touch mode both head-shake timers get 2 s of delay.
			if (fShakingMovingRemainTime <= 0.0f)	// 시간끝났으면....
			{
				fPrevActionPlayingTime = SmartFish.shared.fActionPlayingTime = 0.0f;	// 이전 시간 초기화
				if (GUIFishingWaveShakeOneTouch.shared != null)
					GUIFishingWaveShakeOneTouch.shared.Hide();
				GUIFishingFont.shared.aniFontShaking.gameObject.SetActive(false);
				// shaking 직후는
				if (StageManager.shared.playMode != enSTAGE_PLAY_MODE.ONE_TOUCH)
				{
					SmartFish.shared.fHighTensionHeadShakeRemainTime = 2.0f;
					SmartFish.shared.fStableTensionHeadShakeRemainTime = 2.0f;
				}
				else
				{
					SmartFish.shared.SetupHeadShakeRemainTime();
				}

				if (GUIStageShakingTutorial.shared != null)
					GUIStageShakingTutorial.shared.OffTutorial();
				// 불안정 버그때문에 안하는 넘들은 이러다가 신이옴.. 통과점수 안줌.
				if (fUnstableTime < 0.1f)
				{
					if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ARCADE)
						UserProfileInfo.shared.iShakingSuccess_Aracde_Count++;
					else
						UserProfileInfo.shared.iShakingSuccess_Simulation_Count++;
					UserProfileInfo.shared.SaveToLocal();
				}
			}

		}
		else
		{
			// Priority when not shaking: rampage and warm-up defer to the decision object. A fish
			// close to the lure with enough stamina goes into rampage, and a pending combo rampage
			// does too unless the stage is paused.
			float fLureDistance = CELL_SIZE.GetFeetLengthFromLB(WellMadeFishingGut.shared.vLure);
			if (bRampage == true)
				nextValue = behaviourDecision.FixedUpdate(enSMART_FISH_BEHAVIOUR.NONE);
			else if (bWarmingUp == true)
				nextValue = behaviourDecision.FixedUpdate(enSMART_FISH_BEHAVIOUR.NONE);
			else if (smartFish.IsLowStamina() == false && fLureDistance < FishDifficultInfo.shared.implicitRampageArea)										// 가까우면
				nextValue = enSMART_FISH_BEHAVIOUR.RAMPAGE;
			else if (ProAngler.shared.bNeedCheckComboRampage == true)
			{
				if (BF2Stage.shared.GetCurrentMap().stageTransform.GetPauseCount() == 0)
					nextValue = enSMART_FISH_BEHAVIOUR.RAMPAGE;
			}
			else
				nextValue = behaviourDecision.FixedUpdate(enSMART_FISH_BEHAVIOUR.NONE);
			// A long idle touch caps both head-shake timers at 1 s, so a head shake comes sooner.
			if (GUIFishingReel.shared != null && GUIFishingReel.shared.IsLongTouchIdleTime() == true)
			{
				if (SmartFish.shared.fHighTensionHeadShakeRemainTime > 1.0f)
					SmartFish.shared.fHighTensionHeadShakeRemainTime = 1.0f;
				if (SmartFish.shared.fStableTensionHeadShakeRemainTime > 1.0f)
					SmartFish.shared.fStableTensionHeadShakeRemainTime = 1.0f;
			}
			// The timers pause only during fury or rampage in one-touch mode.
			if (StageManager.shared.playMode != enSTAGE_PLAY_MODE.ONE_TOUCH || (bFury == false && bRampage == false))
			{
				SmartFish.shared.fHighTensionHeadShakeRemainTime -= Time.deltaTime;
				SmartFish.shared.fStableTensionHeadShakeRemainTime -= Time.deltaTime;
			}
			// A head shake is due when the timer for the current tension band (high or stable) has
			// run out, as long as the reel is not released and neither fury nor rampage is active.
			if (GUIFishingReel.shared.GetbReleaseReel() == false && bFury == false && bRampage == false)
			{
				if (WellMadeFishingGut.shared.IsHighTension())
				{
					if (SmartFish.shared.fHighTensionHeadShakeRemainTime <= 0.0f)
						bNeedHeadShake = true;
				}
				else
				{
					if (SmartFish.shared.fStableTensionHeadShakeRemainTime <= 0.0f)
						bNeedHeadShake = true;
				}
			}
		}
		// Final override: a head shake wins unless the fish is in rampage, then zero stamina gives
		// GROGGY. A one-touch hold that just ended puts the fish directly into HEAD_SHAKE.
		if (bNeedHeadShake == true && bRampage == false)
		{
			nextValue = enSMART_FISH_BEHAVIOUR.HEAD_SHAKE;
		}
		// 그로기 상태넘어감
		else if (smartFish.stamina == 0.0f)
			nextValue = enSMART_FISH_BEHAVIOUR.GROGGY;
		else if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH
		      && bInitheadShakeRemainTime == true)
		{
			nextValue = enSMART_FISH_BEHAVIOUR.NONE;	// 가만히
			smartFish.SetState(enSMART_FISH_ACTION_STATE.HEAD_SHAKE);
		}
		// shaking
		if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH 
		 && nextValue == enSMART_FISH_BEHAVIOUR.HEAD_SHAKE && Random.Range(0, 100) < 30)
		{
			nextValue = enSMART_FISH_BEHAVIOUR.RAMPAGE;
		}
		// A head shake starts a shaking event only from world stage 3, fish grade 2 and up, a
		// percent roll, and no event just before. Otherwise simulation mode picks HEAD_SHAKE 60%
		// of the time, and fury in all other cases.
		if (nextValue == enSMART_FISH_BEHAVIOUR.HEAD_SHAKE)
		{
			// 이벤트용
			float fShakingSwim_EventRatio = FishDifficultInfo.shared.shakingSwim_EventRatio;
			if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
				fShakingSwim_EventRatio = FishDifficultInfo.shared.one_touch_shakingSwim_EventRatio;
			if (StageManager.shared.tableStage.GetCurrentWorldStage() >= 3 && (int)smartFish.userFishInfo.grade >= 2 && Random.Range(0, 100) < fShakingSwim_EventRatio && bShakingMoving_Occur == false)
			{
				bShakingMoving_Occur = true;
				fShakingMovingTime = 0.0f;

				if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
					fShakingMovingRemainTime = Random.Range(FishDifficultInfo.shared.one_touch_shakingSwim_Time.Min, FishDifficultInfo.shared.one_touch_shakingSwim_Time.Max);
				else
					fShakingMovingRemainTime = Random.Range(FishDifficultInfo.shared.one_touch_shakingSwim_Time.Min, FishDifficultInfo.shared.one_touch_shakingSwim_Time.Max);
				// Vibration lasts exactly as long as the shaking event.
				StageVibrate.shared.VibrateScratch(fShakingMovingRemainTime);
				GUIFishingFont.shared.aniFontShaking.gameObject.SetActive(true);
				if (Random.Range(0, 100) < 50)
					shakeMovingDir = enSMART_FISH_SHAKE.UP;
				else
					shakeMovingDir = enSMART_FISH_SHAKE.DOWN;
				if (StageManager.shared.playMode != enSTAGE_PLAY_MODE.ONE_TOUCH && GUIStageShakingTutorial.shared != null && MultiplayData.shared.MultiplayActive == false)
					GUIStageShakingTutorial.shared.ShowTutorial(smartFish.direction, shakeMovingDir);
				if (GUIFishingWaveShakeOneTouch.shared != null)
					GUIFishingWaveShakeOneTouch.shared.Show(smartFish.GetDifficult(), ShakingResult);
			}
			else
			{
				if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION && Random.Range(0, 100) < 60)
					smartFish.SetState(enSMART_FISH_ACTION_STATE.HEAD_SHAKE);
				else
					SetFury();
				bShakingMoving_Occur = false;	// 이거 너무 자주 함.
			}
		}
		else if (nextValue == enSMART_FISH_BEHAVIOUR.SWIM)
		{
			// StateOff here clears bFury, so it is saved and restored around re-entering SWIM.
			bool bPrevFury = bFury;
			smartFish.SetState(enSMART_FISH_ACTION_STATE.SWIM);
			bFury = bPrevFury;
		}
		else if (nextValue == enSMART_FISH_BEHAVIOUR.GROGGY)
		{
			smartFish.SetState(enSMART_FISH_ACTION_STATE.GROGGY);
		}
		else if (nextValue == enSMART_FISH_BEHAVIOUR.RAMPAGE)
		{
			(smartFish.actions[(int)enSMART_FISH_ACTION_STATE.SWIM] as SmartFishActionSwim).SetRampage();
			smartFish.SetState(enSMART_FISH_ACTION_STATE.SWIM);
		}
		// Silhouette priority: shaking, then rampage, then the reverse-pull alert, then fury, then
		// normal.
		if (smartFish.state == enSMART_FISH_ACTION_STATE.SWIM)
		{
			if (fShakingMovingRemainTime > 0.0f)
			{
				if (FishingSilhouetteAni.shared != null)
					FishingSilhouetteAni.shared.SetShaking(shakeMovingDir);
			}
			else if (bRampage == true)
			{
				if (FishingSilhouetteAni.shared != null)
					FishingSilhouetteAni.shared.SetRampage();
			}
			else if (bNeedAlert == true)
			{
				if (FishingSilhouetteAni.shared != null)
					FishingSilhouetteAni.shared.SetFastSwim();
			}
			else if (bFury == true)
			{
				if (FishingSilhouetteAni.shared != null)
					FishingSilhouetteAni.shared.SetFastSwim();
			}
			else
				if (FishingSilhouetteAni.shared != null)
					FishingSilhouetteAni.shared.SetNormal();
		}
		// 떼고 있는 상태면 이전시간으로 가자
		if (GUIFishingReel.shared.GetbReleaseReel() == true)
			smartFish.fActionPlayingTime = fPrevActionPlayingTime;
		else
			fPrevActionPlayingTime = smartFish.fActionPlayingTime;
	}
	/// <summary>
	/// If the angler is in MISSING, this returns before any reset. Entering from another state
	/// cancels shaking. The direction is randomized unless the fish came from a head shake or is
	/// warming up. If the direction stayed the same, the reaction counts as already successful.
	/// bCanMoveSwimReactionTime is set to true without simulating.
	/// </summary>
	public override void StateOn(enSMART_FISH_ACTION_STATE prevState)
	{
		if (ProAngler.shared.state == enANGLER_ACTION_STATE.MISSING)
		{
			// flee
			return;
		}

		if (prevState != enSMART_FISH_ACTION_STATE.SWIM)
		{
			fShakingMovingRemainTime = 0.0f;	// 떨 떨기 중 스탯 변경하는 경우가 없을 줄 알았는데 있음.
			GUIFishingReel.shared.SetfShortTouchTime(0.0f);	// 감지 시간 초기화
			if (GUIFishingWaveShakeOneTouch.shared != null)
				GUIFishingWaveShakeOneTouch.shared.Hide();
			bShakingMoving_Occur = false;
		}

		enSMART_FISH_DIRECTION prevDirection = SmartFish.shared.direction;
		bAnglerDirectionCenter = false;
		reSwimCount = 0;
		bHeadShakeMoving = prevState == enSMART_FISH_ACTION_STATE.HEAD_SHAKE;
		fPrevActionPlayingTime = 0.0f;
		nAnglerReaction = enSMART_FISH_ANGLER_REACTION.NONE;
		fUnstableTime = 0.0f;

		behaviourDecision.Init(smartFish);

		if(prevState != enSMART_FISH_ACTION_STATE.HEAD_SHAKE && bWarmingUp == false)
			SmartFish.shared.direction = Random.Range(0, 100) < 50 ? enSMART_FISH_DIRECTION.RIGHT : enSMART_FISH_DIRECTION.LEFT;

		if (prevDirection == SmartFish.shared.direction)
			nAnglerReaction = enSMART_FISH_ANGLER_REACTION.SUCCESS;

		bCanMoveSwimReactionTime = true;

		WellMadeFishingGut.shared.SetState(enFISHING_GUT_STATE.SWIM);
		ResetSpeed();
	}
	/// <summary>
	/// Draws a speed within ±20% of the table minimum for the current difficulty, so a minimum of
	/// 50 gives 40–60.
	/// </summary>
	void ResetSpeed()
	{
		float fGab = FishDifficultInfo.shared.swimSpeed[smartFish.GetDifficultRampage()].Min * 0.2f;
		fSetSpeed = Random.Range(FishDifficultInfo.shared.swimSpeed[smartFish.GetDifficultRampage()].Min - fGab, FishDifficultInfo.shared.swimSpeed[smartFish.GetDifficultRampage()].Min + fGab);
	}
	/// <summary>
	/// Tests the reaction window plus 0.5 s of margin.
	/// </summary>
	public bool CanMoveDuringSwimReactionTime()
	{
		return CanMoveDuringSwimReactionTime(FishDifficultInfo.shared.GetSwimReactionTime(smartFish.GetDifficultRampage()) + 0.5f);
	}
	/// <summary>
	/// Steps Swim at the current deltaTime until the time runs out, and restores the lure position
	/// on both exits. A 1.5 s test at 0.02 s per step takes 75 steps.
	/// </summary>
	bool CanMoveDuringSwimReactionTime(float fSimulTime)
	{
		Vector2 vSetCell = WellMadeFishingGut.shared.vLure;
		while (fSimulTime > 0)
		{
			fSimulTime -= Time.deltaTime;
			if (smartFish.Swim(Time.deltaTime, smartFish.fSwimSpeed, bOnceIgnore) == false)
			{
				WellMadeFishingGut.shared.vLure = vSetCell;
				return false;
			}
		}
		WellMadeFishingGut.shared.vLure = vSetCell;
		return true;
	}
	/// <summary>
	/// Shaking effects are torn down only when leaving for another state. The shaking tutorial is
	/// hidden on every call.
	/// </summary>
	public override void StateOff(enSMART_FISH_ACTION_STATE newState)
	{
		if(newState != enSMART_FISH_ACTION_STATE.SWIM && fShakingMovingRemainTime > 0.0f)
		{
			// 정상으로 돌리기
			if (FishingStateAni.shared != null)
				FishingStateAni.shared.SetNormal();
			if (GUIFishingWaveShakeOneTouch.shared != null)
				GUIFishingWaveShakeOneTouch.shared.Hide();
			StageVibrate.shared.VibrateCancel();
			GUIFishingFont.shared.aniFontShaking.gameObject.SetActive(false);
		}
		if(newState != enSMART_FISH_ACTION_STATE.SWIM && GUIStageLightTutorial.shared != null)
			GUIStageLightTutorial.shared.OffTutorial();
		if (GUIStageShakingTutorial.shared != null)
			GUIStageShakingTutorial.shared.OffTutorial();
		bWarmingUp = false;	// 최초 다가온 후
		bFury = false;	// 아닌 채로 넘어간 경우 있음.
	}
	/// <summary>
	/// Fury cancels any rampage, lasts a random 6–10 s, and restarts the head-shake timers.
	/// </summary>
	public void SetFury()
	{
		bRampage = false;
		fRampageTime = 0.0f;

		bFury = true;
		fSetFuryTime = Random.Range(6.0f, 10.0f);
		fFuryTime_Flow = 0.0f;
		GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.RAGE);
		if (GUIFishingTension.shared != null)
			GUIFishingTension.shared.ShowFishState_Fury();
		if (FishingStateAni.shared != null)
			FishingStateAni.shared.SetFury();

		StageVibrate.shared.VibrateScratch(1.0f);

		smartFish.UnSet_GoodControls_For_StaminaRecover();
		smartFish.SetupHeadShakeRemainTime();
		bOneTouchMode_HeadShakeOn = Random.Range(0, 100) < 70;
	}
	/// <summary>
	/// Rampage cancels fury and clears the pending combo flag. The away length is tripled when the
	/// lure is already inside the implicit rampage area.
	/// </summary>
	public void SetRampage()
	{
		bFury = false;
		fFuryTime_Flow = 0.0f;

		ProAngler.shared.bNeedCheckComboRampage = false;

		bRampage = true;
		if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
			fRampageAwayLength = FishDifficultInfo.shared.one_touch_rampageReleaseLength.GetfRandom();
		else
			fRampageAwayLength = FishDifficultInfo.shared.rampageReleaseLength.GetfRandom();
		fRampageTime = FishDifficultInfo.shared.rampageTime;
		GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.RAMPAGE);
		if (GUIFishingTension.shared != null)
			GUIFishingTension.shared.ShowFishState_Rampage();
		if (FishingStateAni.shared != null)
			FishingStateAni.shared.SetRampage();

		StageVibrate.shared.VibrateScratch(2.0f);

		smartFish.UnSet_GoodControls_For_StaminaRecover();

		float fLureDistance = CELL_SIZE.GetFeetLengthFromLB(WellMadeFishingGut.shared.vLure);
		bOneTouchMode_HeadShakeOn = Random.Range(0, 100) < 70;
		if (fLureDistance <= FishDifficultInfo.shared.implicitRampageArea)	// 아주 간단한 케이스
			fRampageAwayLength *= 3.0f;
	}
	/*! \brief      PlayObject end callback
	 *  \param[in]  obj - PlayObject
	 */
	public override void PlayEnd(PlayObjectBase obj)
	{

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
	/// <summary>
	/// Runs when the tutorial explanation closes: it restarts vibration for the shaking time left
	/// and unpauses the stage.
	/// </summary>
	void ShakingToturialEnd()
	{
		StageVibrate.shared.VibrateScratch(fShakingMovingRemainTime);
		BF2Stage.shared.GetCurrentMap().stageTransform.UnPause();
		if (GUIFishingWaveShakeOneTouch.shared != null)
			GUIFishingWaveShakeOneTouch.shared.enabled = true;
	}
	/// <summary>
	/// Focuses on a rect 70% of the fish rect's half-size around the lure, shifted inside 960×640
	/// while keeping its size. For example, top -25 and bottom 45 become 0 and 70.
	/// </summary>
	void FocusRect_ShakingMoving()
	{
		SERect feetRect = smartFish.ControlFocusRect();
		Vector2 feetPos = WellMadeFishingGut.shared.vLure;
		float fSetWidth = feetRect.width / 2 * 0.7f;	// 그림보다 작게
		float fSetHeight = feetRect.height / 2 * 0.7f;
		SERect finalRect = new SERect(feetPos.x - fSetWidth, feetPos.y - fSetHeight,
			feetPos.x + fSetWidth, feetPos.y + fSetHeight);
		if (finalRect.top < 0)
		{
			finalRect.bottom = finalRect.bottom - finalRect.top;
			finalRect.top = 0;
		}
		if (finalRect.bottom > 640)
		{
			finalRect.top = finalRect.top - (finalRect.bottom - 640);
			finalRect.bottom = 640;
		}
		if (finalRect.left < 0)
		{
			finalRect.right = finalRect.right - finalRect.left;
			finalRect.left = 0;
		}
		if (finalRect.right > 960)
		{
			finalRect.left = finalRect.left - (finalRect.right - 960);
			finalRect.right = 960;
		}
		BF2Stage.shared.GetCurrentMap().stageTransform.FocusRect(finalRect, -1000, 0.3f);
	}
}
