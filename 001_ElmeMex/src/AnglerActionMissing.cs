/*
 * Runs a missed catch from entry to recovery. StateOn updates the miss and streak counters, hides
 * the controls for the stage that failed, adds to the bad gauge and starts a 2 second timer.
 * FixedUpdate shows the miss and LOSE animation when the timer reaches 0, then calls MissingEnd at
 * -5 seconds; a touch can call it from -3. MissingEnd either ends the stage when the bad gauge has
 * reached 100, or returns to STAND. On that path it may record a new consecutive-miss record and
 * offer a shop or tutorial dialog. StateOff restores the music and unloads the fish.
 */
using System;
using UnityEngine;

public class AnglerActionMissing : AnglerActionBase
{
	/// <summary>
	/// Counts down from 2 and keeps going below zero; the negative part measures time since the
	/// miss was shown.
	/// </summary>
	public float fWaitingTime;

	private enANGLER_ACTION_STATE prevState;

	/// <summary>
	/// Limits the shop or tutorial suggestion to one per instance of this action.
	/// </summary>
	private bool bAniTutorialGuide;

	/// <summary>
	/// Set to 150 on entry, then eased toward 4 while the line is in the MISSING state.
	/// </summary>
	private float fLureSpeed = 5f;

	public AnglerActionMissing(ProAngler proAngler_) : base(proAngler_)
	{
	}

	public override enANGLER_ACTION_STATE GetState()
	{
		return enANGLER_ACTION_STATE.MISSING;
	}

