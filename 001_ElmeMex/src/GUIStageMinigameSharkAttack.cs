/*
 * Runs the shark-attack HUD: score, coins, elapsed time and a tappable item icon on a panel that
 * Awake builds hidden. Awake also registers TouchBegin on the MINIGAME_SHARK input layer. Show
 * fades the panel in, and when the fade finishes it sets bFadeIn, starts the shark effect and the
 * minigame music, which lets FixedUpdate count time. GetItem shows the icon, and tapping it plays
 * an effect whose custom events start and stop the stage effects. Hide sets bFadeOut, which stops
 * both touches and the timer, and the result screen reads GetPoint, coin and fTime.
 */
using UnityEngine;

public class GUIStageMinigameSharkAttack : MonoBehaviour 
{
	public static GUIStageMinigameSharkAttack shared = null;
	
	/// <summary>
	/// Kept private, so it changes only through AddPoint and is read through GetPoint.
	/// </summary>
	GoodDay<int> point = new GoodDay<int>(0);
	public GoodDay<int> coin = new GoodDay<int>(0);	
	/// <summary>
	/// Seconds of play, counted only on frames that pass every gate in FixedUpdate; fPrevTime holds
	/// the value before the latest step so each time cue fires once.
	/// </summary>
	public float fTime = 0f;
	public float fPrevTime = 0f;
	PlayObjectPanel panel = null;
	SETextMesh_Play textPoint = null;
	SETextMesh_Play textCoin = null;
	SETextMesh_Play textTime = null;
	AnimationPlay aniItem = null;
	public AnimationPlay aniALEffect = null;

	int bgmStep;
	/// <summary>
	/// Set by Hide and cleared by Show; while true it blocks TouchBegin and FixedUpdate.
	/// </summary>
	bool bFadeOut = false;
	/// <summary>
	/// Set when the fade-in ends, and nothing in this class clears it again.
	/// </summary>
	bool bFadeIn = false;
	
	void Awake()
	{
		shared = this;

		panel = PlayObjectPanel.CreatePanel(GUIStageCustum.shared);
		panel.gameObject.SetActive(false);
		panel.name = "GUIStageMinigameSharkAttack";
		
		textPoint = SETextMesh_Play.CreateTextMeshPlay(panel, 409040450);
		textPoint.SetCenterAlignment();
		textPoint.SetPosition(215,65);
		// Slot 0 is filled with 0, so each text reads zero until its first update.
		textPoint.textMesh.SetAppendFormatInTable(0, 0);
		
		textCoin = SETextMesh_Play.CreateTextMeshPlay(panel, 409040460);
		textCoin.SetLeftCenterAlignment();
		textCoin.SetPosition(680,50);
		textCoin.textMesh.SetAppendFormatInTable(0, 0);
		
		textTime = SETextMesh_Play.CreateTextMeshPlay(panel, 409040470);
		textTime.SetLeftCenterAlignment();
		textTime.SetPosition(680,90);
		textTime.textMesh.SetAppendFormatInTable(0, 0);
		
		aniItem = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.MINIGAME + "MINI_SHARK_AL_ICON.ANI", 0);
		aniItem.SetPosition(920, 320);
		aniItem.gameObject.SetActive(false);

