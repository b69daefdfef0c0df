/*
 * A singleton HUD component that runs the casting button as a state machine over three animations:
 * a ready-to-cast button, the moving cast button, and a guide animation for players whose
 * LevelType is at most 1. SetState moves between states, and PlayEndDelegate, called when the
 * ready or cast animation ends, advances each fade, in or out state to the next one. While a touch
 * state is active, TouchBegin is registered with InputControl under id 231. In CAST_TOUCH the
 * component is also enabled so FixedUpdate runs. A request to go out during CAST_IN, or back in
 * during CAST_OUT, is kept in a reserve flag and applied when the running animation ends.
 */
using UnityEngine;

public class GUICastingButton : MonoBehaviour {
	protected internal AnimationPlay aniCastBtn;
	private AnimationPlay aniCastBtn_Guide;
	private AnimationPlay aniReadyToCastBtn;
	protected internal AnimationPlay aniCastBtn_Layer0;
	/// <summary>
	/// Hold a request that arrived while the opposite animation was still playing; PlayEndDelegate
	/// applies and clears them.
	/// </summary>
	private bool bReserveCastIn = false;
	private bool bReserveCastOut = false;
	/// <summary>
	/// Seconds the cast button has sat untouched; reset on each touch and on entering CAST_TOUCH,
	/// and at 3.0 the guide animation is shown.
	/// </summary>
	private float fBtnIdleTime;

	public static GUICastingButton shared = null;

	public enCASTING_BUTTON_STATE state = enCASTING_BUTTON_STATE.NONE;

	void Awake(){
		shared = this;



		// All three animations start hidden; only the ready and cast buttons get PlayEndDelegate,
		// so only they drive state changes.
		aniCastBtn = AnimationPlay.CreateAnimationPlay (GUIStageCustum.shared.panelController, BF2FilePath.HUD + "UI_CASTING_BOTTON_MOVING.ANI", 0);
		aniCastBtn.bEndAnimation = true;
		aniCastBtn.gameObject.SetActive (false);
		aniCastBtn.playEndDelegate = new PlayEndDelegate (PlayEndDelegate);

		aniCastBtn_Guide = AnimationPlay.CreateAnimationPlay (GUIStageCustum.shared.panelController, BF2FilePath.HUD + "UI_CASTING_BOTTON.ANI", 4);
		aniCastBtn_Guide.gameObject.SetActive (false);

		aniReadyToCastBtn = AnimationPlay.CreateAnimationPlay (GUIStageCustum.shared.panelController, BF2FilePath.HUD + "UI_READY_CASTING_BOTTON_MOVING.ANI", 0);
		aniReadyToCastBtn.bEndAnimation = true;
		aniReadyToCastBtn.gameObject.SetActive (false);

		aniReadyToCastBtn.playEndDelegate = new PlayEndDelegate (PlayEndDelegate);
		bReserveCastIn = false;

		// Kept disabled so FixedUpdate does not run until CAST_TOUCH enables it.
		enabled = false;
	}

	public bool TouchBegin (Vector2 vLTPos, BF2Touch touch){
		
		if(ProAngler.shared.animationLightingPlay.gameObject.activeSelf)		return false;
		
		bool		bReturn = false;

		// The ready-to-cast button is only hit-tested here; a hit returns true without changing
		// state.
		if (aniReadyToCastBtn.gameObject.activeSelf) {
			bReturn = aniReadyToCastBtn.checkCollisionWithPoint (touch.GetLTScreenPositionRate())!=-1;
		}else if(aniCastBtn.gameObject.activeSelf || aniCastBtn_Guide.gameObject.activeSelf){

			// Any touch while the cast button shows, hit or not, resets the idle timer and swaps
			// the guide back to the normal button.
			fBtnIdleTime = 0f;
			aniCastBtn_Guide.gameObject.SetActive(false);
			aniCastBtn.gameObject.SetActive(true);
			
			bReturn = aniCastBtn.checkCollisionWithPoint (touch.GetLTScreenPositionRate())!=-1;
			if(bReturn)
			{
				// In the long-cast minigame a hit sends the angler to its prepare state and starts
				// the button's out animation; otherwise the gauge's Tap decides, and when it
				// accepts, the button plays one more loop and resets.
				if(StageManager.shared.minigameType==enMINIGAME_TYPE.LONGCAST)
				{
					ProAngler.shared.SetState(enANGLER_ACTION_STATE.CASTING_PREPARE_LONGCAST);
					shared.SetState(enCASTING_BUTTON_STATE.CAST_OUT);
				}else{
					bReturn = GUICastingGauge.shared.Tap();
					if(bReturn) {
						aniCastBtn.bEndAnimation = false;
						aniCastBtn.bLoopEndToResetAnimation = true;
						aniCastBtn.SetMaxLoopCnt(1);
						return true;
					}
				}
			}
		}

		return bReturn;
	}

