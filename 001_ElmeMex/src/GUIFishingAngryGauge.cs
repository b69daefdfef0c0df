/*
 * A slide-in HUD gauge with steps 0 to 20. It draws a fill bar, a flame animation stretched to
 * match the fill, and a state animation picked by step band. SetStep clamps the step and sets
 * target pixel heights. FixedUpdate eases the drawn values toward those targets each tick, and
 * after 10 seconds at step 20 it drops the gauge back to 15. Show and Hide slide the background
 * between vIn and vOut with position transitions, and bHiding lets Show take over a slide-out that
 * is still running. The component stays disabled while hidden, so its update methods do not run
 * then.
 */
using UnityEngine;

public class GUIFishingAngryGauge : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, except when the application is quitting.
	/// </summary>
	public static GUIFishingAngryGauge shared = null;
	
	protected internal SpritePlay sprBG;
	protected internal SpritePlay sprBezel;
	protected internal SpritePlay sprGauge;
	
	protected AnimationPlay aniState;
	protected AnimationPlay aniFireBody;
	protected AnimationPlay aniFireTail;
	
	/// <summary>
	/// Current step, which SetStep keeps within 0 to 20.
	/// </summary>
	int iStep;
	/// <summary>
	/// Drawn fill height in pixels, eased toward fToGaugePixel by FixedUpdate.
	/// </summary>
	float fGaugePixel;
	float fToGaugePixel;
	/// <summary>
	/// Drawn flame height in pixels, eased toward fToFireGaugePixel by FixedUpdate.
	/// </summary>
	float fFireGaugePixel;
	float fToFireGaugePixel;
	/// <summary>
	/// Seconds since the last step change or Show. When it reaches 10 while the step is 20,
	/// FixedUpdate lowers the step to 15.
	/// </summary>
	float fNewStateAngryTime = 0f;
	/// <summary>
	/// Height of the flame body's boundary at creation. FixedUpdate divides by it so the body's
	/// scale stretches it to fFireGaugePixel pixels.
	/// </summary>
	float fFireBodyHeight;
	
	/// <summary>
	/// On-screen and off-screen positions of the background. Awake sets them again from the play
	/// mode.
	/// </summary>
	Vector2 vIn = new Vector2(65f, 400f);
	Vector2 vOut = new Vector2(-200f, 400f);
	
	/// <summary>
	/// True from the start of a slide-out until its end callback runs.
	/// </summary>
	bool bHiding = false;
	
	// Use this for initialization
	protected virtual void Awake()
	{
		shared = this;
		
		// In one-touch mode the gauge sits on the left and slides out to the left. In other modes
		// it sits on the right, a little further right in multiplayer, and slides out to the
		// right.
		if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
		{
			vIn = new Vector2(65f, 400f);
			vOut = new Vector2(-200f, 400f);
		}
		else
		{
			if (MultiplayData.shared.MultiplayActive)
				vIn = new Vector2(925f, 380f);
			else
				vIn = new Vector2(905f, 380f);
			
			vOut = new Vector2(1160f, 380f);
		}
		
		// The other parts are created as children of sprBG, so they move with it during slide
		// transitions.
		sprBG = SpritePlay.CreateSpritePlay(GUIStageCustum.shared, BF2FilePath.HUD + "UI_FURYGAGE.ISP", 12);
		
		sprBG.SetPosition(vOut);
		
		aniFireBody = AnimationPlay.CreateAnimationPlay(sprBG, BF2FilePath.HUD + "UI_FURYGAGE.ANI", 0);
		SERect rcBodyBoundary;
		aniFireBody.GetBoundaryRect(out rcBodyBoundary);
		aniFireBody.SetPosition(-2f, 0f);
		fFireBodyHeight = rcBodyBoundary.height;
		
		aniFireTail = AnimationPlay.CreateAnimationPlay(sprBG, BF2FilePath.HUD + "UI_FURYGAGE.ANI", 1);
		aniFireTail.SetPosition(-2f, -10f);
		
		sprGauge = SpritePlay.CreateSpritePlay(sprBG, BF2FilePath.HUD + "UI_FURYGAGE.ISP", 11);
		sprGauge.SetPosition(-0.5f, 0f);
		
		sprBezel = SpritePlay.CreateSpritePlay(sprBG, BF2FilePath.HUD + "UI_FURYGAGE.ISP", 10);
		
		aniState = AnimationPlay.CreateAnimationPlay(sprBG, BF2FilePath.HUD + "UI_FURYGAGE.ANI", 7);
		aniState.SetPosition(-3f, 15f);
		
		// Hidden and disabled until Show is called.
		sprBG.gameObject.SetActive(false);
		this.enabled = false;
	}
	
	public void PlayEndDelegate(PlayObjectBase obj)
	{
	}
	
	void OnDestroy()
	{
		if (BF2Global.bOnApplicationQuit)
			return ;
		
		shared = null;
	}
	
	void FixedUpdate()
	{
		fNewStateAngryTime += Time.deltaTime;
		// Example: the step reaches 20 and no SetStep follows for 10 seconds, so the gauge falls
		// to 15. SetStep(15) then resets the timer.
		if(fNewStateAngryTime >= 10f && iStep == 20)		SetStep(15);
		
		// Lerp with 0.1 closes one tenth of the remaining gap each tick. From 0 toward 90, the
		// value goes 9, then 17.1, and so on.
		fGaugePixel = Mathf.Lerp(fGaugePixel, fToGaugePixel, 0.1f);
		// The clip runs vertically from the sprite height minus fGaugePixel down to the full
		// height, so the visible bar grows with fGaugePixel.
		sprGauge.ClipRectPixel(0f, sprGauge.GetCurrSprWidth(), sprGauge.GetCurrSprHeight() - fGaugePixel, sprGauge.GetCurrSprHeight());
		
		fFireGaugePixel = Mathf.Lerp(fFireGaugePixel, fToFireGaugePixel, 0.1f);
		// Example: if the flame is 102.2 px and the body is 50 px tall, the Y scale is 2.044.
		aniFireBody.SetScale(1f, fFireGaugePixel / fFireBodyHeight);
	}
	
	void Update()
	{
		
		// Pressing F11 raises the step by one, but only while GUISettingCustum.shared exists.
		if (GUISettingCustum.shared != null && Input.GetKeyDown(KeyCode.F11))
			SetStep(iStep + 1);
		
	}
	
	public float GetfStepByNormalize()
	{
		// In tutorial mode with the fury state, the result is always 1. Otherwise it is step / 20,
		// so step 10 gives 0.5.
		if ((StageManager.shared.bTutorialMode) && SmartFish.shared.IsFury())
			return 1f;
		else
			return iStep / 20f;
	}
	
	public int GetStep()
	{
		return iStep;
	}
	
	public void SetStep(int iStep_, bool bImmediate=false)
	{
		// In tutorial mode SetStep returns at once, so the gauge does not change.
		if (StageManager.shared.bTutorialMode)
			return;
		
		if(iStep_ < 0)		iStep_ = 0;
		if(iStep_ >= 20)	iStep_ = 20;
		
		// Setting the same step again exits here, so it does not reset the 10-second timer.
		if (iStep == iStep_)
			return;
		
		iStep = iStep_;
		
		if (iStep_ == 20)
		{
			// Step 20 fills the whole sprite height.
			fToGaugePixel = sprGauge.GetCurrSprHeight();
		}
		else
		{
			// Below 20, each step adds 9 pixels. Step 7 gives 63.
			fToGaugePixel = iStep_ * 9f;
		}
		
		if (iStep_ == 0)
		{
			fToFireGaugePixel = 0f;
		}
		else
		{
			// Example: step 7 gives (63 + 10) * 1.4 = 102.2 px of flame. Step 0 gives no flame at
			// all.
			fToFireGaugePixel = (fToGaugePixel + 10f) * 1.4f;
		}
		
		// Steps 0-4 play animation 7, steps 5-9 play 6, steps 10-14 play 5, and steps 15-19 play
		// 4. At step 20 aniState keeps whatever animation it already had.
		if (iStep < 5)
		{
			aniState.SetAnimation(7);
		}
		else if (iStep < 10)
		{
			aniState.SetAnimation(6);
		}
		else if (iStep < 15)
		{
			aniState.SetAnimation(5);
		}
		else if (iStep < 20)
		{
			aniState.SetAnimation(4);
		}
		
		if (iStep == 20)
		{
			// The flame animations change only when the gauge crosses between full and not full.
			// Each swap resets the body scale until FixedUpdate applies it again.
			if (aniFireBody.CurrAniIdx != 2)
			{
				aniFireBody.SetAnimation(2);
				aniFireTail.SetAnimation(3);
				aniFireBody.SetScale(1f, 1f);
			}
		}
		else
		{
			if (aniFireBody.CurrAniIdx != 0)
			{
				aniFireBody.SetAnimation(0);
				aniFireTail.SetAnimation(1);
				aniFireBody.SetScale(1f, 1f);
			}
		}
		// An immediate set jumps the drawn values to their targets and runs FixedUpdate once, so
		// the change shows without easing.
		if (bImmediate)
		{
			fGaugePixel = fToGaugePixel;
			fFireGaugePixel = fToFireGaugePixel;
			
			FixedUpdate();
		}
		
		fNewStateAngryTime = 0f;
	}
	
	public void PlayObjectTransitionEndDelegate_Show(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
	}
	
	public void Show()
	{
		fNewStateAngryTime = 0f;
		// Show during a slide-out cancels that transition and slides back to vIn, leaving the step
		// unchanged.
		if (bHiding)
		{
			bHiding = false;
			PlayObjectTransitionManager.shared.Remove(sprBG);
			PlayObjectTransitionPosition.CreateTransition(sprBG, vIn, 2f, -1000, PlayObjectTransitionEndDelegate_Show);
			return;
		}
		if (sprBG.gameObject.activeSelf)
			return;
		
		sprBG.gameObject.SetActive(true);
		
		// A fresh show starts from step 0 with the values snapped into place.
		SetStep(0, true);
		
		PlayObjectTransitionPosition.CreateTransition(sprBG, vIn, 2f, -1000, PlayObjectTransitionEndDelegate_Show);
		this.enabled = true;
	}
	
	public void PlayObjectTransitionEndDelegate_Hide(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		// Runs when the slide-out ends. It hides the object, stops updates, and clears the hiding
		// flag.
		sprBG.gameObject.SetActive(false);
		this.enabled = false;
		bHiding = false;
	}
	
	public void Hide()
	{
		// Hide is ignored if the gauge is already hidden or already sliding out.
		if (!sprBG.gameObject.activeSelf)
			return;
		
		if (bHiding)
			return;
		
		PlayObjectTransitionPosition.CreateTransition(sprBG, vOut, 2f, 1000, PlayObjectTransitionEndDelegate_Hide);
		bHiding = true;
	}
}
