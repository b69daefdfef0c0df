/*
 * Builds and runs the end-of-stage result popup once fishing has finished. SetupBelsaFen updates
 * the stage's clear count, star record and achievements, saves locally, clears the stage objects,
 * and builds a hidden result panel with gauges, point texts, record stars and best-fish icons. It
 * then starts a chain: LoginCheckForSync calls Waiting_LoginCheck, which computes the final single
 * points and calls LoginCheck. That calls UserStagePlayingData_SyncResult, which may request
 * ranking data that comes back through Result. FixedUpdate drives the current ActionStepStateBase
 * only after that chain sets bUserStagePlayingData_SyncResult_Complete, and Hide fades the panel
 * out and tears it down.
 */
using System;
using System.Collections;
using ElmeMex.Game.BigFish2;
using UnityEngine;

/// <summary>
/// Serves as its own ranking request target: UserStageRankingInfo reports back through Result,
/// which ends the wait that holds FixedUpdate.
/// </summary>
public class GUIPopupFishingBelsaFen : MonoBehaviour, StageRanking_RequestInterface
{
	/// <summary>
	/// Set to true as the last step of SetupBelsaFen and never reset in this class.
	/// </summary>
	public static bool bIsClearForFriendRequest;

	protected internal PlayObjectPanel panel;

	protected internal PlayObjectPanel[] panelFishStar;

	protected internal SETextMesh_Play textBelsaFen;

	protected internal AnimationPlay aniGoodIcon;

	protected internal SpritePlay sprGoodGaugeBase;

	protected internal SpritePlay sprGoodGauge;

	protected internal SpritePlay sprGoodGaugeCap;

	protected internal AnimationPlay aniBadIcon;

	protected internal SpritePlay sprBadGaugeBase;

	protected internal SETextMesh_Play textBadGauge;

	protected internal SpritePlay sprBadGauge;

	protected internal SpritePlay sprBadGaugeCap;

	protected internal SETextMesh_Play textSinglePoints;

	protected internal SETextMesh_Play textSingle;

	protected internal SETextMesh_Play textSingle_No;

	protected internal SETextMesh_Play textLevelBonus;

	protected internal SETextMesh_Play textLevelBonus_No;

	protected internal SETextMesh_Play textStarSingleBonus;

	protected internal SETextMesh_Play textBonusPoints;

	protected internal SETextMesh_Play textPerfectMovement;

	protected internal SETextMesh_Play textPerfectMovement_No;

	protected internal SETextMesh_Play textMaxCombo;

	protected internal SETextMesh_Play textMaxCombo_No;

	protected internal AnimationPlay aniRecord;

	protected internal SETextMesh_Play textRecord;

	protected internal AnimationPlay[] aniRecordStars;

	protected internal SETextMesh_Play textBestFishes;

	protected internal AnimationPlay[] aniFishes;

	protected internal AnimationPlay[] aniFishNewRecord;

	protected internal AnimationPlay aniFontEffect;

	protected internal AnimationPlay aniHurrah;

	protected internal AnimationPlay aniBG;

	/// <summary>
	/// The active step of the popup's sequence; SetActionState swaps it, and both TouchBegin and
	/// FixedUpdate forward to it.
	/// </summary>
	private ActionStepStateBase actionState;

	/// <summary>
	/// Set in SetupBelsaFen when the final star score beats the stored star record for the current
	/// play mode.
	/// </summary>
	private bool bNewRecord;

	public static GUIPopupFishingBelsaFen shared;

	protected internal int oldTotalSinglePoint;

	protected internal bool bNewSinglePoint_Record;

	/// <summary>
	/// Set in Waiting_LoginCheck: the level-bonus points plus 100 per star, written back into the
	/// playing data's singlePoint.
	/// </summary>
	public int singlePoint_Final;

	public int singlePoint_LevelBonus;

	public int singlePoint_Original;

	protected internal StageRankingData stageRankingData;

	/// <summary>
	/// Gate for FixedUpdate, set either by Result or directly when the sync fails.
	/// </summary>
	private bool bUserStagePlayingData_SyncResult_Complete;

	protected internal bool bPlaySingleResultSync_Success;

	private void Awake()
	{
		// A single live instance is reachable through shared; OnDestroy clears it unless the
		// application is quitting.
		GUIPopupFishingBelsaFen.shared = this;
		// The component stays disabled so FixedUpdate does not run until SetupBelsaFen enables
		// it.
		base.enabled = false;
	}

	private void DelegateMethod_FishingFontEnd()
	{
		this.SetupBelsaFen();
	}