	public void SetGuideBtnInActive(){
		aniCastBtn_Guide.gameObject.SetActive (false);
		aniCastBtn.gameObject.SetActive (true);
	}

	public void SetGuideBtnActive_Once(){
		if ((int)UserProfileInfo.shared.LevelType <= 1) {
			// Returning early keeps a guide that is already showing from restarting at frame zero.
			if(aniCastBtn_Guide.gameObject.activeSelf)	return;
			
			aniCastBtn_Guide.SetFrameZero();
			aniCastBtn_Guide.bEndAnimation = false;
			aniCastBtn_Guide.playEndDelegate = PlayEndDelegate_GuideOnce;
			// Plays a single loop, then PlayEndDelegate_GuideOnce swaps back to the normal button.
			aniCastBtn_Guide.SetMaxLoopCnt(1);
			aniCastBtn_Guide.gameObject.SetActive (true);
			aniCastBtn.gameObject.SetActive (false);
		}
	}

	public void PlayEndDelegate_GuideOnce(PlayObjectBase obj){
		SetGuideBtnInActive();
	}

	public void SetGuideBtnActive(){
		// Unlike the once version, this also applies in tutorial mode, clears the end delegate and
		// sets a loop count of 0.
		if ((int)UserProfileInfo.shared.LevelType <= 1 || StageManager.shared.bTutorialMode) {
			aniCastBtn_Guide.bEndAnimation = false;
			aniCastBtn_Guide.playEndDelegate = null;
			aniCastBtn_Guide.SetMaxLoopCnt(0);
			aniCastBtn_Guide.gameObject.SetActive (true);
			aniCastBtn.gameObject.SetActive (false);
		}
	}

	void FixedUpdate () {

		// While the stage is paused or the lighting animation plays, the guide is hidden and the
		// idle timer does not advance.
		if (BF2Stage.shared.GetCurrentMap ().stageTransform.GetPauseCount () > 0 ||
			ProAngler.shared.animationLightingPlay.gameObject.activeSelf
			) {
			if(aniCastBtn_Guide.gameObject.activeSelf){
				SetGuideBtnInActive();
			}
			return;
		}

		//유도 캐스팅
		if ((int)UserProfileInfo.shared.LevelType <= 1) {
			// In FixedUpdate deltaTime is the fixed step, so at 0.02 seconds per step the timer
			// reaches 3.0 after 150 steps.
			if(StageManager.shared.bTutorialMode == false)	fBtnIdleTime += Time.deltaTime;

			if(fBtnIdleTime >= 3.0f
			   && GUICastingGauge.shared != null
			   && aniCastBtn.gameObject.activeSelf
			   && GUICastingGauge.shared.State == enCASTING_GAUGE_STATE.READY){

				SetGuideBtnActive();
			}
		}

		// The layer-0 track is stepped each fixed frame with both flags set only for that call.
		if (aniCastBtn_Layer0 != null) {
			aniCastBtn_Layer0.bEndAnimation = true;
			aniCastBtn_Layer0.bAlwaysChildPlay = true;
			aniCastBtn_Layer0.FixedPlay();
			aniCastBtn_Layer0.bEndAnimation = false;
			aniCastBtn_Layer0.bAlwaysChildPlay = false;
		}
	}

	void PlayEndDelegate (PlayObjectBase obj){
		switch(state)
		{
		case enCASTING_BUTTON_STATE.READYTOCAST_IN:
			SetState(enCASTING_BUTTON_STATE.READYTOCAST_TOUCH);
			break;
		case enCASTING_BUTTON_STATE.READYTOCAST_FADEOUT:
			SetState(enCASTING_BUTTON_STATE.CAST_FADEIN);
			break;
		case enCASTING_BUTTON_STATE.CAST_FADEIN:
			SetState(enCASTING_BUTTON_STATE.CAST_TOUCH);
			break;
		case enCASTING_BUTTON_STATE.CAST_IN:
			SetState(enCASTING_BUTTON_STATE.CAST_TOUCH);
			// The reserved out is applied after CAST_TOUCH is set, because CAST_OUT is accepted
			// only from CAST_TOUCH.
			if(bReserveCastOut)
			{
				SetState(enCASTING_BUTTON_STATE.CAST_OUT);
				bReserveCastOut = false;
			}
			break;
		case enCASTING_BUTTON_STATE.CAST_OUT:
			SetState(enCASTING_BUTTON_STATE.NONE);
			if(bReserveCastIn)
			{
				SetState(enCASTING_BUTTON_STATE.CAST_IN);
				bReserveCastIn = false;
			}
			break;
		}
	}

