/*
 * Drives the on-screen fishing rod buttons. In simulation mode there are two animated buttons,
 * aniUP and aniDOWN; in any other mode there is a single button held in aniDOWN, and aniUP stays
 * null. Show plays animation 0 on each button, and when that ends PlayEndDelegate switches to
 * animation 2 and registers TouchBegin, TouchMove and TouchEnd with InputControl under id 233.
 * Hide plays animation 1 and removes that id, and the end of animation 1 deactivates the buttons.
 * A touch becomes either TouchUP or TouchDOWN, never both: these set the fishing action's
 * direction to FORWARD or BACK, and TouchEnd returns it to NONE.
 */
using UnityEngine;

public class GUIFishingRodControl : MonoBehaviour {
		
	protected internal AnimationPlay aniUP;
	/// <summary>
	/// Set by TouchUP and cleared by TouchUPEnd; EventOccurDelegate reads this and bTouchDOWN to
	/// decide whether to flag a press animation as ended.
	/// </summary>
	bool bTouchUP;
	
	protected internal AnimationPlay aniDOWN;
	bool bTouchDOWN;
	/// <summary>
	/// Reset to 0 by TouchBegin, set to 9999 by Show, and only grows in FixedUpdate.
	/// </summary>
	float fIdleTime;
	/// <summary>
	/// True from a touch that hit a button until TouchEnd; it decides whether FixedUpdate raises or
	/// lowers the buttons' alpha.
	/// </summary>
	bool bMouseTouch;
	
	
	/// <summary>
	/// Assigned in Awake and cleared in OnDestroy.
	/// </summary>
	public static GUIFishingRodControl shared = null;
	void Awake()
	{
		shared = this;
		
		// The play mode is read only here, so the set of buttons is fixed for the object's
		// lifetime, and every later method branches on whether aniUP is null.
		if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION)
		{
			aniUP = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared.panelController, BF2FilePath.HUD+"UI_SIMUL_ACTION_DOWN.ANI");
			aniUP.gameObject.SetActive(false);
			aniUP.playEndDelegate = PlayEndDelegate;
			aniUP.eventOccurDelegate = EventOccurDelegate;
			aniDOWN = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared.panelController, BF2FilePath.HUD+"UI_SIMUL_ACTION_UP.ANI");
			aniDOWN.gameObject.SetActive(false);
			aniDOWN.playEndDelegate = PlayEndDelegate;
			aniDOWN.eventOccurDelegate = EventOccurDelegate;
		}else
		{
			aniDOWN = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared.panelController, BF2FilePath.HUD+"UI_ARCADE_ACTION_BUTTON.ANI");
			aniDOWN.gameObject.SetActive(false);
			aniDOWN.playEndDelegate = PlayEndDelegate;
			aniDOWN.eventOccurDelegate = EventOccurDelegate;
		}
	}



	/// <summary>
	/// A custom event whose custumData1 is 1 sets bEndAnimation on the animation that fired it, but
	/// only while its button is still held. With a single button, aniDOWN reacts to either press
	/// flag, because arcade touches route both directions through it.
	/// </summary>
	void EventOccurDelegate(PlayObjectBase obj, AnimationEventBase eventBase)
	{
		if (eventBase.GetEventType() == enANI_EVENT_TYPE.CUSTUM)
		{
			if ((eventBase as AnimationEventCustum).custumData1 == 1)
			{
				if (aniUP != null)
				{
					if (obj == aniUP && bTouchUP)
						aniUP.bEndAnimation = true;
					else if (obj == aniDOWN && bTouchDOWN)
						aniDOWN.bEndAnimation = true;
				}else
				{
					if (obj == aniDOWN)
					{
						if (bTouchDOWN || bTouchUP)
							aniDOWN.bEndAnimation = true;
					}
				}
			}
		}
	}




	void FixedUpdate()
	{
		if (!StageManager.shared.bTutorialMode && GUIStageLightTutorial.shared == null && GUIStageShakingTutorial.shared == null)			// 처음 캐스팅시 튜토리얼 진행중일 경우 애니메이션보이기는 부자연스러움
		{
			// aniDOWN's colour is the shared source: its alpha is adjusted and then written to
			// both buttons.
			Color color = aniDOWN.GetColor();
			if (bMouseTouch == true)
			{
				// Alpha rises by 1 per second while touched, capped at 1. When untouched it falls
				// by 1 per second to a floor of 0.5, so a fully opaque button dims to half in 0.5
				// s.
				color.a += Time.deltaTime;
				if (color.a > 1f)
					color.a = 1f;
			}else
			{
				fIdleTime += Time.deltaTime;
				if (fIdleTime >= 0f)
				{
					color.a -= Time.deltaTime;
					if (color.a < 0.5f)
						color.a = 0.5f;
				}else
				{
					color.a += Time.deltaTime;
					if (color.a > 1f)
						color.a = 1f;
				}
			}
			
			if (aniUP != null)
				aniUP.SetColor(color);
			aniDOWN.SetColor(color);
		}
	}
		
	
	
	/// <summary>
	/// Repeated calls are ignored while already pressed, and a held DOWN is ended first. It then
	/// plays press animation 2 once on whichever animation stands for up, and sets the angler's
	/// fishing action to FORWARD.
	/// </summary>
	void TouchUP()
	{
		if (bTouchUP)
			return;
		
		if (bTouchDOWN)
			TouchDOWNEnd();

		if (aniUP != null)
		{
			aniUP.SetAnimation(2);
			aniUP.bEndAnimation = false;
			aniUP.SetMaxLoopCnt(1);
		}else
		{
			aniDOWN.SetAnimation(2);
			aniDOWN.bEndAnimation = false;
			aniDOWN.SetMaxLoopCnt(1);
		}

		bTouchUP = true;
		
		AnglerActionFishing anAction = ProAngler.shared.actions[(int)enANGLER_ACTION_STATE.FISHING] as AnglerActionFishing;
		anAction.SetFishingForward(enANGLER_FISHING_FORWARD.FORWARD);	
	}
	
	
	/// <summary>
	/// Called from TouchEnd, or from TouchDOWN when it takes over. Clears both flags and returns
	/// the fishing direction to NONE.
	/// </summary>
	void TouchUPEnd()
	{
		if (aniUP != null)
			aniUP.bEndAnimation = false;
		else
			aniDOWN.bEndAnimation = false;

		bTouchUP = false;
		AnglerActionFishing anAction = ProAngler.shared.actions[(int)enANGLER_ACTION_STATE.FISHING] as AnglerActionFishing;
		anAction.SetFishingForward(enANGLER_FISHING_FORWARD.NONE);		
	}
	
	
	/// <summary>
	/// Mirrors TouchUP, but always on aniDOWN and with direction BACK.
	/// </summary>
	void TouchDOWN()
	{
		if (bTouchDOWN)
			return;
		if (bTouchUP)
			TouchUPEnd();
		
			
		aniDOWN.SetAnimation(2);
		aniDOWN.bEndAnimation = false;
		aniDOWN.SetMaxLoopCnt(1);

		bTouchDOWN = true;
		
		AnglerActionFishing anAction = ProAngler.shared.actions[(int)enANGLER_ACTION_STATE.FISHING] as AnglerActionFishing;
		anAction.SetFishingForward(enANGLER_FISHING_FORWARD.BACK);		
	}
	
	
	void TouchDOWNEnd()
	{
		aniDOWN.bEndAnimation = false;

		bTouchDOWN = false;
		AnglerActionFishing anAction = ProAngler.shared.actions[(int)enANGLER_ACTION_STATE.FISHING] as AnglerActionFishing;
		anAction.SetFishingForward(enANGLER_FISHING_FORWARD.NONE);		
	}
	
		
	/// <summary>
	/// Returns true when the touch is consumed. In simulation mode aniUP is tested before aniDOWN,
	/// so a point inside both counts as up, and checkCollisionWithPoint returning -1 means no hit.
	/// In any other mode the left half of the screen acts as the single button, and a touch on the
	/// right half falls through to false.
	/// </summary>
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION)
		{
			if (aniUP.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1)
			{
				TouchUP();
				
				bMouseTouch = true;
				fIdleTime = 0f;
				return true;
			}else if (aniDOWN.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1)
			{
				TouchDOWN();			
				
				bMouseTouch = true;
				fIdleTime = 0f;
				return true;
			}
		}else
		{
			// 아케이드 모드에서는 하나 버튼. ui크기가 안나오기 때문에 RECT연산이 불가능하네.. 그냥 좌우 터치로 처리함.
			
			if(touch.GetLTScreenPositionRate().x < BF2Screen.center.x)
			{
				// The direction follows the fish. While it is swimming with shake-moving time
				// left, shakeMovingDir decides; otherwise SmartFish.fishShake decides. UP maps to
				// TouchUP and any other value to TouchDOWN.
				SmartFishActionSwim swimActionTemp = (SmartFish.shared.actions[ (int)enSMART_FISH_ACTION_STATE.SWIM]) as SmartFishActionSwim;
				if(SmartFish.shared.state == enSMART_FISH_ACTION_STATE.SWIM && swimActionTemp.fShakingMovingRemainTime >0 ){
					if (swimActionTemp.shakeMovingDir == enSMART_FISH_SHAKE.UP )
						TouchUP();
					else
						TouchDOWN();
				}
				else{
					if (SmartFish.shared.fishShake == enSMART_FISH_SHAKE.UP)
						TouchUP();
					else
						TouchDOWN();
				}

				bMouseTouch = true;
				fIdleTime = 0f;
				return true;
			}
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Only simulation mode tracks sliding: moving onto the other button switches direction.
	/// Leaving both buttons keeps the current press until TouchEnd.
	/// </summary>
	public void TouchMove(Vector2 vLTPos, BF2Touch touch)
	{
		if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION)
		{
			if (aniUP.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1)
			{
				TouchUP();
				bMouseTouch = true;
			}else if (aniDOWN.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1)
			{
				TouchDOWN();
				bMouseTouch = true;
			}
		}
	}
	
	
	
	/// <summary>
	/// Releases whichever direction is held and stops the alpha increase.
	/// </summary>
	public void TouchEnd(Vector2 vLTPos, BF2Touch touch)
	{
		if (bTouchUP)
		{
			TouchUPEnd();
		}
		if (bTouchDOWN)
		{
			TouchDOWNEnd();
		}
		bMouseTouch = false;
	}
	
	
	
	/// <summary>
	/// Runs when a button animation finishes its loop. After appear animation 0, the buttons switch
	/// to press animation 2 flagged as ended, and touch input is registered. After hide animation
	/// 1, the buttons are deactivated.
	/// </summary>
	public void PlayEndDelegate(PlayObjectBase obj)
	{
		if (aniUP != null)
		{
			if (aniUP.CurrAniIdx == 0)
			{
				aniUP.SetAnimation(2);		// up 애니메이션
				aniUP.bEndAnimation = true;
				aniUP.SetMaxLoopCnt(1);
	
				aniDOWN.SetAnimation(2);	// down 애니메이션 반복
				aniDOWN.bEndAnimation = true;
				aniDOWN.SetMaxLoopCnt(1);
				
				InputControl.shared.ADD_DelegateMethod(TouchBegin, TouchMove, TouchEnd, 233);
			}else if (aniUP.CurrAniIdx == 1)
			{
				aniUP.gameObject.SetActive(false);
				aniDOWN.gameObject.SetActive(false);
			}
		}else
		{
			if (aniDOWN.CurrAniIdx == 0)
			{
				aniDOWN.SetAnimation(2);		// 케스팅 애니메이션 반복
				aniDOWN.bEndAnimation = true;
				aniDOWN.SetMaxLoopCnt(1);
				
				InputControl.shared.ADD_DelegateMethod(TouchBegin, TouchMove, TouchEnd, 233);
			}else if (aniDOWN.CurrAniIdx == 1)
			{
				aniDOWN.gameObject.SetActive(false);
			}
		}
	}
	
	
	/// <summary>
	/// Setting fIdleTime to 9999 keeps FixedUpdate on its fading branch from the start.
	/// </summary>
	public void Show()
	{
		fIdleTime = 9999f;
		
		if (aniUP != null)
		{
			aniUP.SetAnimation(0);
			aniUP.bEndAnimation = false;
			aniUP.gameObject.SetActive(true);
			aniUP.SetMaxLoopCnt(1);
		}
		aniDOWN.SetAnimation(0);
		aniDOWN.bEndAnimation = false;
		aniDOWN.gameObject.SetActive(true);
		aniDOWN.SetMaxLoopCnt(1);
		
	}
	
	
	/// <summary>
	/// Input id 233 is removed straight away, so no touch reaches the buttons while hide animation
	/// 1 plays.
	/// </summary>
	public void Hide()
	{
		if (aniUP != null)
		{
			aniUP.SetAnimation(1);
			aniUP.bEndAnimation = false;
			aniUP.SetMaxLoopCnt(1);
		}
		aniDOWN.SetAnimation(1);
		aniDOWN.bEndAnimation = false;
		aniDOWN.SetMaxLoopCnt(1);
		
		InputControl.shared.DEL_DelegateMethod(233);
	}
		
	
	/// <summary>
	/// Returns early when BF2Global.bOnApplicationQuit is set. Otherwise it clears the singleton
	/// and removes input id 233 even if Hide was never called.
	/// </summary>
	void OnDestroy()
	{
		if (BF2Global.bOnApplicationQuit)
			return;
		shared = null;
		InputControl.shared.DEL_DelegateMethod(233);
	}
	
}