	public void SetupBelsaFen()
	{
		// Registers TouchBegin under id 208; TransitionColorEnd_Hide and OnDestroy remove it by
		// the same id.
		InputControl.shared.ADD_DelegateMethod(new DelegateMethod_TouchBegin(this.TouchBegin), null, null, 208);
		// Rounds the bad value up before any gauge or star math reads it, so 12.3 becomes 13.
		UserStagePlayingData.shared.GetPlayingData().bad = Mathf.CeilToInt(UserStagePlayingData.shared.GetPlayingData().bad);
		GUIStageSystemBtn.shared.Hide();
		GUIGlobalLevelExpBar.shared.Hide_InGame();
		UserStagePlayInfo stageInfo = UserStageInfo.shared.GetStageInfo(StageManager.shared.tableStage.UIID);
		stageInfo.clearCount++;
		// The flags below are cleared only on the very first clear, when the count has just gone
		// from 0 to 1.
		if (stageInfo.clearCount == 1u)
		{
			if (StageManager.shared.tableStage.UIID == 301010070u)
			{
				UserStageInfo.shared.theme1_CustumInfo.bBlueHoleOpening = false;
			}
			else if (StageManager.shared.tableStage.UIID == 301010080u)
			{
				UserStageInfo.shared.theme1_CustumInfo.bAL_Opening = false;
			}
			if (StageManager.shared.tableStage.UIID == 302010040u)
			{
				UserStageInfo.shared.theme2_CustumInfo.bStage5 = false;
			}
			else if (StageManager.shared.tableStage.UIID == 302010050u)
			{
				UserStageInfo.shared.theme2_CustumInfo.bStage6 = false;
			}
		}
		// Equal scores do not count as a new record; this call runs before good is overwritten
		// further down, so it uses the play's own good value.
		this.bNewRecord = (stageInfo.GetStarRecord(StageManager.shared.playMode) < this.GetFinalStarScore());
		if (this.bNewRecord)
		{
			stageInfo.SetStarRecord(StageManager.shared.playMode, this.GetFinalStarScore());
		}
		// The checks are nested, so a count of 50 or more completes both achievements.
		if (UserStageInfo.shared.GetTotalPlayCount() >= 20)
		{
			UserAchievement.shared.SetComplete(701020080u);
			if (UserStageInfo.shared.GetTotalPlayCount() >= 50)
			{
				UserAchievement.shared.SetComplete(701020090u);
			}
		}
		// Both 5 and 6 stars (the perfect case) count here.
		if (this.GetFinalStarScore() >= 5)
		{
			switch (StageManager.shared.tableStage.UIID)
			{
			case 301010010u:
				UserAchievement.shared.SetComplete(701020030u);
				break;
			case 301010020u:
				UserAchievement.shared.SetComplete(701020040u);
				break;
			case 301010030u:
				UserAchievement.shared.SetComplete(701020050u);
				break;
			case 301010040u:
				UserAchievement.shared.SetComplete(701020060u);
				break;
			case 301010050u:
				UserAchievement.shared.SetComplete(701020070u);
				break;
			case 301010060u:
				UserAchievement.shared.SetComplete(701030020u);
				break;
			case 301010070u:
				UserAchievement.shared.SetComplete(701030030u);
				break;
			case 301010080u:
				UserAchievement.shared.SetComplete(701040010u);
				break;
			}
		}
		BF2TableFolder folder = BF2Table.shared.GetFolder(TABLE_ELEMENT_TYPE.BF_STAGE, 30101u);
		bool bAllStagesPlayed = true;
		// Stages whose UIID is a multiple of 10 are skipped. A stage counts as played when its
		// simulation record is nonzero, or when both its arcade and one-touch records are nonzero.
		// The first unplayed stage ends the loop, and an empty folder leaves the flag true.
		foreach (BF2TableElementStage elementStage in folder.GetElements())
		{
			if (elementStage.UIID % 10u != 0u)
			{
				UserStagePlayInfo elementStageInfo = UserStageInfo.shared.GetStageInfo(elementStage.UIID);
				if ((elementStageInfo.GetStarRecord(enSTAGE_PLAY_MODE.ARCADE) == 0 || elementStageInfo.GetStarRecord(enSTAGE_PLAY_MODE.ONE_TOUCH) == 0) && elementStageInfo.GetStarRecord(enSTAGE_PLAY_MODE.SIMULATION) == 0)
				{
					bAllStagesPlayed = false;
					break;
				}
			}
		}
		if (bAllStagesPlayed && UserProfileInfo.shared.theme == 301u)
		{
			UserAchievement.shared.SetComplete(701040040u);
		}
		UserStageInfo.shared.SaveToLocal();
		if (ProAssistant.shared != null)
		{
			ProAssistant.shared.speech = null;
		}
		ProAngler.shared.animationLightingPlay = null;
		// Stage objects are destroyed and unused assets unloaded before the result UI loads its
		// own animations.
		BF2Stage.shared.GetCurrentMap().stageTransform.playObjectManager.DestroyAllObject(false);
		BF2SceneLevel.shared.UnLoadUnUsedAssets();
		string aniFileName = "UI_STAGE_CLEAR.ANI";
		if (StageManager.shared.tableStage.UITheme == StaticUserData.THEME.ANCIENT)
		{
			aniFileName = "UI_STAGE_CLEAR_PRE.ANI";
		}
		// Same animation file either way; a treasure play picks track 4 instead of track 0 for the
		// background.
		if (UserStagePlayingData.shared.GetPlayingData().bTreasure)
		{
			this.aniBG = AnimationPlay.CreateAnimationPlay(BF2Stage.shared.GetCurrentMap().stageTransform, BF2FilePath.HUD + aniFileName, 4);
		}
		else
		{
			this.aniBG = AnimationPlay.CreateAnimationPlay(BF2Stage.shared.GetCurrentMap().stageTransform, BF2FilePath.HUD + aniFileName, 0);
		}
		// The background starts fully transparent.
		this.aniBG.SetColor(new Color(1f, 1f, 1f, 0f));
		this.aniBG.SetPosition(480f, 320f);
		AnimationPlay aniAngler;
		if (StageManager.shared.angler == enANGLER.JOE)
		{
			aniAngler = AnimationPlay.CreateAnimationPlay(this.aniBG, BF2FilePath.HUD + aniFileName, 1);
		}
		else if (StageManager.shared.angler == enANGLER.JOE_HALLOWEEN)
		{
			aniAngler = AnimationPlay.CreateAnimationPlay(this.aniBG, BF2FilePath.HUD + aniFileName, 5);
		}
		else if (StageManager.shared.angler == enANGLER.ARIEL)
		{
			aniAngler = AnimationPlay.CreateAnimationPlay(this.aniBG, BF2FilePath.HUD + aniFileName, 2);
		}
		else if (StageManager.shared.angler == enANGLER.ARIEL_HALLOWEEN)
		{
			aniAngler = AnimationPlay.CreateAnimationPlay(this.aniBG, BF2FilePath.HUD + aniFileName, 6);
		}
		else if (StageManager.shared.angler == enANGLER.BRANDEN_HALLOWEEN)
		{
			aniAngler = AnimationPlay.CreateAnimationPlay(this.aniBG, BF2FilePath.HUD + aniFileName, 7);
		}
		else
		{
			aniAngler = AnimationPlay.CreateAnimationPlay(this.aniBG, BF2FilePath.HUD + aniFileName, 3);
		}
		aniAngler.linkTrackIndex = -1;
		PlayObjectPanel panelBestFish = PlayObjectPanel.CreatePanel(this.aniBG);
		panelBestFish.linkTrackIndex = -1;
		ICollection bestFishes = UserStagePlayingData.shared.GetPlayingData().GetBestFishes();
		CaughtFish bestOfBestFishes = UserStagePlayingData.shared.GetBestOfBestFishes();
		AnimationPlay aniBestFish = AnimationPlay.CreateAnimationPlay(panelBestFish, BF2FilePath.FISH + bestOfBestFishes.userFishInfo.GetTable().GetResName(), 5);
		aniBestFish.linkTrackIndex = -1;
		aniBestFish.bEndAnimation = false;
		// Shifting by the negative center of collision box 102 puts that box's center on the
		// panel's origin, so the rotation and scale below pivot around it.
		Vector2 center = aniBestFish.getCollisionBoxWithID(102).GetCenter();
		aniBestFish.SetPosition(-center);
		// Scale grows by 0.1 per grade and follows the table's SizeRatio percentage: grade 2 with
		// SizeRatio 100 gives (0.6 + 0.2) × 1 × 1.2 = 0.96.
		float fishScale = (0.6f + (int)bestOfBestFishes.userFishInfo.grade * 0.1f) * (bestOfBestFishes.userFishInfo.GetTable().SizeRatio / 100f) * 1.2f;
		panelBestFish.SetTRS(Vector2.zero, -90f, new Vector2(fishScale, fishScale));
		panelBestFish.SetPosition(this.aniBG.GetAniTrackPlayObjectBaseForName("LINE").getCollisionBoxWithID(100).GetCenter());
		// All playing sounds start fading out, then the clip found here is taken back out of the
		// fade list so it keeps playing.
		SESoundManager.shared.SetCurrentPlayingSound_FadeOutStop(1f);
		int index = SESoundManager.shared.FindPlayIndexThisClip(SESoundTable.shared.GetSoundInfo(enSoundType.ETC, 2).audioClip);
		SESoundManager.shared.RemoveIndexInFadeOutStop(index);
		this.panel = PlayObjectPanel.CreatePanel(GUIStageCustum.shared);
		this.panel.name = "GUIPopupFishingBelsaFen";
		this.panel.SetPosition(BF2Screen.center.x, 0f);
		this.textBelsaFen = SETextMesh_Play.CreateTextMeshPlay(this.panel, 402040240u);
		this.textBelsaFen.SetPosition(0f, 65f);
		this.textBelsaFen.SetCenterAlignment();
		this.sprGoodGaugeBase = SpritePlay.CreateSpritePlay(this.panel, BF2FilePath.BUILTIN + "UI/UI_STAGE_RESULT.ISP", 0);
		this.sprGoodGaugeBase.SetPosition(28f, 125f);
		this.sprGoodGauge = SpritePlay.CreateSpritePlay(this.sprGoodGaugeBase, BF2FilePath.BUILTIN + "UI/UI_STAGE_RESULT.ISP", 1);
		this.sprGoodGauge.SetPosition(1f, 1f);
		this.sprGoodGaugeCap = SpritePlay.CreateSpritePlay(this.sprGoodGaugeBase, BF2FilePath.BUILTIN + "UI/UI_STAGE_RESULT.ISP", 1);
		this.sprGoodGaugeCap.SetPosition(1f, 1f);
		// After this assignment the good-to-clear ratio is 1 whenever the clear exp is nonzero.
		// The gauge below is drawn full, and every later GetFinalStarScore call scores 100 minus
		// the bad excess.
		UserStagePlayingData.shared.GetPlayingData().good = StageManager.shared.GetClearExp();
		float fGauge = UserStagePlayingData.shared.GetPlayingData().good / StageManager.shared.GetClearExp();
		this.SetGauge(this.sprGoodGauge, this.sprGoodGaugeCap, fGauge);
		this.aniGoodIcon = AnimationPlay.CreateAnimationPlay(this.sprGoodGaugeBase, BF2FilePath.HUD + "UI_INGAME_FISH.ANI", 1);
		this.aniGoodIcon.bEndAnimation = true;
		this.aniGoodIcon.SetPosition(-221f, -8f);
		this.sprBadGaugeBase = SpritePlay.CreateSpritePlay(this.panel, BF2FilePath.BUILTIN + "UI/UI_STAGE_RESULT.ISP", 0);
		this.sprBadGaugeBase.SetPosition(28f, 170f);
		this.sprBadGauge = SpritePlay.CreateSpritePlay(this.sprBadGaugeBase, BF2FilePath.BUILTIN + "UI/UI_STAGE_RESULT.ISP", 2);
		this.sprBadGauge.SetPosition(1f, 1f);
		this.sprBadGaugeCap = SpritePlay.CreateSpritePlay(this.sprBadGaugeBase, BF2FilePath.BUILTIN + "UI/UI_STAGE_RESULT.ISP", 2);
		this.sprBadGaugeCap.SetPosition(1f, 1f);
		this.textBadGauge = SETextMesh_Play.CreateTextMeshPlay(this.sprBadGaugeBase, 402040640u);
		this.textBadGauge.SetCenterAlignment();
		this.textBadGauge.SetPosition(0f, 3f);
		this.textBadGauge.textMesh.SetAppendFormatInTable(0, new object[]
		{
			(int)UserStagePlayingData.shared.GetPlayingData().bad
		});
		// Bad is read as a percentage: 37 fills the bad gauge to 0.37.
		float fBadGauge = UserStagePlayingData.shared.GetPlayingData().bad / 100f;
		this.SetGauge(this.sprBadGauge, this.sprBadGaugeCap, fBadGauge);
		this.aniBadIcon = AnimationPlay.CreateAnimationPlay(this.sprBadGaugeBase, BF2FilePath.HUD + "UI_INGAME_FISH.ANI", 2);
		this.aniBadIcon.bEndAnimation = true;
		this.aniBadIcon.SetPosition(-223f, 0f);
		this.textBonusPoints = SETextMesh_Play.CreateTextMeshPlay(this.panel, 402040250u);
		this.textBonusPoints.textMesh.SetAnchor(TextAnchor.MiddleLeft);
		this.textBonusPoints.SetPosition(-168f, 230f);
		this.textPerfectMovement = SETextMesh_Play.CreateTextMeshPlay(this.textBonusPoints, 402040260u);
		this.textPerfectMovement.textMesh.SetAnchor(TextAnchor.MiddleLeft);
		this.textPerfectMovement.SetPosition(0f, 40f);
		this.textPerfectMovement_No = SETextMesh_Play.CreateTextMeshPlay(this.textPerfectMovement, 402040270u);
		this.textPerfectMovement_No.textMesh.SetAnchor(TextAnchor.MiddleRight);
		this.textPerfectMovement_No.textMesh.SetAlignment(TextAlignment.Right);
		this.textPerfectMovement_No.textMesh.SetAppendFormatInTable(0, new object[]
		{
			ProAngler.shared.GetPerfectControlPoint()
		});
		this.textPerfectMovement_No.SetPosition(400f, 0f);
		this.textMaxCombo = SETextMesh_Play.CreateTextMeshPlay(this.textBonusPoints, 402040285u);
		this.textMaxCombo.textMesh.SetAnchor(TextAnchor.MiddleLeft);
		this.textMaxCombo.SetPosition(0f, 80f);
		this.textMaxCombo_No = SETextMesh_Play.CreateTextMeshPlay(this.textMaxCombo, 402040295u);
		this.textMaxCombo_No.textMesh.SetAnchor(TextAnchor.MiddleRight);
		this.textMaxCombo_No.textMesh.SetAlignment(TextAlignment.Right);
		this.textMaxCombo_No.textMesh.SetAppendFormatInTable(0, new object[]
		{
			StageInvenItem.shared.GetTableEquipFeatureMerge().ExpUP
		});
		this.textMaxCombo_No.SetPosition(400f, 0f);
		// Sits at the same position as textBonusPoints but starts transparent and inactive, so
		// only one of the two blocks shows at first.
		this.textSinglePoints = SETextMesh_Play.CreateTextMeshPlay(this.panel, 402040590u);
		this.textSinglePoints.textMesh.SetAnchor(TextAnchor.MiddleLeft);
		this.textSinglePoints.SetPosition(-168f, 230f);
		this.textSinglePoints.SetColor(new Color(1f, 1f, 1f, 0f));
		this.textSinglePoints.gameObject.SetActive(false);
		this.textSingle = SETextMesh_Play.CreateTextMeshPlay(this.textSinglePoints, 402040610u);
		this.textSingle.textMesh.SetAnchor(TextAnchor.MiddleLeft);
		this.textSingle.SetPosition(0f, 40f);
		this.textSingle_No = SETextMesh_Play.CreateTextMeshPlay(this.textSingle, 402040620u);
		this.textSingle_No.textMesh.SetAnchor(TextAnchor.MiddleRight);
		this.textSingle_No.textMesh.SetAlignment(TextAlignment.Right);
		this.textSingle_No.textMesh.SetAppendFormatInTable(0, new object[]
		{
			UserStagePlayingData.shared.GetPlayingData().singlePoint.GetValue()
		});
		this.textSingle_No.SetPosition(400f, 0f);
		this.textLevelBonus = SETextMesh_Play.CreateTextMeshPlay(this.textSinglePoints, 402040285u);
		this.textLevelBonus.textMesh.SetAnchor(TextAnchor.MiddleLeft);
		this.textLevelBonus.SetPosition(0f, 80f);
		this.textLevelBonus_No = SETextMesh_Play.CreateTextMeshPlay(this.textLevelBonus, 402040620u);
		this.textLevelBonus_No.textMesh.SetAnchor(TextAnchor.MiddleRight);
		this.textLevelBonus_No.textMesh.SetAlignment(TextAlignment.Right);
		// Only the bonus part is shown here: 1000 single points with ExpUP 20 display 200.
		// Waiting_LoginCheck adds the base back in with 1.0 + rate.
		double levelBonusRate = (double)((float)StageInvenItem.shared.GetTableEquipFeatureMerge().ExpUP / 100f);
		this.textLevelBonus_No.textMesh.SetAppendFormatInTable(0, new object[]
		{
			(int)(UserStagePlayingData.shared.GetPlayingData().singlePoint.GetValue() * levelBonusRate)
		});
		this.textLevelBonus_No.SetPosition(400f, 0f);
		if (this.isNewRecord())
		{
			this.aniRecord = AnimationPlay.CreateAnimationPlay(this.panel, BF2FilePath.EFFECT + "UI_FONT_IMAGES.ANI", 0);
			this.aniRecord.SetPosition(0f, 365f);
			this.aniRecord.bEndAnimation = false;
			this.aniRecord.SetMaxLoopCnt(1);
			this.textRecord = SETextMesh_Play.CreateTextMeshPlay(this.aniRecord, 402040370u);
			this.textRecord.SetCenterAlignment();
		}
		else
		{
			this.aniRecord = AnimationPlay.CreateAnimationPlay(this.panel, BF2FilePath.EFFECT + "UI_FONT_IMAGES.ANI", 1);
			this.aniRecord.SetPosition(0f, 365f);
			this.aniRecord.bEndAnimation = false;
			this.aniRecord.SetMaxLoopCnt(1);
			this.textRecord = SETextMesh_Play.CreateTextMeshPlay(this.aniRecord, 402040360u);
			this.textRecord.SetCenterAlignment();
		}
		// GetFinalStarScore returns 1 to 6, so the star array always has at least one entry. That
		// keeps the index of the last star below valid.
		int starCount = this.GetFinalStarScore();
		bool bPerfectStar = false;
		// Six stars (the perfect score) are drawn as five stars using the perfect-style track 4.
		if (starCount == 6)
		{
			bPerfectStar = true;
			starCount = 5;
		}
		this.aniRecordStars = new AnimationPlay[starCount];
		float starSpacing = 55f;
		// Centers the row: 4 stars at 55 apart give a half width of 82.5 and x positions −82.5,
		// −27.5, 27.5 and 82.5.
		float starHalfWidth = (starCount - 1) * starSpacing / 2f;
		for (int i = 0; i < starCount; i++)
		{
			if (bPerfectStar)
			{
				this.aniRecordStars[i] = AnimationPlay.CreateAnimationPlay(this.panel, BF2FilePath.BUILTIN + "EFFECT/UI_STAR.ANI", 4);
			}
			else
			{
				this.aniRecordStars[i] = AnimationPlay.CreateAnimationPlay(this.panel, BF2FilePath.BUILTIN + "EFFECT/UI_STAR.ANI", 3);
			}
			this.aniRecordStars[i].bEndAnimation = true;
			this.aniRecordStars[i].SetMaxLoopCnt(1);
			this.aniRecordStars[i].SetPosition(new Vector2(-starHalfWidth + starSpacing * i, 410f));
		}
		this.textStarSingleBonus = SETextMesh_Play.CreateTextMeshPlay(this.panel, 402040630u);
		this.textStarSingleBonus.SetPosition(this.aniRecordStars[this.aniRecordStars.Length - 1].GetPosition() + new Vector2(30f, 0f));
		this.textStarSingleBonus.textMesh.SetAnchor(TextAnchor.MiddleLeft);
		this.textStarSingleBonus.textMesh.SetAlignment(TextAlignment.Left);
		this.textStarSingleBonus.textMesh.SetAppendFormatInTable(0, new object[]
		{
			this.GetFinalStarScore() * 100
		});
		this.textStarSingleBonus.gameObject.SetActive(false);
		this.textBestFishes = SETextMesh_Play.CreateTextMeshPlay(this.panel, 402040300u);
		this.textBestFishes.SetCenterAlignment();
		this.textBestFishes.SetPosition(0f, 470f);
		float fishSpacing = 155f;
		// Spacing uses the full best-fish count: three fish at 155 apart sit at x −155, 0 and 155.
		float fishHalfWidth = (bestFishes.Count - 1) * fishSpacing / 2f;
		this.aniFishes = new AnimationPlay[bestFishes.Count];
		this.aniFishNewRecord = new AnimationPlay[bestFishes.Count];
		this.panelFishStar = new PlayObjectPanel[bestFishes.Count];
		int fishIndex = 0;
		foreach (CaughtFish caughtFish in UserStagePlayingData.shared.GetPlayingData().GetBestFishes())
		{
			BF2TableElementFish element_FISH = BF2Table.shared.GetElement_FISH(caughtFish.userFishInfo.fishID);
			// A fish missing from the table is skipped without advancing fishIndex, so the
			// trailing slots of the three arrays stay null.
			if (!(element_FISH == null))
			{
				this.aniFishes[fishIndex] = AnimationPlay.CreateAnimationPlay(this.panel, BF2FilePath.FISH + element_FISH.GetResName(), 0);
				this.aniFishes[fishIndex].SetPosition(-fishHalfWidth + fishSpacing * fishIndex, 525f);
				this.aniFishes[fishIndex].SetScalePixelByWidth(120f);
				float fishStarSpacing = 18f;
				// One star per grade step: grade 2 gives 3 stars, offset −18, so they sit at x
				// −18, 0 and 18 around the fish and 45 below it.
				int fishStarCount = (int)(caughtFish.userFishInfo.grade + 1);
				float fishStarOffset = (float)(-(float)((fishStarCount - 1) * fishStarSpacing)) / 2f;
				this.panelFishStar[fishIndex] = PlayObjectPanel.CreatePanel(this.panel);
				this.panelFishStar[fishIndex].name = "panelFishStar" + fishIndex;
				this.panelFishStar[fishIndex].SetPosition(0f, 0f);
				for (int j = 0; j < fishStarCount; j++)
				{
					AnimationPlay aniFishStar = AnimationPlay.CreateAnimationPlay(this.panelFishStar[fishIndex], BF2FilePath.BUILTIN + "EFFECT/UI_STAR.ANI", 1);
					Vector2 position = this.aniFishes[fishIndex].GetPosition();
					position.x += fishStarOffset + j * fishStarSpacing;
					position.y += 45f;
					aniFishStar.SetPosition(position);
					aniFishStar.SetScalePixelByWidth(16f);
				}
				if (caughtFish.bNewRecord)
				{
					this.aniFishNewRecord[fishIndex] = AnimationPlay.CreateAnimationPlay(this.panel, BF2FilePath.EFFECT + "UI_FONT_IMAGES.ANI", 0);
					this.aniFishNewRecord[fishIndex].SetPosition(-fishHalfWidth + fishSpacing * fishIndex, 600f);
					this.aniFishNewRecord[fishIndex].SetScale(0.4f, 0.4f);
					this.aniFishNewRecord[fishIndex].SetMaxLoopCnt(1);
					this.aniFishNewRecord[fishIndex].bEndAnimation = false;
					SETextMesh_Play textFishNewRecord = SETextMesh_Play.CreateTextMeshPlay(this.aniFishNewRecord[fishIndex], 402040370u);
					textFishNewRecord.SetCenterAlignment();
				}
				else
				{
					// Null marks fish that set no new record, so code reading this array must
					// check each slot.
					this.aniFishNewRecord[fishIndex] = null;
				}
				fishIndex++;
			}
		}
		this.aniFontEffect = AnimationPlay.CreateAnimationPlay(this.panel, BF2FilePath.EFFECT + "FISH_JUMP_FONT.ANI", 0);
		this.aniFontEffect.SetPosition(0f, 320f);
		this.aniFontEffect.gameObject.SetActive(false);
		this.aniHurrah = AnimationPlay.CreateAnimationPlay(this.panel, BF2FilePath.BUILTIN + "EFFECT/MINI_GOOD.ANI", 0);
		this.aniHurrah.SetPosition(0f, 320f);
		this.aniHurrah.gameObject.SetActive(false);
		// Animations are updated once while everything is built, then every child is hidden. Only
		// the root panel object is left active, so later steps can reveal parts one at a time.
		this.panel.UpdateAnimationRecursively();
		this.panel.SetActiveRecursively(false);
		this.panel.gameObject.SetActive(true);
		// The first state is set before the component is enabled. FixedUpdate still will not
		// advance it until the sync chain sets the completion flag.
		this.SetActionState(new GUIFishingBelsaFenActionState_FadeOut());
		base.enabled = true;
		BGMScript.shared.GetComponent<AudioSource>().clip = (AudioClip)SEWebStreaming.shared.GetResource("DATA/07_UI/HUD/STAGE_CLEAR02");
		BGMScript.shared.GetComponent<AudioSource>().Play();
		BGMScript.shared.SetFadeIn(1f);
		// Starts the sync chain; the remaining result work continues in Waiting_LoginCheck.
		GUIGlobalLoginCheck.LoginCheckForSync(new Action(this.Waiting_LoginCheck));
		GUIPopupFishingBelsaFen.bIsClearForFriendRequest = true;
	}