	public void SetState(enCASTING_BUTTON_STATE newState)
	{
		// The first switch handles leaving the current state and can swallow the request by
		// returning before the state changes.
		switch(state)
		{
		case enCASTING_BUTTON_STATE.READYTOCAST_TOUCH:
		case enCASTING_BUTTON_STATE.CAST_TOUCH:
			// Once touchable, a CAST_IN request is ignored; any other request drops the layer
			// track, removes the touch handler and stops FixedUpdate.
			if(newState == enCASTING_BUTTON_STATE.CAST_IN)
			{
				return;
			}
			aniCastBtn_Layer0 = null;

			InputControl.shared.DEL_DelegateMethod (231);

			enabled = false;
			break;
		case enCASTING_BUTTON_STATE.READYTOCAST_FADEOUT:		aniReadyToCastBtn.gameObject.SetActive(false);	break;
		case enCASTING_BUTTON_STATE.CAST_IN:
			if(newState == enCASTING_BUTTON_STATE.CAST_OUT)
			{
				bReserveCastOut = true;
				return;
			}
			else if(newState == enCASTING_BUTTON_STATE.CAST_IN)
			{
				if(bReserveCastOut)
				{
					bReserveCastOut = false;
				}
				return;
			}
			break;
		case enCASTING_BUTTON_STATE.CAST_OUT:
			// During CAST_OUT, a CAST_IN request shows the button and is reserved, while a
			// repeated CAST_OUT cancels that reservation.
			if(newState == enCASTING_BUTTON_STATE.NONE){
				aniCastBtn.gameObject.SetActive(false);
			}else if(newState == enCASTING_BUTTON_STATE.CAST_IN){
				aniCastBtn.gameObject.SetActive(true);
				bReserveCastIn = true;
				return;
			}else if(newState == enCASTING_BUTTON_STATE.CAST_OUT){
				if(bReserveCastIn)
				{
					bReserveCastIn = false;
				}
				return;
			}
			break;
		}

		switch(newState)
		{
		case enCASTING_BUTTON_STATE.READYTOCAST_IN:
			aniReadyToCastBtn.gameObject.SetActive(true);
			aniReadyToCastBtn.SetAnimation(0);
			aniReadyToCastBtn.bEndAnimation = false;
			break;
		case enCASTING_BUTTON_STATE.READYTOCAST_TOUCH:
			InputControl.shared.ADD_DelegateMethod (TouchBegin, null, null, 231);

			aniReadyToCastBtn.SetAnimation(1);
			aniReadyToCastBtn.bEndAnimation = true;
			break;
		case enCASTING_BUTTON_STATE.READYTOCAST_FADEOUT:
			aniReadyToCastBtn.SetAnimation(2);
			aniReadyToCastBtn.bEndAnimation = false;
			break;
		case enCASTING_BUTTON_STATE.CAST_FADEIN:		
			aniCastBtn.SetAnimation(0);
			aniCastBtn.gameObject.SetActive(true);
			aniCastBtn.bEndAnimation = false;
			break;
		case enCASTING_BUTTON_STATE.CAST_IN:
			aniCastBtn.SetAnimation(1);
			aniCastBtn.gameObject.SetActive(true);
			aniCastBtn.bEndAnimation = false;
			break;
		case enCASTING_BUTTON_STATE.CAST_TOUCH:
			aniCastBtn.SetAnimation(2);
			
			// The animation is updated after switching to track 2 and before reading the layer
			// position, so the guide is placed over the button's current spot.
			aniCastBtn_Layer0 = aniCastBtn.GetAniTrackAnimationPlay(0);
			aniCastBtn.UpdateAnimationRecursively();
			
			aniCastBtn.bEndAnimation = true;

			aniCastBtn_Guide.SetWorldPosition(aniCastBtn_Layer0.GetWorldPosition());
			
			InputControl.shared.ADD_DelegateMethod (TouchBegin, null, null, 231);

			fBtnIdleTime = 0f;
			enabled = true;
			break;

		case enCASTING_BUTTON_STATE.CAST_OUT:
			// From any other state the request ends here and the state stays as it was.
			if(state != enCASTING_BUTTON_STATE.CAST_TOUCH)	return;
			aniCastBtn_Guide.gameObject.SetActive (false);
			aniCastBtn.SetAnimation(3);
			aniCastBtn.bEndAnimation = false;
			break;
		}
		state = newState;
	}
	void OnDestroy() {
		// When the application is quitting, the singleton and touch handler are left as they are.
		if (BF2Global.bOnApplicationQuit)	return;
		shared = null;

		//터치 삭제.
		InputControl.shared.DEL_DelegateMethod (231);
	}
}