	public override void FixedUpdate()
	{
		if (this.fWaitingTime > 0f)
		{
			this.fWaitingTime -= Time.deltaTime;
			// Runs once, on the step where the timer crosses 0, because the following steps take
			// the else branch.
			if (this.fWaitingTime <= 0f)
			{
				WellMadeFishingGut.shared.SetState(enFISHING_GUT_STATE.NONE);
				GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.MISSEDIT, false);
				this.proAngler.SetAnimation(enANGLER_ANI.LOSE);
				this.proAngler.GetAnimationPlay().bEndAnimation = false;
				this.proAngler.GetAnimationPlay().SetMaxLoopCnt(0);
				if (StageTobySteal.shared != null)
				{
					if (StageTobySteal.shared.state == enTOBY_STEAL_STATE.STEALING)
					{
						StageTobySteal.shared.SetState(enTOBY_STEAL_STATE.STEALING_SUCCESS);
					}
					else
					{
						StageTobySteal.shared.SetState(enTOBY_STEAL_STATE.OUT);
					}
				}
			}
		}
		else
		{
			this.fWaitingTime -= Time.deltaTime;
			// Reached 5 seconds after the miss is shown, which is 7 seconds after entry.
			if (this.fWaitingTime <= -5f)
			{
				this.MissingEnd();
			}
		}
		if (WellMadeFishingGut.shared.state == enFISHING_GUT_STATE.MISSING)
		{
			// A factor of 0.99 nearly jumps to the target: 150 becomes 5.46 on the first step and
			// 4.01 on the next, so the line moves fast only briefly.
			this.fLureSpeed = Mathf.Lerp(this.fLureSpeed, 4f, 0.99f);
			WellMadeFishingGut.shared.ReelingWithFeet(-this.fLureSpeed * Time.deltaTime);
		}
	}

	private void MissingEnd()
	{
		GUIFishingGaugeBase.Hide();
		if (this.prevState == enANGLER_ACTION_STATE.FISHING)
		{
			GUIFishingGaugeBase.Hide_Tension();
		}
		// A bad gauge of 100 or more ends the stage: the failure is counted and saved, the ending
		// popup fades out and the angler component is disabled.
		if (UserStagePlayingData.shared.GetPlayingData().bad >= 100f)
		{
			if (GUIFishingFeverTime.shared != null)
			{
				GUIFishingFeverTime.shared.Hide();
			}
			if (GUIPopupFishingEnding.shared != null)
			{
				UserStageInfo.shared.GetStageInfo(StageManager.shared.tableStage.UIID).failedCount++;
				UserStageInfo.shared.SaveToLocal();
				GUIPopupFishingEnding.shared.FadeOut();
			}
			ProAngler.shared.enabled = false;
		}
		else
		{
			MultiplayData.shared.SetBlockingRequestMatching(false);
			if (!MultiplayData.shared.MultiplayActive)
			{
				UserStagePlayInfo stageInfo = UserStageInfo.shared.GetStageInfo(StageManager.shared.tableStage.UIID);
				bool bNewRecord = false;
				if (StageManager.shared.playMode != enSTAGE_PLAY_MODE.SIMULATION)
				{
					// Arcade-style modes and simulation keep separate records of consecutive
					// misses.
					if (stageInfo.continuesMissingCount_Arcade < UserStagePlayingData.shared.GetPlayingData().continuesFishingFailCount)
					{
						stageInfo.continuesMissingCount_Arcade = UserStagePlayingData.shared.GetPlayingData().continuesFishingFailCount;
						bNewRecord = true;
					}
				}
				else if (stageInfo.continuesMissingCount < UserStagePlayingData.shared.GetPlayingData().continuesFishingFailCount)
				{
					stageInfo.continuesMissingCount = UserStagePlayingData.shared.GetPlayingData().continuesFishingFailCount;
					bNewRecord = true;
				}
				// A dialog is considered only when a new record has been set and is 2 or more.
				if (bNewRecord && UserStagePlayingData.shared.GetPlayingData().continuesFishingFailCount >= 2)
				{
					UserStageInfo.shared.SaveToLocal();
					bool bAchievementComplete = false;
					if (StageManager.shared.playMode != enSTAGE_PLAY_MODE.SIMULATION)
					{
						if (UserAchievement.shared.GetAchievementState(701010022u) == enACHIEVEMENT_STATE.COMPLETE)
						{
							bAchievementComplete = true;
						}
					}
					else if (UserAchievement.shared.GetAchievementState(701010021u) == enACHIEVEMENT_STATE.COMPLETE)
					{
						bAchievementComplete = true;
					}
					if (!this.bAniTutorialGuide)
					{
						this.bAniTutorialGuide = true;
						// Profiles at level type 2 or higher are pointed to the shop; lower ones
						// are pointed to the tutorial.
						if ((int)UserProfileInfo.shared.LevelType >= 2)
						{
							GUIGlobalDialog.Create_YesNo(new DelegateMethod_Dialog_Btn(this.GotoShop), null).Show(402070120u);
						}
						else if (!bAchievementComplete)
						{
							GUIGlobalDialog dialog = GUIGlobalDialog.Create_YesNo(new DelegateMethod_Dialog_Btn(this.GotoEasyGuide), null);
							string pValues = null;
							if (StageManager.shared.playMode != enSTAGE_PLAY_MODE.SIMULATION)
							{
								// The message includes the coin reward of the mode's achievement,
								// and is shown only while that achievement is incomplete.
								pValues = BF2Table.shared.GetElement_STRING(406070050u).AppendFormat(0, new object[]
								{
									BF2Table.shared.GetElement_ACHIEVEMENT(701010022u).coin
								});
							}
							else
							{
								pValues = BF2Table.shared.GetElement_STRING(406070050u).AppendFormat(0, new object[]
								{
									BF2Table.shared.GetElement_ACHIEVEMENT(701010021u).coin
								});
							}
							dialog.Show(406070050u, pValues);
						}
						else
						{
							GUIGlobalDialog.Create_YesNo(new DelegateMethod_Dialog_Btn(this.GotoEasyGuide), null).Show(406070060u);
						}
					}
				}
			}
			this.proAngler.SetState(enANGLER_ACTION_STATE.STAND);
		}
		// On these two stages, losing either of these two fish also shows the boss result dialog.
		if (StageManager.shared.tableStage.UIID == 301010090u || StageManager.shared.tableStage.UIID == 301010091u)
		{
			if (SmartFish.table != null)
			{
				if (SmartFish.table.UIID == 201010430u || SmartFish.table.UIID == 201010440u)
				{
					GUIPopupFishingBossResultDialog.Missing();
				}
			}
		}
	}

	private bool GotoShop()
	{
		MainShopCategoryUI mainShopCategoryUI = MainShopCategoryUI.CreateCategoryUI_DefaultCategoryOption(null, new SHOP_TAB_INDEX[]
		{
			SHOP_TAB_INDEX.ITEM,
			SHOP_TAB_INDEX.MAP,
			SHOP_TAB_INDEX.MEMBERS,
			SHOP_TAB_INDEX.BANK
		});
		mainShopCategoryUI.CategoryIndex = SHOP_TAB_INDEX.ITEM;
		return true;
	}

	private bool GotoEasyGuide()
	{
		// The tutorial scene loads only after its asset bundle has been checked or downloaded;
		// GotoTutorial gets the result.
		BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(new Action<bool>(this.GotoTutorial), SCENE_LEVEL_NAME.TUTORIAL);
		return true;
	}

	private void GotoTutorial(bool bPermit)
	{
		// Nothing happens if the bundle is not available.
		if (!bPermit)
		{
			return;
		}
		// This flag records the mode the player came from for the tutorial scene.
		if (StageManager.shared.playMode != enSTAGE_PLAY_MODE.SIMULATION)
		{
			GUITutorialMain.bGuideToArcade = true;
		}
		else
		{
			GUITutorialMain.bGuideToSimulation = true;
		}
		BF2SceneLevel.shared.GotoNextScene(SCENE_LEVEL_NAME.TUTORIAL);
	}

	public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		// A touch can end the miss from 3 seconds after it is shown, 2 seconds before the
		// automatic end.
		if (this.fWaitingTime <= -3f)
		{
			this.MissingEnd();
			return true;
		}
		return false;
	}

	public override void PlayEnd()
	{
	}

	public override void StateOn(enANGLER_ACTION_STATE prevState_)
	{
		if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
		{
			GUIFishingHookingOneTouch.shared.Hide();
		}
		// Matching requests stay blocked until MissingEnd unblocks them on the non-ending path.
		MultiplayData.shared.SetBlockingRequestMatching(true);
		StageVibrate.shared.Vibrate(0.5f);
		// Success streaks reset and every failure counter goes up by one; MissingEnd reads
		// continuesFishingFailCount as the record value.
		UserStagePlayingData.shared.GetPlayingData().continuesFishingSuccessCount = 0;
		UserStagePlayingData.shared.GetPlayingData().continuesFishingSuccessCountByToby = 0;
		UserStagePlayingData.shared.GetPlayingData().fishingFailCount++;
		UserProfileInfo.shared.fishingFailed++;
		UserStagePlayingData.shared.GetPlayingData().continuesFishingFailCount++;
		UserStagePlayingData.shared.GetPlayingData().continuesFishingFailCountForFishGroup++;
		// prevState decides below which GUI to hide and which bad gauge amount to add, and
		// MissingEnd checks it again.
		this.prevState = prevState_;
		this.fLureSpeed = 150f;
		this.proAngler.SetAnimation(enANGLER_ANI.STAND_FISHING);
		WellMadeFishingGut.shared.SetState(enFISHING_GUT_STATE.MISSING);
		// The timer starts at 2, so the silhouette fade below uses the same 2 seconds.
		this.fWaitingTime = 2f;
		BF2Stage_Map_Layer stageMapLayer = BF2Stage.shared.GetCurrentMap().GetStageMapLayer(BF2STAGE_LAYER.C);
		Vector2 vLurePos = stageMapLayer.stageTransform.aniMatrix.MultiplyVector2(WellMadeFishingGut.shared.vLure);
		if (GUIStageSinglePoint.shared != null)
		{
			GUIStageSinglePoint.shared.ClearCurrentPoint();
		}
		// A miss before the fight (from the hook or bite stages) hides the float views; a miss
		// during FISHING hides the fight controls and adds a different bad gauge amount.
		if (this.prevState != enANGLER_ACTION_STATE.FISHING)
		{
			GUIFloatCamera.shared.Hide();
			FishingFloatAni.shared.Hide();
			this.proAngler.AddBad(FishGaugeInfo.shared.BadGugaeAdd_hookingFailed);
			GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.BAD, FishGaugeInfo.shared.BadGugaeAdd_hookingFailed, false);
		}
		else
		{
			if (GUIFishingRodControl.shared != null)
			{
				GUIFishingRodControl.shared.Hide();
			}
			if (GUIFishingStickControl.shared != null)
			{
				GUIFishingStickControl.shared.Hide();
			}
			if (GUIFishingReel.shared != null)
			{
				GUIFishingReel.shared.Hide();
			}
			if (GUIFishingComboBase.shared != null)
			{
				GUIFishingComboBase.shared.Hide();
			}
			this.proAngler.AddBad(FishGaugeInfo.shared.BadGugaeAdd_missing);
			GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.BAD, FishGaugeInfo.shared.BadGugaeAdd_missing, false);
		}
		FishingSilhouetteAni.shared.FadeHide(this.fWaitingTime);
		// Big fish get a different character sound clip.
		if (FishGrade.isBigFish(SmartFish.shared.grade))
		{
			SESoundManager.shared.PlayClip(enSoundType.CHARACTER, 12);
		}
		else
		{
			SESoundManager.shared.PlayClip(enSoundType.CHARACTER, 11);
		}
		SmartFish.shared.GoodBye();
		BGMScript.shared.SetFadeOut(2f);
		BF2Stage.shared.GetCurrentMap().stageTransform.UnFocus(-1000, 1f);
		if (StageManager.shared.GetbEnable_SpecialSpeech(enPLAYER_LEVEL_STEP.STEP_1))
		{
			if (this.prevState == enANGLER_ACTION_STATE.BITE)
			{
				ProAssistant.Speech(407310100u);
			}
			else if (this.prevState == enANGLER_ACTION_STATE.FISHING && UserStagePlayingData.shared.GetPlayingData().bad > 50f)
			{
				ProAssistant.Speech(407310110u);
			}
		}
		// In multiplayer, the player's own entry is found by nickname and shown as missing with
		// zero weight and bonus.
		if (MultiplayData.shared.MultiplayActive)
		{
			GUIStageMultiUser multiUser = GUIStageMultiUserInfo.shared.GetGUIMultiUser(MultiplayData.shared.GetMyUser().serverUserInfo.Nickname);
			if (multiUser != null)
			{
				multiUser.SetIndicator(enMULTI_USER_INDICATOR.MISSING);
				multiUser.SetFishWeight(0f);
				multiUser.SetFishBonus(0f);
			}
		}
		if (GUIStageLightTutorial.shared != null)
		{
			GUIStageLightTutorial.shared.OffTutorial_ReelingFinger();
		}
	}

	public override void FocusEnd()
	{
	}

	public override void StateOff(enANGLER_ACTION_STATE newState)
	{
		BF2Stage.shared.SetBGM();
		// The stage music, faded out on entry, fades back in after a delay.
		BGMScript.shared.SetDelayFadeIn(5f, 2f);
		SmartFish.shared.FishResourceUnLoad();
		if (StageMultiItem.shared != null && StageMultiItem.shared.isHasItemTime(enMULTI_ITEM.HELP_FISHES) && EffectFishGroup.shared != null)
		{
			EffectFishGroup.shared.ShowFishGroup();
		}
	}
}
