/*
 * Draws the stamina gauge as a fill sprite and a cap sprite that share frame 11, clipped to show a
 * fraction from 0 to 1. SetGauge sets the target. FixedUpdate moves the shown value toward it at
 * half a unit per second and redraws it through UpdateGauge. SetGauge can also start a
 * grow-then-shrink scale effect that freezes the gauge while it scales, and a rising sound.
 * SetBlink fades both sprites in and out a given number of times through chained transition
 * callbacks.
 */
using UnityEngine;
using ElmeMex.Game.BigFish2;

public class GUIStageMinigameSharkStamina : MonoBehaviour 
{
	public static GUIStageMinigameSharkStamina shared = null;
	protected PlayObjectPanel panel = null;
	protected internal SpritePlay sprGauge = null;
	protected internal SpritePlay sprGaugeCap = null;
	protected AnimationPlay aniIcon = null;
	
	/// <summary>
	/// fGauge is the fraction shown and fToGauge is the target; 1 is full and 0 is empty.
	/// </summary>
	private float fGauge;
	private float fToGauge;
	
	private int blinkCount = 0;
	private int blinkMax = 0;
	private float fBlinkTime = 0;
	SmoothSpeed smoothSpeed = new SmoothSpeed();
	SERect rcMiddle = new SERect();	
	
	protected internal bool bScaleEffectOn = false;
	private bool bScaleEffectUP = false;
	private bool bScaleEffectDOWN = false;
	
	int soundProgressIndex = -1;
	bool bProgressSound;
	float fGaugeUpTime = 0;
	
