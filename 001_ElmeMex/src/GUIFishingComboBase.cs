/*
 * A slide-in combo gauge whose fill follows a combo count. SetGauge turns the count into a target
 * fraction of about 1/21 per step (combo plus one). It also works out the "full" fraction from the
 * current maximum combo count, places the max marker, and plays milestone font effects at 5, 10
 * and 15. FixedUpdate moves the fill toward its target at a fixed rate and clips the bar. It hides
 * the gauge after the fill has stayed full for one second. Milestone effects that arrive while the
 * gauge is sliding in are queued, then played once it has been shown for a second. Show and Hide
 * slide between vIn and vOut, and Show can take over a slide-out that is still running.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIFishingComboBase : MonoBehaviour
{
	public static GUIFishingComboBase shared = null;
	/// <summary>
	/// The fraction at which the gauge counts as full. SetGauge recomputes it from the maximum
	/// combo count, and it starts at 1.
	/// </summary>
	float fFullGaugeValue = 1f;

	protected internal SpritePlay sprBG;
	protected internal SpritePlay sprBezel;
	protected internal SpritePlay sprGauge;

	protected AnimationPlay aniCombo;
	protected internal AnimationPlay aniMax;
	protected AnimationPlay aniFont;

	float fGauge;
	float fToGauge;
	
	float fComboValue;
	/// <summary>
	/// Seconds the fill has stayed at the full value. Only Show resets it.
	/// </summary>
	float fFullGaugeTime;
	/// <summary>
	/// Seconds since Show. Once it reaches 1, each tick plays and clears the queued effects.
	/// </summary>
	float fShowTime = 0f;
	
	Vector2 vIn = new Vector2(885f, 290f);
	Vector2 vOut = new Vector2(1050f, 290f);
	bool bHiding = false;
	
	/// <summary>
	/// Combo values whose milestone effects are waiting because sprBG was in a transition.
	/// </summary>
	protected List<float> listCheckEffectValue = new List<float>();
	
	
	// Use this for initialization
	protected virtual void Awake()
	{
		shared = this;
		
		sprBG = SpritePlay.CreateSpritePlay(GUIStageCustum.shared.panelController, BF2FilePath.HUD + "UI_INGAME_COMBO_GAGE.ISP", 3);
		
		sprBG.SetPosition(vOut);
		
		sprGauge = SpritePlay.CreateSpritePlay(sprBG, BF2FilePath.HUD + "UI_INGAME_COMBO_GAGE.ISP", 2);
		sprGauge.SetPosition(0f, 3f);
		
		sprBezel = SpritePlay.CreateSpritePlay(sprBG, BF2FilePath.HUD + "UI_INGAME_COMBO_GAGE.ISP", 4);
		sprBezel.SetPosition(11f, 0f);
		
		aniMax = AnimationPlay.CreateAnimationPlay(sprBG, BF2FilePath.HUD + "UI_INGAME_COMBO_GAGE.ANI", 1);
		// Marked as ended at creation. SetGauge clears the flag and sets a loop count when the
		// animation should play.
		aniMax.bEndAnimation = true;
		aniMax.SetPosition(-2f, -97f);
		
		aniCombo = AnimationPlay.CreateAnimationPlay(sprBG, BF2FilePath.HUD + "UI_INGAME_COMBO_GAGE.ANI", 3);
		aniCombo.bEndAnimation = true;
		aniCombo.SetPosition(1f, 98f);
		
		aniFont = AnimationPlay.CreateAnimationPlay(sprBG, BF2FilePath.EFFECT + "FISH_JUMP_FONT.ANI", 16);
		aniFont.gameObject.SetActive(false);
		aniFont.bEndAnimation = true;
		// The end callback turns the font effect off again after its single loop.
		aniFont.playEndDelegate = PlayEndDelegate;
		
		// For a left-handed layout, the whole gauge is mirrored horizontally.
		if (!StageManager.shared.bRightHand)
			sprBG.bXFlip = true;
		
		sprBG.gameObject.SetActive(false);
		this.enabled = false;
	}
	
	public void PlayEndDelegate(PlayObjectBase obj)
	{
		if (aniFont == obj)
			aniFont.gameObject.SetActive(false);
	}
	
	void OnDestroy()
	{
		if (BF2Global.bOnApplicationQuit)
			return ;
		
		shared = null;
	}
	
	void FixedUpdate()
	{
		// Exact equality works here because MoveTowards lands exactly on its target. Example: with
		// max 10, a combo of 10 gives fToGauge = fFullGaugeValue = 11/21, so one second after the
		// fill arrives the gauge hides.
		if (fGauge == fFullGaugeValue && !bHiding)
		{
			fFullGaugeTime += Time.deltaTime;
			if(fFullGaugeTime >= 1f)	Hide();
		}
			
		// The fill moves at most 0.0055 per tick, so going from empty to full takes about 182
		// ticks.
		fGauge = Mathf.MoveTowards(fGauge, fToGauge, 0.0055f);
		
		float height = sprGauge.GetCurrSprHeight();
		// Example: with fGauge 0.25 on a 200 px sprite, the clip spans 150 to 200, showing the
		// bottom quarter.
		sprGauge.ClipRectPixel(0f, sprGauge.GetCurrSprWidth(), height * (1f - fGauge), height);
		
		fShowTime += Time.deltaTime;
		if(fShowTime >= 1f)
		{
			// The list is emptied after each flush, so every queued value plays its effect once.
			foreach(float percent in listCheckEffectValue)
				ShowEffect(percent);
			listCheckEffectValue.Clear();
		}
	}
	
	public void SetGauge(float fComboValue_)
	{
		fComboValue = fComboValue_;
		// Example: a combo of 4 gives 5/21 ≈ 0.238. A combo of 20 or more gives 21/21 or more,
		// which the clamp below limits to 1.
		fToGauge = 0.04761905f * (1f + fComboValue);
		
		if(fToGauge >= 1f)		fToGauge = 1f;
		if(fToGauge < 0f)		fToGauge = 0f;
		
		int maxValue = ProAngler.shared.GetCurrentMaxComboConditionCount();
		// Uses the same formula, so a maximum of 10 gives 11/21 ≈ 0.524.
		fFullGaugeValue = 0.04761905f * (1f + maxValue);
		
		// The font effect and max marker positions depend on whether the maximum is 10, 15 or
		// anything else.
		if(maxValue == 10)
		{
			aniFont.SetPosition(0, -60);
			aniMax.SetPosition(-2f, -7f);
		}
		else if(maxValue == 15)
		{
			aniFont.SetPosition(0, 0);
			aniMax.SetPosition(-2f, -51f);
		}
		else
		{
			aniFont.SetPosition(0, 0);
			aniMax.SetPosition(-2f, -97f);
		}
		
		// When the combo is exactly four below the maximum (for example 11 of 15), the max marker
		// starts playing with a loop count of 0.
		if(fComboValue == ProAngler.shared.GetCurrentMaxComboConditionCount() - 4f)
		{
			aniMax.bEndAnimation = false;
			aniMax.SetMaxLoopCnt(0);
		}
		
		// If sprBG is in a transition that is not a slide-out, meaning it is sliding in, the
		// effect is queued for FixedUpdate. Otherwise it plays now.
		if(PlayObjectTransitionManager.shared.IsContain(sprBG) && !bHiding)
			listCheckEffectValue.Add(fComboValue);
		else
			ShowEffect(fComboValue);
		
		// Each call plays the combo pulse animation once.
		aniCombo.bEndAnimation = false;
		aniCombo.bLoopEndToFirstFrame = true;
		aniCombo.SetMaxLoopCnt(1);
	}
	
	void ShowEffect(float fComboValue_)
	{
		// Only combo values 5, 10 and 15 have an effect, using animations 16, 17 and 18. Other
		// values do nothing.
		if(fComboValue_ == 5)
		{
			aniFont.SetAnimation(16);
			aniFont.gameObject.SetActive(true);
			aniFont.bEndAnimation = false;
			aniFont.SetMaxLoopCnt(1);
		}
		else if(fComboValue_ == 10)
		{
			aniFont.SetAnimation(17);
			aniFont.gameObject.SetActive(true);
			aniFont.bEndAnimation = false;
			aniFont.SetMaxLoopCnt(1);
		}
		else if(fComboValue_ ==15)
		{
			aniFont.SetAnimation(18);
			aniFont.gameObject.SetActive(true);
			aniFont.bEndAnimation = false;
			aniFont.SetMaxLoopCnt(1);
		}
	}
	
	public void PlayObjectTransitionEndDelegate_Show(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
	}
	
	public void Show()
	{
		fShowTime = 0f;
		// Show during a slide-out cancels it and slides back in, keeping the current fill.
		if (bHiding)
		{
			bHiding = false;
			PlayObjectTransitionManager.shared.Remove(sprBG);
			PlayObjectTransitionPosition.CreateTransition(sprBG, vIn, 2f, -1000, PlayObjectTransitionEndDelegate_Show);
			return;
		}
		
		if (sprBG.gameObject.activeSelf)
			return;

		// A fresh show clears the font effect, empties the gauge, and runs FixedUpdate once so the
		// bar is drawn empty before it slides in.
		aniFont.gameObject.SetActive(false);
		sprBG.gameObject.SetActive(true);
		
		fFullGaugeTime = 0f;
		fGauge = fToGauge = 0f;
		FixedUpdate();
		
		aniMax.SetFrameZero();
		aniMax.bEndAnimation = true;
		aniCombo.SetFrameZero();
		aniCombo.bEndAnimation = true;
		
		PlayObjectTransitionPosition.CreateTransition(sprBG, vIn, 2f, -1000, PlayObjectTransitionEndDelegate_Show);
		this.enabled = true;
	}
	
	public void PlayObjectTransitionEndDelegate_Hide(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		sprBG.gameObject.SetActive(false);
		this.enabled = false;
		bHiding = false;
		// Drops any queued milestone effects so they do not play on the next show.
		listCheckEffectValue.Clear();
	}
	
	public void Hide()
	{
		if (!sprBG.gameObject.activeSelf)
			return;
		
		if (bHiding)
			return;
		
		PlayObjectTransitionPosition.CreateTransition(sprBG, vOut, 2f, 1000, PlayObjectTransitionEndDelegate_Hide);
		bHiding = true;
	}
}