	private void Waiting_LoginCheck()
	{
		this.singlePoint_Original = UserStagePlayingData.shared.GetPlayingData().singlePoint.GetValue();
		// Example: 1000 points with ExpUP 20 give a rate of 1.2 and a level-bonus value of 1200.
		// With 4 stars, 400 more makes a final value of 1600.
		double levelBonusRate = 1.0 + (double)((float)StageInvenItem.shared.GetTableEquipFeatureMerge().ExpUP / 100f);
		this.singlePoint_LevelBonus = (int)(UserStagePlayingData.shared.GetPlayingData().singlePoint.GetValue() * levelBonusRate);
		this.singlePoint_Final = this.singlePoint_LevelBonus + this.GetFinalStarScore() * 100;
		UserStagePlayingData.shared.GetPlayingData().singlePoint.SetValue(this.singlePoint_Final);
		// bNewSinglePoint_Record is assigned only when the server stage box exists and contains
		// this stage; otherwise it keeps its previous value. The comparison is strictly greater
		// than the stored map point.
		if (BFProxyServer.shared.Server.StageBox != null)
		{
			ElmeMex.Game.BigFish2.Stage stage;
			if (BFProxyServer.shared.Server.StageBox.Stages.TryGetValue(StageManager.shared.tableStage.UIID, out stage))
			{
				this.bNewSinglePoint_Record = (UserStagePlayingData.shared.GetPlayingData().singlePoint.GetValue() > (long)((ulong)stage.MapPoint));
			}
		}
		// Called after the final value has been stored into the playing data.
		UserStagePlayingData.shared.MakeHistory(StageManager.shared.tableStage.UIID, StageManager.bTournamentMode, true, false);
		GUIGlobalLoginCheck.LoginCheck(new Action<bool>(this.UserStagePlayingData_SyncResult), true);
	}

