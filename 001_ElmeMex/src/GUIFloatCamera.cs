/*
 * Runs a picture-in-picture camera inset: a masked frame holding the float animation, a water
 * animation and a 0–5 gauge sprite. Show swaps in the float animation data from FishingFloatAni
 * when it differs, places the frame on the side away from the casting point and fades it in. Hide
 * fades it out, and PlayObjectTransitionEndDelegate deactivates the frame when state is HIDE.
 * EffectFadeOut and EffectFadeIn dim and restore the frame, tracked by bEffectFadeOut. While
 * enabled, FixedUpdate hides the inset once the angler enters FISHING.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIFloatCamera : MonoBehaviour 
{
	/// <summary>
	/// Read by PlayObjectTransitionEndDelegate, which acts only for HIDE.
	/// </summary>
	enFLOAT_CAMERA_STATE state;
	
	public static GUIFloatCamera shared = null;
	
	AnimationPlay aniCamera;
	public AnimationPlay aniFloat;
	public AnimationPlay aniWater;
	bool bEffectFadeOut;
	
	public SpritePlay sprGauge;
	
	protected internal int gauge;
	
	
	void Awake()
	{
		shared = this;
		
		aniCamera = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared.panelController, "DATA/07_UI/HUD/UI_INGAME_CAMERA.ANI");
		aniCamera.gameObject.SetActive( false );
		aniCamera.SetPosition(100,200);
		// The Mask track sprite masks the frame. The BG track sprite parents the float and water
		// animations, so they draw inside it.
		aniCamera.GetAniTrackSpritePlay( aniCamera.GetAniTrackIndexForName("Mask") ).SetMask();
		
		
		SpritePlay sprHolder = aniCamera.GetAniTrackSpritePlay( aniCamera.GetAniTrackIndexForName("BG") );
		
		aniFloat = AnimationPlay.CreateAnimationPlay(sprHolder, "DATA/07_UI/HUD/UI_INGAME_DEFAULT_FLOAT.ANI");
		aniFloat.playEndDelegate = PlayEndDelegate_Float;
		aniFloat.eventOccurDelegate = FloatEventOccurDelegate;
		
		aniWater = AnimationPlay.CreateAnimationPlay(sprHolder, "DATA/07_UI/HUD/UI_INGAME_CAMERA_WATER.ANI" );
		aniWater.playEndDelegate = PlayEndDelegate_Float;
		
		sprGauge = SpritePlay.CreateSpritePlay(aniCamera, "DATA/07_UI/HUD/UI_FLOATS_GAGE.ISP");
		sprGauge.linkTrackIndex = -1;
		sprGauge.SetPosition(65,45);
		
		// Stays disabled until Show, so FixedUpdate does not run before then.
		enabled = false;
	}
	
	public void FloatEventOccurDelegate(PlayObjectBase obj, AnimationEventBase eventBase)
	{
		if( aniFloat.bSoundDisable ) return;
		
		// Only custom events with custumData1 equal to 1 vibrate, using custumData2 as the
		// argument.
		if( eventBase.GetEventType() == enANI_EVENT_TYPE.CUSTUM )
		{
			AnimationEventCustum custumEvent = eventBase as AnimationEventCustum;
			if( custumEvent.custumData1 == 1 )
			{
				StageVibrate.shared.Vibrate(custumEvent.custumData2);
				
				Debug.Log("vib event");
			}
		}	
	}
	
	public void PlayEndDelegate_Float(PlayObjectBase obj)			//낚시찌 애니메 끝나면 호출되는 함수
	{
		if( obj == aniWater ) {
			aniWater.gameObject.SetActive(false);
		}
		else {
			// Float animation 4, played once by Show, is followed by animation 0 with loop count
			// 0. Animations 2 and 3 hide the float when they end.
			if( aniFloat.CurrAniIdx == 4 )
			{
				aniFloat.SetAnimation(0);
				aniFloat.UpdateAnimationRecursively();
				aniFloat.bEndAnimation = false;
				aniFloat.SetMaxLoopCnt(0);
			}
			else if( aniFloat.CurrAniIdx == 3 ||
					 aniFloat.CurrAniIdx == 2 )
			{
				aniFloat.gameObject.SetActive(false);
			}
		}
	}
	
	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		if( state == enFLOAT_CAMERA_STATE.SHOW )
		{
		}
		else if( state == enFLOAT_CAMERA_STATE.HIDE )
		{
			aniCamera.gameObject.SetActive(false);
		}
	}
	
	void SetPosition()
	{
		SERect vStateRect = BF2Stage.shared.GetCurrentMap().stageTransform.rcTo;
		
		// This is the cast point's fraction across the stage rect. A cast in the left half, such
		// as 0.3, puts the frame at x 760; otherwise it goes to x 200.
		float fGutCast = (WellMadeFishingGut.shared.vCastingPoint.x - vStateRect.left)/vStateRect.width;
		float fDistanceFromCenter = 200;
		
		if( fGutCast < 0.5f ) {
			aniCamera.SetPosition( 960-fDistanceFromCenter, 250 );
		} else {
			aniCamera.SetPosition( -960+960+fDistanceFromCenter, 250 );
		}
		aniCamera.UpdateAnimationRecursively();
	}
	
	public void SetGauge( int gauge_ )
	{
		gauge = gauge_;
		// The value is clamped to 0..5; for example, 7 becomes 5, which hides the sprite.
		if( gauge <= 0 ) gauge = 0;
		if( gauge >= 5 ) gauge = 5;
		
		sprGauge.SetMotion(gauge);
		if(gauge == 5)
			sprGauge.gameObject.SetActive(false);
		else
			sprGauge.gameObject.SetActive(true);
	}
	
	public void Show()
	{
		// Repeated calls while shown are ignored.
		if( state == enFLOAT_CAMERA_STATE.SHOW ) return;
		
		SpritePlay sprHolder = aniCamera.GetAniTrackSpritePlay( aniCamera.GetAniTrackIndexForName("BG") );
		
		// The old float animation is destroyed and rebuilt under BG, and both delegates are
		// attached to the new instance.
		if( aniFloat.GetAnimationData() != FishingFloatAni.shared.GetAnimationData() )
		{
			aniFloat.Destroy();
			aniFloat = null;
			aniFloat = AnimationPlay.CreateAnimationPlay(sprHolder, FishingFloatAni.shared.GetAnimationData() );
			aniFloat.playEndDelegate = PlayEndDelegate_Float;
			aniFloat.eventOccurDelegate = FloatEventOccurDelegate;
		}
		
		state = enFLOAT_CAMERA_STATE.SHOW;
		
		aniCamera.gameObject.SetActive( true );
		aniWater.gameObject.SetActive( false );
		// The frame starts transparent. If an effect fade-out is active it stays transparent, and
		// only EffectFadeIn later brings it back.
		aniCamera.localColor = new Color(1,1,1,0);
		SetPosition();
		if( !bEffectFadeOut )
			PlayObjectTransitionColor.CreateTransition( aniCamera, new Color(1,1,1,1), 1, -1000, PlayObjectTransitionEndDelegate );
		
		aniFloat.gameObject.SetActive( true );
		aniFloat.SetAnimation(4);
		aniFloat.bEndAnimation = false;
		aniFloat.SetMaxLoopCnt(1);
		sprGauge.SetMotion(0);
		sprGauge.gameObject.SetActive(true);
		enabled = true;
		
	}
	
	public void Hide()
	{
		// Any running transition is dropped first so a fade-in can't compete. Hide does not check
		// state, so calling it again restarts the fade-out.
		PlayObjectTransitionManager.shared.Remove( aniCamera );
		state = enFLOAT_CAMERA_STATE.HIDE;
		
		PlayObjectTransitionColor.CreateTransition( aniCamera, new Color(1,1,1,0), 1, 1000, PlayObjectTransitionEndDelegate );
		
		enabled = false;
	}
	
	public void EffectFadeOut()
	{
		if( bEffectFadeOut ) return;
		
		bEffectFadeOut = true;
		
		// When disabled or hidden, only the flag changes. Show reads it to skip its fade-in.
		if( enabled )
		{
			if( state == enFLOAT_CAMERA_STATE.SHOW )
			{
				PlayObjectTransitionManager.shared.Remove( aniCamera );
				PlayObjectTransitionColor.CreateTransition( aniCamera, new Color(1,1,1,0), 0.5f, 1000 );
			}
			else if( state == enFLOAT_CAMERA_STATE.HIDE )
			{
			}
		}
	}
	
	public void EffectFadeIn()
	{
		if( !bEffectFadeOut ) return;
		
		bEffectFadeOut = false;
		
		// This restores the frame only while enabled and shown.
		if( enabled )
		{
			if( state == enFLOAT_CAMERA_STATE.SHOW )
			{
				PlayObjectTransitionManager.shared.Remove( aniCamera );
				PlayObjectTransitionColor.CreateTransition( aniCamera, new Color(1,1,1,1), 0.5f, 1000 );
			}
			else if( state == enFLOAT_CAMERA_STATE.HIDE )
			{
			}
		}

	}
	
	
	void FixedUpdate()
	{
		aniFloat.SetZTest();

		// Hide also clears enabled, so this runs once per Show.
		if( ProAngler.shared.state == enANGLER_ACTION_STATE.FISHING )
			shared.Hide();
	}
	
	void OnDestroy()
	{
		// During application quit the early return leaves shared set.
		if(BF2Global.bOnApplicationQuit) return;

		shared = null;
	}
}