	void Awake()
	{
		shared = this;
		panel = PlayObjectPanel.CreatePanel(GUIStageCustum.shared, "GUIStageMinigameSharkStamina");
		panel.gameObject.SetActive(false);
		panel.SetPosition(480, 60);
		
		SpritePlay.CreateSpritePlay(panel, BF2FilePath.HUD+"UI_INGAME_FISH.ISP", 8);
		
		sprGauge = SpritePlay.CreateSpritePlay(panel, BF2FilePath.HUD+"UI_INGAME_FISH.ISP", 11);
		// Made from collision box 100 and shifted by half the sprite's size; UpdateGauge clips
		// with its left, right and width.
		rcMiddle = sprGauge.getCollisionBoxWithID(100, false).GetBoundaryRect();
		rcMiddle.Translate( sprGauge.GetCurrSprWidth()/2, sprGauge.GetCurrSprHeight()/2);
		sprGauge.SetPosition(1, 2);
		
		sprGaugeCap = SpritePlay.CreateSpritePlay(panel, BF2FilePath.HUD+"UI_INGAME_FISH.ISP", 11);
		sprGaugeCap.SetPosition(1, 1);

		aniIcon = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.HUD+"UI_INGAME_FISH.ANI", 0);
		aniIcon.SetPosition(-70, -8);
		aniIcon.bEndAnimation = true;
		// Starts full and drawn at once.
		SetGauge(1, true, false, false);
	}
	
	/// <summary>
	/// With bImmediate the value snaps to the target, otherwise FixedUpdate moves it; fGaugeUpTime
	/// is reset so the sound waits at least 0.1 seconds.
	/// </summary>
	public void SetGauge(float fNewGauge, bool bImmediate = true, bool bScaleEffect = false, bool bProgressSound_ = false)
	{
		fToGauge = fNewGauge;
		
		fGaugeUpTime = 0;
		bProgressSound = bProgressSound_;
		
		if(bImmediate)
		{
			fGauge = fToGauge;
			UpdateGauge();
		}

		if( bScaleEffect == true )
		{
			bScaleEffectOn = true;
			bScaleEffectUP = true;
			bScaleEffectDOWN = false;
			// Until this grow ends, FixedUpdate returns early and the gauge does not move.
			PlayObjectTransitionScale.CreateTransition(panel, new Vector2(1.15f, 1.15f), 0.2f, 0, new PlayObjectTransitionEndDelegate(PlayObjectTransitionEndDelegate_ScaleEffectUP));
		}
	}
	
	public void PlayObjectTransitionEndDelegate_ScaleEffectUP(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		bScaleEffectUP = false;
	}
	
	public void PlayObjectTransitionEndDelegate_ScaleEffectDOWN(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		bScaleEffectOn = false;
		bScaleEffectDOWN = false;
	}	
	
	private void UpdateGauge()
	{
		// With a width of 200 and fGauge 0.75, fill is clipped at left + 150 and the cap moves 50
		// left, ending the visible fill.
		float fCurrent = rcMiddle.width * fGauge;		
		float fLack =  rcMiddle.width * (1.0f-fGauge);
		
		sprGauge.ClipRectPixel(0, rcMiddle.left + fCurrent, 0, sprGauge.GetCurrSprHeight());

		Vector2 vPosition = sprGauge.GetPosition();
		vPosition.x -= fLack;
		sprGaugeCap.SetPosition(vPosition);
		sprGaugeCap.ClipRectPixel(rcMiddle.right, sprGaugeCap.GetCurrSprWidth(), 0, sprGauge.GetCurrSprHeight());
	}
	
	public void Show()
	{
		panel.gameObject.SetActive(true);
		PlayObjectTransitionColor.CreateTransitionFadeIn(panel, 0.5f, null);		
	}
	
	public void Hide()
	{
		PlayObjectTransitionColor.CreateTransitionFadeOut(panel, 0.5f, null);
	}	
	
	protected virtual void FixedUpdate()
	{
		// Frozen while growing or shrinking.
		if( bScaleEffectOn == true 
			&& (bScaleEffectDOWN == true || bScaleEffectUP == true) )
		{
			return;	
		}
		
		float fPrevGauge = fGauge;

		fGaugeUpTime += UnityEngine.Time.deltaTime;

		if(fGauge < fToGauge)
		{
			// Plays only while rising, over 0.1 seconds after SetGauge, when asked for and not
			// already playing.
			if( fGaugeUpTime > 0.1f && bProgressSound == true && SESoundManager.shared.isPlaying(SESoundTable.shared.GetSoundInfo(enSoundType.OBJECT, 9)) == false )
			{
				// 게이지가 증가하기 시작할 때는 사운드를 연주 
				soundProgressIndex = SESoundManager.shared.PlayClip(enSoundType.OBJECT, 9);	
			}
		
			// 0.5 per second, so 0.2 to 0.8 takes 1.2 seconds; the clamp stops overshoot.
			fGauge += Time.deltaTime / 2;
			if(fToGauge <= fGauge)
			{
				fGauge = fToGauge;
			}	
		}
		else if(fGauge > fToGauge)
		{
			fGauge -= Time.deltaTime / 2;
			if(fToGauge >= fGauge)
			{
				fGauge = fToGauge;
			}	
		}
		
		// Within 0.005 it snaps to the target.
		if(Mathf.Abs(fGauge - fToGauge) < 0.005f)
		{
			fGauge = fToGauge;

			// 스케일 효과 추가 
			if(bScaleEffectOn == true)
			{
				// The sound is stopped here only when a scale effect is on.
				SESoundManager.shared.Stop(soundProgressIndex);
				soundProgressIndex = -1;
				
				// With DOWN set, the gauge stays frozen until the shrink ends and clears
				// bScaleEffectOn.
				bScaleEffectDOWN = true;
				PlayObjectTransitionScale.CreateTransition(panel, new Vector2(1.0f, 1.0f), 0.2f, 0, new PlayObjectTransitionEndDelegate(PlayObjectTransitionEndDelegate_ScaleEffectDOWN));
			}
		}			

		// Redrawn only when the value changed.
		if(fPrevGauge != fGauge)
		{
			UpdateGauge();
		}	
	}
	
	void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit)
			return;
		shared = null;
	}
	/// <summary>
	/// The next fade-in end raises blinkCount to 1, which reaches blinkMax and ends the cycle with
	/// the sprites shown.
	/// </summary>
	public void SetBlinkStop()
	{
		blinkCount = 0;
		blinkMax = 1;
	}
	
	public void PlayObjectTransitionEndDelegate_Hide(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		PlayObjectTransitionColor.CreateTransitionFadeIn(sprGauge, fBlinkTime, PlayObjectTransitionEndDelegate_Show);
		PlayObjectTransitionColor.CreateTransitionFadeIn(sprGaugeCap, fBlinkTime, null);
	}
	
	public void PlayObjectTransitionEndDelegate_Show(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		// blinkMax 0 blinks forever; SetBlink(3, t) ends after the third fade-in.
		if(blinkMax != 0)
		{
			blinkCount++;
			
			if(blinkCount >= blinkMax)
			{
				return;
			}
		}

		// Only the fill sprite's transition has a callback; the cap keeps pace with the same
		// duration.
		PlayObjectTransitionColor.CreateTransitionFadeOut(sprGauge, fBlinkTime, PlayObjectTransitionEndDelegate_Hide);
		PlayObjectTransitionColor.CreateTransitionFadeOut(sprGaugeCap, fBlinkTime, null);
	}
	
	public void SetBlink(int blinkMax_, float fBlinkTime_)
	{
		blinkCount = 0;
		blinkMax = blinkMax_;
		fBlinkTime = fBlinkTime_;
		
		PlayObjectTransitionColor.CreateTransitionFadeOut(sprGauge, fBlinkTime, PlayObjectTransitionEndDelegate_Hide);
		PlayObjectTransitionColor.CreateTransitionFadeOut(sprGaugeCap, fBlinkTime, null);
	}
}