	public void Result(bool bFromServer, StageRankingData stageRankingData_)
	{
		// For data that did not come from the server, the from-ranks are set equal to the current
		// rankings. A null argument skips this step but still completes the wait.
		if (!bFromServer && stageRankingData_ != null)
		{
			stageRankingData_.fromRank = stageRankingData_.myInfo.m_ranking;
			stageRankingData_.fromFriendRank = stageRankingData_.friendMyInfo.m_ranking;
		}
		this.bUserStagePlayingData_SyncResult_Complete = true;
		this.stageRankingData = stageRankingData_;
	}

	private void UserStagePlayingData_SyncResult(bool bSyncd)
	{
		// Clears any earlier ranking data so a failed sync leaves it null.
		this.stageRankingData = null;
		this.bPlaySingleResultSync_Success = bSyncd;
		if (bSyncd)
		{
			// Passes this object as the request target, so the answer arrives in Result, which
			// sets the completion flag.
			UserStageRankingInfo.shared.RequestStageRankingData(StageManager.shared.tableStage.UIID, true, 50, this, true);
		}
		else
		{
			// Without a sync no ranking request is made, so the wait ends here instead of in
			// Result.
			this.bUserStagePlayingData_SyncResult_Complete = true;
		}
	}

	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		if (this.actionState != null)
		{
			this.actionState.TouchBegin(vLTPos, touch);
		}
		// Returns true whether or not a state is set.
		return true;
	}

	private void FixedUpdate()
	{
		// Both conditions are required: the state must exist and the server round trip must be
		// finished, so the sequence cannot advance ahead of the ranking result.
		if (this.actionState != null && this.bUserStagePlayingData_SyncResult_Complete)
		{
			this.actionState.FixedUpdate();
		}
	}

	/// <summary>
	/// Intentionally empty end callback for the fade-in started by Show.
	/// </summary>
	public void TransitionColorEnd_Show(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
	}

	public void TransitionColorEnd_Hide(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		// Runs at the end of Hide's fade: destroys the panel tree, drops the references to it, and
		// removes the touch handler registered in SetupBelsaFen.
		this.panel.Destroy();
		this.panel = null;
		this.panelFishStar = null;
		this.textBelsaFen = null;
		this.aniGoodIcon = null;
		this.sprGoodGaugeBase = null;
		this.sprGoodGauge = null;
		this.sprGoodGaugeCap = null;
		this.aniBadIcon = null;
		this.sprBadGaugeBase = null;
		this.sprBadGauge = null;
		this.sprBadGaugeCap = null;
		this.textBonusPoints = null;
		this.textPerfectMovement = null;
		this.textPerfectMovement_No = null;
		this.aniRecord = null;
		this.textRecord = null;
		this.aniRecordStars = null;
		this.textBestFishes = null;
		this.aniFishes = null;
		this.aniFishNewRecord = null;
		InputControl.shared.DEL_DelegateMethod(208);
		BF2SceneLevel.shared.UnLoadUnUsedAssets();
	}

	public bool isNewRecord()
	{
		return this.bNewRecord;
	}

	public int GetFinalStarScore()
	{
		// The bad value is reduced by the perfect-control and max-combo points and floored at
		// zero. For example, bad 40 with 10 and 5 points leaves 25.
		float badPoint = UserStagePlayingData.shared.GetPlayingData().bad - ProAngler.shared.GetPerfectControlPoint() - ProAngler.shared.GetMaxComboPoint();
		if (badPoint <= 0f)
		{
			badPoint = 0f;
		}
		// With a ratio of 1 and 25 bad left, the score is 75, which gives 4 stars. Scores from 90
		// up, including any above 100, give 5 stars.
		float score = UserStagePlayingData.shared.GetPlayingData().good / StageManager.shared.GetClearExp() * 100f - badPoint;
		if (score < 30f)
		{
			return 1;
		}
		if (score < 50f)
		{
			return 2;
		}
		if (score < 70f)
		{
			return 3;
		}
		if (score < 90f)
		{
			return 4;
		}
		// Six stars need a score of exactly 100, meaning no remaining bad excess, together with no
		// failed fishing attempts.
		if (score == 100f && UserStagePlayingData.shared.GetPlayingData().fishingFailCount == 0)
		{
			return 6;
		}
		return 5;
	}

	public void Show()
	{
		PlayObjectTransitionColor.CreateTransition(this.panel, Color.white, 1f, 0, new PlayObjectTransitionEndDelegate(this.TransitionColorEnd_Show));
	}

	public void Hide()
	{
		// Disabling first stops FixedUpdate from driving the action state while the panel fades
		// out over the transition.
		base.enabled = false;
		PlayObjectTransitionColor.CreateTransition(this.panel, new Color(1f, 1f, 1f, 0f), 1f, 0, new PlayObjectTransitionEndDelegate(this.TransitionColorEnd_Hide));
	}

	private void OnDestroy()
	{
		// During application quit, shared is left set and no delegate removal is attempted.
		if (BF2Global.bOnApplicationQuit)
		{
			return;
		}
		GUIPopupFishingBelsaFen.shared = null;
		InputControl.shared.DEL_DelegateMethod(208);
	}

	public void SetActionState(ActionStepStateBase actionState_)
	{
		if (this.actionState != null)
		{
			// The old state is always switched off before the new one is switched on. The argument
			// must be non-null, since StateOn is called on it directly.
			this.actionState.StateOff();
		}
		this.actionState = actionState_;
		this.actionState.StateOn();
	}

	public void SetGauge(SpritePlay sprGauge, SpritePlay sprGaugeCap, float fGauge)
	{
		// Collision box 100 marks the fillable part of the gauge sprite; it is shifted by half the
		// sprite's size before its edges are used as clip coordinates.
		SERect boundaryRect = sprGauge.getCollisionBoxWithID(100, false).GetBoundaryRect();
		boundaryRect.Translate(sprGauge.GetCurrSprWidth() / 2f, sprGauge.GetCurrSprHeight() / 2f);
		// For a box 200 wide and a gauge of 0.37, the fill width is 74 and the empty width is 126.
		float fillWidth = boundaryRect.width * fGauge;
		float emptyWidth = boundaryRect.width * (1f - fGauge);
		sprGauge.ClipRectPixel(0f, boundaryRect.left + fillWidth, 0f, sprGauge.GetCurrSprHeight());
		Vector2 position = sprGauge.GetPosition();
		// The cap uses the same sprite frame as the fill. Moving it left by the empty width and
		// keeping only the part right of the box puts its end piece at the fill's edge.
		position.x -= emptyWidth;
		sprGaugeCap.SetPosition(position);
		sprGaugeCap.ClipRectPixel(boundaryRect.right, sprGaugeCap.GetCurrSprWidth(), 0f, sprGauge.GetCurrSprHeight());
	}

	public static PlayObjectTransitionPosition MoveToUp(PlayObjectBase pob, PlayObjectTransitionEndDelegate delegate_)
	{
		Vector2 position = pob.GetPosition();
		Vector2 upPosition = position;
		// The object is placed at y 700 and then slides back to where it was.
		upPosition.y = 700f;
		float distance = Vector2.Distance(position, upPosition);
		pob.SetPosition(upPosition);
		pob.SetActiveRecursively(true);
		pob.UpdateAnimationRecursively();
		// Duration grows with distance at 2000 units per second, so moving from y 230 (470 away)
		// takes 0.235.
		return PlayObjectTransitionPosition.CreateTransition(pob, position, distance / 2000f, 1000, delegate_);
	}
}
