/*
 * Shows the current catch score ("single point") and the stage running total, and counts both
 * toward their targets. Each counter is kept as three values: the displayed value, the value the
 * current count started at (setAt) and the target (to). AddSinglePoint and SetSinglePoint move the
 * target, and Update interpolates the display over one second of fProgressTime while the panel
 * swells. CreateBigBonusEffect launches floating texts that FixedUpdate flies into the score
 * number; on arrival they are fed back through AddSinglePoint. FlushToTotal folds the catch score
 * into the total, and SaveToPlayingData writes the total target back to the playing data.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIStageSinglePoint : MonoBehaviour
{
	/// <summary>
	/// Set once the running score beats the cached ranking score; it keeps the panel scaled up in
	/// Update and stops further record checks in AddSinglePoint.
	/// </summary>
	private bool			bNewRecord;
	public	static	GUIStageSinglePoint	shared = null;

//view
	private	PlayObjectPanel	panelDefaultScale;
	private	PlayObjectPanel	panelScaleEffect;	
	private PlayObjectPanel	panel;
	private	SETextMesh_Play	textSinglePoint_Caption;
	private SETextMesh_Play	textSinglePoint_Num;
	private SETextMesh_Play	textTotalPoint_Num;
	private AnimationPlay	aniReelingBonusRate;
	private List< GUIStageSinglePoint_BigBonus >	listBigBonus = new List< GUIStageSinglePoint_BigBonus >();
	/// <summary>
	/// Leftover below 100 from positive adds; every full 100 launches one bonus fish group.
	/// </summary>
	private	float			fAccPlusPoint;
	/// <summary>
	/// Displayed, animation-start and target values, one triple for the catch score and one for the
	/// total.
	/// </summary>
	private	GoodDay< int >	singlePoint    = new GoodDay< int >(0);
	private	GoodDay< int >	setAtSinglePoint = new GoodDay< int >(0);
	private	GoodDay< int >	toSinglePoint	 = new GoodDay< int >(0);
	private	GoodDay< int >	totalPoint     = new GoodDay< int >(0);
	private	GoodDay< int >	setAtTotalPoint  = new GoodDay< int >(0);
	private	GoodDay< int >	toTotalPoint   = new GoodDay< int >(0);
	/// <summary>
	/// 0 while idle; SetSinglePoint sets it to 0.001 to start a count, and Update advances it to 1
	/// over one second.
	/// </summary>
	private float			fProgressTime;
	protected internal	int	reelingBonusRate = 1;
	private float			fDeductShowTime;
	private	bool			bDeduct;
	private bool			bShow;
	private	int				soundProgressIndex = -1;
	private	StageRankingData	rankingData;

	/// <summary>
	/// Fraction carried between immediate adds, so 0.6 + 0.6 adds 1 point and keeps 0.2.
	/// </summary>
	private	float			fRemainingAddSinglePoint = 0;
	
	/// <summary>
	/// +1 while the swim pulse grows, -1 while it shrinks.
	/// </summary>
	private int				iScaleEffectDirection = 1;
	
	void Awake()
	{
		shared = this;

		
		fAccPlusPoint = 0.0f;
		
		panelDefaultScale = PlayObjectPanel.CreatePanel(GUIStageCustum.shared, "GUIStageSinglePoint");
		panelDefaultScale.SetPosition(100.0f, 110.0f);
		panelScaleEffect = PlayObjectPanel.CreatePanel(panelDefaultScale, "GUIStageSinglePoint");
		panel = PlayObjectPanel.CreatePanel(panelScaleEffect, "GUIStageSinglePoint");
		// Starts fully transparent; Show fades it in.
		panel.SetColor(new Color(1,1,1,0));
		textSinglePoint_Caption = SETextMesh_Play.CreateTextMeshPlay(panel, 402040540);
		textSinglePoint_Caption.SetLeftCenterAlignment();
		textSinglePoint_Caption.SetPosition(-50, 0);
		textSinglePoint_Num = SETextMesh_Play.CreateTextMeshPlay(textSinglePoint_Caption, 402050050);
		textSinglePoint_Num.SetLeftCenterAlignment();
		textSinglePoint_Num.
			SetPosition(textSinglePoint_Caption.GetSize().x, 30);
		textTotalPoint_Num = SETextMesh_Play.CreateTextMeshPlay(textSinglePoint_Num, 402050040);
		textTotalPoint_Num.SetLeftCenterAlignment();
		textTotalPoint_Num.SetPosition(0, -30);
		aniReelingBonusRate = AnimationPlay.CreateAnimationPlay(textSinglePoint_Caption, BF2FilePath.EFFECT+"FISH_JUMP_FONT.ANI", 42);
		aniReelingBonusRate.gameObject.SetActive(false);
		// Pre-creates three bonus texts; CreateBigBonusEffect adds more when all of them are
		// active.
		for(int i = 0; i < 3; ++i)
			listBigBonus.Add(new GUIStageSinglePoint_BigBonus(panel));
		// The total resumes from the saved playing data, while the catch score starts at 0.
		totalPoint.SetValue(UserStagePlayingData.shared.GetPlayingData().singlePoint.GetValue());
		setAtTotalPoint.SetValue(UserStagePlayingData.shared.GetPlayingData().singlePoint.GetValue());
		toTotalPoint.SetValue(UserStagePlayingData.shared.GetPlayingData().singlePoint.GetValue());
		textTotalPoint_Num.textMesh.SetText(totalPoint.GetValue().ToString("n0"));
		
		singlePoint.SetValue(0);
		toSinglePoint.SetValue(0);
		setAtSinglePoint.SetValue(0);
		textSinglePoint_Num.textMesh.SetText(
			singlePoint.GetValue().ToString("n0"));
		//----전에 저장되어있던 랭킹 정보를 얻는다.
		rankingData = UserStageRankingInfo.shared.GetStageRankingDataFromCache(StageManager.shared.tableStage.UIID);
		if(rankingData != null &&
					rankingData.myInfo != null)
		{
			// A record is already counted when there is no earlier score (0) or when the saved
			// total is above it, e.g. a cached 5,000 against a saved 6,000.
			if(rankingData.myInfo.m_score == 0
				|| (long)rankingData.myInfo.m_score < UserStagePlayingData.shared.GetPlayingData().singlePoint.GetValue() )
				bNewRecord = true;
		}
	}
	public void FlushToTotal()
	{
		// Uses the targets, so any count in progress jumps to its end; e.g. a total target of
		// 1,000 and a catch target of 250 set all three total values to 1,250 and all catch values
		// to 0.
		int iSetTo = toTotalPoint.GetValue() + toSinglePoint.GetValue();
		setAtTotalPoint.SetValue(iSetTo);
		toTotalPoint.SetValue(iSetTo);
		totalPoint.SetValue(iSetTo);
		textTotalPoint_Num.textMesh.SetText(iSetTo.ToString("n0"));
		singlePoint.SetValue(0);
		toSinglePoint.SetValue(0);
		setAtSinglePoint.SetValue(0);
		textSinglePoint_Num.textMesh.SetText(
			singlePoint.GetValue().ToString("n0"));
	}
	public void ClearCurrentPoint()
	{
		// Lowers the target by 99,999 (1.5 times that in fever), which SetSinglePoint clamps at 0;
		// bDeduct is cleared afterwards so the caption does not turn red.
		AddSinglePoint(-99999, false);
		bDeduct = false;
	}
	public void SaveToPlayingData()
	{
		UserStagePlayingData.shared.GetPlayingData().singlePoint.SetValue(toTotalPoint.GetValue());
	}
	public void CreateBigBonusEffect(float fAddSinglePoint, Vector2 vWorldPos)
	{
		var bigBonus = null as GUIStageSinglePoint_BigBonus;
		// Reuses the first inactive bonus text and grows the pool only when none is free.
		foreach(GUIStageSinglePoint_BigBonus tmpBigBonus in listBigBonus)
		{
			if(tmpBigBonus.textBigBonus.gameObject.activeSelf)
				continue;
			bigBonus = tmpBigBonus;
			break;
		}
		if(bigBonus == null)
		{
			bigBonus =  new GUIStageSinglePoint_BigBonus(panel);
			listBigBonus.Add(bigBonus);
		}
		// Only the label shows the fever bonus; the raw amount is stored below and AddSinglePoint
		// applies the fever rate when the text arrives, so it is not multiplied twice.
		float fShowSinglePointAmount = fAddSinglePoint;
		if(ProAngler.shared.IsFeverTime())
			fShowSinglePointAmount *= 1.5f;
		if(fAddSinglePoint < 0)
		{
			bigBonus.textBigBonus.textMesh.SetText(((int)fShowSinglePointAmount).ToString("n0"));
			bigBonus.textBigBonus.SetColor( Color.red );
		}
		else
		{
			bigBonus.textBigBonus.textMesh.SetText("+" + ((int)fShowSinglePointAmount).ToString("n0"));
			bigBonus.textBigBonus.SetColor( Color.white );
		}
		bigBonus.textBigBonus.gameObject.SetActive(true);
		// FixedUpdate uses this start distance to shrink the text from scale 3 down to 1 as it
		// travels.
		bigBonus.fStartDistance = Vector2.Distance(vWorldPos, this.textSinglePoint_Num.GetWorldPosition());
		bigBonus.textBigBonus.SetWorldPosition(vWorldPos);
		// Starts at zero so FixedUpdate can grow it in.
		bigBonus.textBigBonus.SetScale( 0.0f );
		bigBonus.textBigBonus.UpdateAnimationRecursively();
		bigBonus.fSinglePoint = fAddSinglePoint;
	}
	public void AddSinglePoint( float fAddSinglePoint, bool bImmediate)
	{
		// Points are ignored while the result popup is shown or the angler is STAND or MISSING; a
		// bonus text that arrives then is hidden without adding anything.
		if(GUIPopupFishingResult.shared != null
			&& GUIPopupFishingResult.shared.IsShow())
			return;
		if(ProAngler.shared.state == enANGLER_ACTION_STATE.STAND)
			return;
		if(ProAngler.shared.state == enANGLER_ACTION_STATE.MISSING)
			return;
	
		if(fAddSinglePoint > 0)
		{
			// With 80 carried over and 250 added, 330 gives 3 fish effects and leaves 30; the
			// count doubles while stealing is active.
			fAccPlusPoint += fAddSinglePoint;
			int SinglePointToEffect = (int)(fAccPlusPoint / 100.0f);
			fAccPlusPoint -= SinglePointToEffect*100.0f;
			if(SinglePointToEffect > 0)
			{
				if(StageTobySteal.shared != null &&
					StageTobySteal.shared.state == enTOBY_STEAL_STATE.STEALING)
					SinglePointToEffect*=2;
				EffectBonusFishGroup.shared.ShowFishGroup(SinglePointToEffect, enBONUS_FISH_GROUP_TYPE.RANDOM);
			}
		}
		// Applied after the fish count, so the fish effects use the unscaled points.
		if(ProAngler.shared.IsFeverTime())
			fAddSinglePoint *= 1.5f;
		// bDeduct turns the caption red in Update, and resetting fDeductShowTime restarts its
		// 2-second window.
		bDeduct = (fAddSinglePoint < 0);
		fDeductShowTime = 0;
		if(bImmediate)
		{
			// Immediate adds keep the fractional part for the next call; animated adds drop it by
			// truncation.
			float fTemp = fRemainingAddSinglePoint+fAddSinglePoint;
			fRemainingAddSinglePoint = fTemp - (int)fTemp;
			SetSinglePoint(toSinglePoint.GetValue() 
				+ (int)fTemp, bImmediate);
		}
		else			
			SetSinglePoint(toSinglePoint.GetValue() 
				+ (int)fAddSinglePoint, bImmediate);
		
		//----신기록이 아니라면보딴다.
		if(!bNewRecord)
		{
			// Compares the total plus the shown catch score, not the catch target, so after an
			// animated add the record can fire one add late.
			rankingData = UserStageRankingInfo.shared.GetStageRankingDataFromCache(StageManager.shared.tableStage.UIID);
			if(rankingData != null &&
						rankingData.myInfo != null)
			{
				if((long)rankingData.myInfo.m_score < (long)toTotalPoint.GetValue() + singlePoint.GetValue())
				{
					bNewRecord = true;
					GUIFishingFont.shared.ShowFont(enGUI_FISHING_FONT_ANI.NEW_RECORD, true);
					EffectSpecial.shared.ShowBurning();	
				}
			}
		}
	}
	public void SetSinglePoint(int toSinglePoint_, bool bImmediate)
	{
		// The target never goes below 0.
		if( toSinglePoint_ < 0 )
			toSinglePoint_ = 0;
		int iDeltaSinglePoint = toSinglePoint_ - toSinglePoint.GetValue();
		toSinglePoint.SetValue(toSinglePoint_);
		
		if(bImmediate)
		{
			// While a count is running, the display and the start value are shifted by the same
			// delta so the interpolation continues smoothly toward the new target; when idle, the
			// display snaps.
			if(fProgressTime != 0)
			{
				singlePoint.SetValue(singlePoint.GetValue() + iDeltaSinglePoint);
				setAtSinglePoint.SetValue(setAtSinglePoint.GetValue() + iDeltaSinglePoint);
				textSinglePoint_Num.textMesh.SetText(
					singlePoint.GetValue().ToString("n0"));
			}
			else
			{
				setAtSinglePoint.SetValue(toSinglePoint.GetValue());
				singlePoint.SetValue(toSinglePoint.GetValue());
				textSinglePoint_Num.textMesh.SetText(
					singlePoint.GetValue().ToString("n0"));
			}
		}
		else if( !bImmediate )
		{
			// Any earlier count sound is stopped first; a new count and its sound start from the
			// displayed value only when it differs from the target.
			if(soundProgressIndex != -1)
				SESoundManager.shared.Stop(soundProgressIndex);
			if(toSinglePoint.GetValue() != singlePoint.GetValue())
			{
				fProgressTime = 0.001f;
				setAtSinglePoint.SetValue(singlePoint.GetValue());
				soundProgressIndex = SESoundManager.shared.PlayClip(enSoundType.OBJECT, 9);	
			}
		}
	}
	/// <summary>
	/// Bonus texts first grow from 0 to 1 at 6 per second. They then fly toward the score number at
	/// 300 px/s times distance/100 (at least 1, so 400 px away gives 1,200 px/s), scaling from
	/// about 3 down to 1 and fading below 100 px. Within 5 px they are hidden and their points are
	/// added as an animated add.
	/// </summary>
	void FixedUpdate()
	{
		foreach(GUIStageSinglePoint_BigBonus bigBonus in listBigBonus)
		{
			if(!bigBonus.textBigBonus.gameObject.activeSelf)
				continue;
			float fScale = bigBonus.textBigBonus.GetScale().x;
			if(fScale < 1.0f)
			{
				fScale+=Time.deltaTime*6.0f;
				if(fScale >= 3.0f) fScale = 3.0f;
			}
			else
			{
				Vector2 vDiffNrm = this.textSinglePoint_Num.GetWorldPosition() - bigBonus.textBigBonus.GetWorldPosition();
				float fDiff = vDiffNrm.magnitude;
				fScale = 1.0f + 2.0f*(fDiff/bigBonus.fStartDistance);
				float fSpeedRate = fDiff/100.0f;
				if(fSpeedRate <= 1.0f)
					fSpeedRate = 1.0f;
				bigBonus.textBigBonus.SetWorldPosition(bigBonus.textBigBonus.GetWorldPosition() + vDiffNrm.normalized * Time.deltaTime*300.0f*fSpeedRate);
				float alpha = 1.0f;
				if(fDiff < 100.0f)
				{
					alpha = fDiff/100.0f;
				}
				Color	color = bigBonus.textBigBonus.GetColor();
				color.a = alpha;
				bigBonus.textBigBonus.SetColor(color);
				if(fDiff < 5.0f)
				{
					bigBonus.textBigBonus.gameObject.SetActive(false);
					AddSinglePoint(bigBonus.fSinglePoint, false);
				}
			}
			bigBonus.textBigBonus.SetScale(fScale);
		}
	}
	/// <summary>
	/// Caption colour and the scale effects run only while the panel is shown; the count animation
	/// below runs regardless.
	/// </summary>
	void Update ()
	{		
		if(bShow)
		{
			//----뒤짐시 글싸가 빨개저라
			if(bDeduct)
			{
				// A deduction tints the caption toward red for 2 seconds, and this takes
				// precedence over the fever yellow.
				fDeductShowTime += Time.deltaTime;
				textSinglePoint_Caption.SetColor(
					Color.Lerp(
						textSinglePoint_Caption.GetColor(), 
						Color.red,
						Time.deltaTime));
				if(fDeductShowTime > 2)
				{
					fDeductShowTime = 0;
					bDeduct = false;
				}
			}
			//-----fever time
			else if(ProAngler.shared.IsFeverTime())
			{
				textSinglePoint_Caption.SetColor(
					Color.Lerp(
						textSinglePoint_Caption.GetColor(), 
						Color.yellow,
						Time.deltaTime*4));
			}
			else
			{
				textSinglePoint_Caption.SetColor(
					Color.Lerp(
						textSinglePoint_Caption.GetColor(), 
						Color.white,
						Time.deltaTime*4));
			}
			//----fever time 배율 확대
			float fScale = panelDefaultScale.GetScale().x;
			// Fever or a new record grows the outer panel to 1.1 at 0.5 per second; otherwise it
			// shrinks back to 1.
			if(ProAngler.shared.IsFeverTime() || bNewRecord)
			{
				fScale += Time.deltaTime/2.0f;
				if(fScale >= 1.1f)
					fScale = 1.1f;
			}
			else
			{
				fScale -= Time.deltaTime/2.0f;
				if(fScale <= 1.0f)
					fScale = 1.0f;
			}
			panelDefaultScale.SetScale(fScale);

			//----스페셜 연출 시 배율 점멸
			if(ProAngler.shared.state == enANGLER_ACTION_STATE.FISHING
				&& SmartFish.shared.state == enSMART_FISH_ACTION_STATE.SWIM)
			{
				// The actions array is indexed by the state enum value.
				SmartFishActionSwim swim = SmartFish.shared.actions[(int)enSMART_FISH_ACTION_STATE.SWIM]
					as SmartFishActionSwim;
				if(swim.fShakingMovingRemainTime > 0 && swim.fUnstableTime < 0.1f)
					;
				else
					iScaleEffectDirection = -1;
				fScale = panelScaleEffect.GetScale().x;
				fScale += Time.deltaTime/3.0f*iScaleEffectDirection;
				if(iScaleEffectDirection == 1)
				{
					if(fScale > 1.1f)
					{
						iScaleEffectDirection = -1;
						fScale = 1.1f;
					}
					panelScaleEffect.SetScale(fScale);
				}
				else// iScaleEffectDirection == -1
				{
					if(fScale < 1.0f)
					{
						iScaleEffectDirection = 1;
						fScale = 1.0f;
					}
					panelScaleEffect.SetScale(fScale);
				}
			}
		}

		float fScale2 = panel.GetScale().x;
		// The count direction comes from comparing the target with the start value. Once the
		// display has reached the target, the panel eases back to 1 and the method returns before
		// any progress is made.
		if(toSinglePoint.GetValue() >= setAtSinglePoint.GetValue() )
		{
			if(singlePoint.GetValue() >= toSinglePoint.GetValue() )
			{
				fScale2-=Time.deltaTime;
				if(fScale2 <= 1)
					fScale2 = 1;
				panel.SetScale(fScale2);
				return;
			}
		}
		else
		{
			if(singlePoint.GetValue() <= toSinglePoint.GetValue() )
			{
				fScale2-=Time.deltaTime;
				if(fScale2 <= 1)
					fScale2 = 1;
				panel.SetScale(fScale2);
				return;
			}
		}
		// While counting, the panel swells to at most 1.2.
		fScale2 +=Time.deltaTime*1;
		if(fScale2 >= 1.2f)
		{
			fScale2 = 1.2f;
		}
		panel.SetScale(fScale2);
		// Linear interpolation over one second; starting at 100 with a target of 400 and progress
		// at 0.5, the display reads 250.
		fProgressTime += Time.deltaTime;
		if(fProgressTime >= 1)
		{
			fProgressTime = 1;
			totalPoint.SetValue(toTotalPoint.GetValue());
			setAtTotalPoint.SetValue(toTotalPoint.GetValue());
		}
		totalPoint.SetValue(
			setAtTotalPoint.GetValue() + 
			(int)((toTotalPoint.GetValue() - setAtTotalPoint.GetValue() ) * fProgressTime)
			);
		
		singlePoint.SetValue(
			setAtSinglePoint.GetValue() + 
			(int)((toSinglePoint.GetValue() - setAtSinglePoint.GetValue() )*fProgressTime)
			);
		
		textTotalPoint_Num.textMesh.SetText(totalPoint.GetValue().ToString("n0"));
		textSinglePoint_Num.textMesh.SetText(singlePoint.GetValue().ToString("n0"));
		
		// When the target is reached, progress resets, the display snaps exactly to the target and
		// the count sound is released.
		if(toSinglePoint.GetValue() >= setAtSinglePoint.GetValue() )
		{
			if(singlePoint.GetValue() >= toSinglePoint.GetValue() )
			{
				fProgressTime = 0;
				singlePoint.SetValue(toSinglePoint.GetValue());
				SESoundManager.shared.Stop(soundProgressIndex);
				soundProgressIndex = -1;
			}
		}
		else
		{
			if(singlePoint.GetValue() <= toSinglePoint.GetValue() )
			{
				fProgressTime = 0;
				singlePoint.SetValue(toSinglePoint.GetValue());
				SESoundManager.shared.Stop(soundProgressIndex);
				soundProgressIndex = -1;
			}
		}
	}
	public void Show()
	{
		if(bShow)
			return;
		// Pending catch points are folded into the total before fading in; a repeated Show does
		// nothing.
		this.FlushToTotal();
		bShow = true;
		//----애니매이션 보여기
		PlayObjectTransitionColor.CreateTransitionFadeIn(panel, 0.5f, new PlayObjectTransitionEndDelegate(PlayObjectTransitionEndDelegate_Show));
	}
	private void PlayObjectTransitionEndDelegate_Show(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
	}
	public void Hide()
	{
		if(!bShow)
			return;
		bShow = false;
		// Hiding also ends any count sound.
		SESoundManager.shared.Stop(soundProgressIndex);
		soundProgressIndex = -1;
		//----애니매이션 보이지 않게 하기
		PlayObjectTransitionColor.CreateTransitionFadeOut(panel, 0.5f, null);
	}
	private void PlayEndDelegate_ReelingBonusRate(PlayObjectBase obj)
	{
		if(!aniReelingBonusRate.gameObject.activeSelf)
			return ;
		// After the entry animation (42–45 for rates 2–5) plays its single loop, the matching
		// 46–49 animation is shown and moved to (40,45) over 0.5 seconds.
		aniReelingBonusRate.SetAnimation( 46+reelingBonusRate-2);
		PlayObjectTransitionManager.shared.Remove(aniReelingBonusRate);
		PlayObjectTransitionPosition.CreateTransition(aniReelingBonusRate, new Vector2(40,45), 0.5f, -1000);
	}
	public void SetReelingBonusRate(int reelingBonusRate_)
	{
		// The rate is clamped to 1..5; an unchanged rate returns early so the animation is not
		// restarted.
		if(reelingBonusRate_ >= 5)				
			reelingBonusRate_ = 5;
		if(reelingBonusRate_ <= 1)
			reelingBonusRate_ = 1;
		if(reelingBonusRate == reelingBonusRate_)
			return;
		// Removes any running move transition before the animation is restarted or hidden.
		PlayObjectTransitionManager.shared.Remove(aniReelingBonusRate);

		reelingBonusRate = reelingBonusRate_;
		if(reelingBonusRate >= 2)
		{
			aniReelingBonusRate.gameObject.SetActive(true);			
			aniReelingBonusRate.SetWorldPosition(new Vector2(480,480));
			aniReelingBonusRate.SetAnimation(42+reelingBonusRate-2);
			// A single loop makes the play-end delegate fire once to start the second stage.
			aniReelingBonusRate.SetMaxLoopCnt(1);
			aniReelingBonusRate.playEndDelegate = this.PlayEndDelegate_ReelingBonusRate;
		}
		else	
			aniReelingBonusRate.gameObject.SetActive(false);
	}
	void OnDestroy()
	{
		// During application quit nothing is stopped or cleared.
		if(BF2Global.bOnApplicationQuit) return;
		if(SESoundManager.shared != null)				
			SESoundManager.shared.Stop(soundProgressIndex);			
		shared = null;
	}
}