		aniALEffect = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.MINIGAME + "MINI_SHARK_AL.ANI", 0);
		aniALEffect.gameObject.SetActive(false);
		aniALEffect.SetPosition(480, 320);
		// These two delegates stay fixed, while aniItem gets its end delegate in GetItem.
		aniALEffect.playEndDelegate = PlayEndDelegate_ALEffect;
		aniALEffect.eventOccurDelegate = EventOccurDelegate_ALEffect;
		
		// Only the touch-begin delegate is given; OnDestroy removes this layer again.
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, (int)enINPUT_LAYER.MINIGAME_SHARK);
	}
	
	/// <summary>
	/// Returns true only when the touch hits the visible item icon and is consumed; pause, an
	/// unfinished info popup, fade-out or empty stamina make it return false first.
	/// </summary>
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		if(BF2Stage.shared.GetCurrentMap().stageTransform.GetPauseCount() > 0)
		{	
			return false;
		}
		
		if( GUIPopupFishingPlayInfo_Minigame.shared.IsPlayInfoShowEnd() == false  )
		{
			return false;	
		}		

		if( bFadeOut == true )
		{
			return false;	
		}
		
		if( SharkAngler.shared.fStamina <= 0 )
		{
			return false;	
		}
		
		if( aniItem.gameObject.activeSelf == true && aniItem.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()) == true)
		{
			aniItem.gameObject.SetActive(false);
			BF2Sound.PlayButtonPush();

			aniALEffect.gameObject.SetActive(true);
            aniALEffect.SetAnimation(0);  
			aniALEffect.bEndAnimation = false;
			// It plays once, and PlayEndDelegate_ALEffect then hides it.
			aniALEffect.SetMaxLoopCnt(1);
			
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// custumData1 1 starts a wave of strength 10, a red flash and a vibration; 2 turns those off
	/// and starts the all-star effect; other values do nothing.
	/// </summary>
	void EventOccurDelegate_ALEffect(PlayObjectBase obj, AnimationEventBase eventBase)
	{
		if(eventBase.GetEventType() == enANI_EVENT_TYPE.CUSTUM)
		{
			if( ((AnimationEventCustum)eventBase).custumData1 == 1 )
			{
				StageManager.shared.SetWaveEffect(10);
				StageLeftMode.shared.SetFlashEffectForEscape(new Color(1, 0, 0, 0.6f), 20, 0.6f);
				StageVibrate.shared.Vibrate(1);
			}
			else if( ((AnimationEventCustum)eventBase).custumData1 == 2 )
			{
				StageManager.shared.OffWaveEffect();
				StageLeftMode.shared.SetFlashEffectForEscapeOff(false);
				EffectMinigameShark.shared.DoAllStar();
			}
		}
	}

	void PlayEndDelegate_ALEffect(PlayObjectBase obj)
	{
		obj.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Plays gain animation 2 once; its end delegate then switches to animation 1, and the icon
	/// stays up until it is tapped.
	/// </summary>
	public void GetItem()
	{
		aniItem.gameObject.SetActive(true);
		aniItem.SetAnimation(2);  
		aniItem.bEndAnimation = false;
		aniItem.SetMaxLoopCnt(1);
		aniItem.playEndDelegate = PlayEndDelegate_GainAniEnd;
	}

	void PlayEndDelegate_GainAniEnd(PlayObjectBase obj)
	{
		// The index check keeps the end of animation 1 from restarting it.
		if( aniItem.CurrAniIdx == 2 )
		{
			aniItem.SetAnimation(1);  
			aniItem.bEndAnimation = false;
			aniItem.SetMaxLoopCnt(0);
		}
	}
	
	public int GetPoint()
	{
		return point.GetValue();
	}

	public void AddCoin(int coin_)
	{
		// The amount is added with no bounds check.
		coin.SetValue( coin.GetValue() + coin_ );
		textCoin.textMesh.SetAppendFormatInTable(0, coin.GetValue() );
	}
	
	/// <summary>
	/// Adds 3, 5 or 10 for SMALL, MEDIUM or BIG, so two small sharks and one big give 16; another
	/// type adds nothing; with no stamina left nothing changes.
	/// </summary>
	public void AddPoint(enSHARK_TYPE sharkType)
	{	
		if( SharkAngler.shared.fStamina <= 0 )			
		{
			return;	
		}
		
		if( sharkType == enSHARK_TYPE.SMALL )
		{
			point.SetValue( point.GetValue() + 3 );
		}
		else if( sharkType == enSHARK_TYPE.MEDIUM )
		{
			point.SetValue( point.GetValue() + 5 );			
		}
		else if( sharkType == enSHARK_TYPE.BIG )
		{
			point.SetValue( point.GetValue() + 10 );			
		}
		
		textPoint.textMesh.SetAppendFormatInTable(0, point.GetValue() );
	}

	public void Show()
	{
		// Calling again while the panel is active does not restart the fade or clear bFadeOut.
		if( panel.gameObject.activeSelf == true )
			return;
		
		bFadeOut = false;
		panel.gameObject.SetActive(true);
		PlayObjectTransitionColor.CreateTransitionFadeIn(panel, 0.5f, PlayObjectTransitionEndDelegate_FadeIn);		
	}
		
	public void Hide()
	{
		// Set first, so input and the timer stop at once.
		bFadeOut = true;
		
		panel.gameObject.SetActive(false);
		PlayObjectTransitionColor.CreateTransitionFadeOut(panel, 0.5f, PlayObjectTransitionEndDelegate_FadeOut);
		
		EffectMinigameShark.shared.SharkAttackEnd();
	}	
	
	void  PlayObjectTransitionEndDelegate_FadeIn(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		bFadeIn = true;
		EffectMinigameShark.shared.SharkAttackStart();
		
		BGMScript.shared.audio.clip = (AudioClip)SEWebStreaming.shared.GetResource("DATA/BGM/MINIGAME01/MINIGAME01");
		BGMScript.shared.audio.Play();
	}
	
	void  PlayObjectTransitionEndDelegate_FadeOut(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		panel.gameObject.SetActive(false);
	}

	/// <summary>
	/// In FixedUpdate, Time.deltaTime returns the fixed step, so fTime moves in fixed steps while
	/// the gates pass, the keyboard tutorial gate applying only when one exists.
	/// </summary>
	void FixedUpdate()
	{
		if(BF2Stage.shared.GetCurrentMap().stageTransform.GetPauseCount() > 0)
		{	
			return;
		}
		
		if( GUIPopupFishingPlayInfo_Minigame.shared.IsPlayInfoShowEnd() == false  )
		{
			return;	
		}	

		if( bFadeOut == true )
		{
			return;	
		}
		
		if( GUIStageMinigameSharkKeyboardTutorial.shared != null && GUIStageMinigameSharkKeyboardTutorial.shared.TutorialEnd() == false )
		{
			return;	
		}
		
		if( bFadeIn == false )
		{
			return;
		}
		
		fPrevTime = fTime;
		fTime += Time.deltaTime;
		
		// Comparing both values fires each cue once: 19.98 to 20.0 plays it, 20.0 to 20.02 does
		// not.
		if( (fPrevTime < 20 && fTime >= 20) 
			|| (fPrevTime < 40 && fTime >= 40) 
			|| (fPrevTime < 60 && fTime >= 60)
			|| (fPrevTime < 100 && fTime >= 100)
			|| (fPrevTime < 130 && fTime >= 130) )
		{

			SESoundManager.shared.PlayClip(enSoundType.GUI, 14);
		}		
		
		// At 130 seconds the burning effect and object sound 6 join the usual cue.
		if( fPrevTime < 130 && fTime >= 130 )
		{
			EffectSpecial.shared.ShowBurning();
			SESoundManager.shared.PlayClip(enSoundType.OBJECT, 6);
		}
		
		// Cast to int, so 19.98 seconds shows 19.
		textTime.textMesh.SetAppendFormatInTable(0, (int)fTime );
	}
	
	void OnDestroy()
	{
		// During application quit, the static reference and the input registration are left alone.
		if(BF2Global.bOnApplicationQuit)
			return;
			
		shared = null;
		InputControl.shared.DEL_DelegateMethod((int)enINPUT_LAYER.MINIGAME_SHARK);	
	}
}
