/*
 * Shows control guides outside the guided tutorial: a speech-bubble animation, a finger pointer,
 * blinking on the fishing-rod up/down buttons, and a separate reeling finger animation. Awake
 * creates all of them hidden. The blink objects are built only when GUIFishingRodControl.shared
 * and its aniUP/aniDOWN already exist. FixedUpdate advances the blinks every physics step.
 * ShowTutorial_FishMove maps a fish direction and shake to a bubble animation index and one
 * blinking button, and remembers the last pair so repeated calls don't restart it. The Reeling
 * methods switch the single aniReelFinger object between animations 15, 18 and 19.
 */
using UnityEngine;

public class GUIStageLightTutorial : MonoBehaviour {
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, except while the application is quitting.
	/// </summary>
	public static GUIStageLightTutorial shared = null;

	protected internal AnimationPlay aniTutorial = null;
	
	protected internal PlayObjectBlink blinkTouchUp = null;
	protected internal PlayObjectBlink blinkTouchDown = null;
	protected internal AnimationPlay aniFinger = null;

	protected internal AnimationPlay aniReelFinger = null;
	protected internal AnimationPlay aniOneTouchHooking = null;
	
	/// <summary>
	/// Last direction/shake pair passed to ShowTutorial_FishMove; together with the bubble's
	/// visibility it decides whether a call can return early.
	/// </summary>
	enSMART_FISH_DIRECTION prevFishDirection = enSMART_FISH_DIRECTION.NONE;
	enSMART_FISH_SHAKE prevFishShake = enSMART_FISH_SHAKE.NONE;
	

	void Awake() {
		shared = this;
		
		/// 말 풍선.
		aniTutorial = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT+"TUTORIAL/UI_TUTORIAL.ANI", 0);
		aniTutorial.SetPosition(BF2Screen.center.x, 250.0f);
		aniTutorial.gameObject.SetActive(false);

		/// 스트라이크 NO.
		if(GUIFishingRodControl.shared != null && GUIFishingRodControl.shared.aniUP != null) {
			// End is called right after creation so the button stays idle until
			// ShowTutorial_FishMove calls Start.
			blinkTouchUp = new PlayObjectBlink(GUIFishingRodControl.shared.aniUP, 0.5f, new Color(0.5f, 0.5f, 0.5f,1.0f));
			blinkTouchUp.End();
		}
		if(GUIFishingRodControl.shared != null && GUIFishingRodControl.shared.aniDOWN != null) {
			blinkTouchDown = new PlayObjectBlink(GUIFishingRodControl.shared.aniDOWN, 0.5f, new Color(0.5f, 0.5f, 0.5f,1.0f));
			blinkTouchDown.End();
		}
		
		/// 손가락.
		aniFinger = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT+"TUTORIAL/UI_TUTORIAL.ANI", 22);
		aniFinger.SetPosition(0.0f, 0.0f);
		aniFinger.gameObject.SetActive(false);
		aniFinger.UpdateAnimationRecursively();


		/// 감기.
		aniReelFinger = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT+"TUTORIAL/UI_TUTORIAL.ANI", 18);
		aniReelFinger.SetPosition(837f, 517f);
		aniReelFinger.gameObject.SetActive(false);
		aniReelFinger.UpdateAnimationRecursively();
	}
	

	void FixedUpdate() {
		if(blinkTouchUp != null) {
			blinkTouchUp.FixedUpdate();
		}
		if(blinkTouchDown != null) {
			blinkTouchDown.FixedUpdate();
		}
	}

	public void OffTutorial_ReelingArcade() {
		// Hides only when animation 18 is current, so this call leaves the simulation (15) or
		// reel-out (19) guide alone even though they share the same object.
		if(aniReelFinger.CurrAniIdx == 18) {
			aniReelFinger.gameObject.SetActive(false);
		}
	}
	public void OffTutorial_ReelingSimulation() {
		// Same check as the arcade version, but for animation 15.
		if(aniReelFinger.CurrAniIdx == 15) {
			aniReelFinger.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Hides the reeling finger whatever animation it is playing.
	/// </summary>
	public void OffTutorial_ReelingFinger() {
		aniReelFinger.gameObject.SetActive(false);
	}
	public void ShowTutorial_ReelingOut() {
		// Already showing 19: returning here keeps the animation from jumping back to frame zero
		// on every call.
		if(aniReelFinger.gameObject.activeSelf && aniReelFinger.CurrAniIdx == 19) {
			return; // 이미 켜진 상태.
		}
		
		aniReelFinger.SetAnimation(19);
		aniReelFinger.SetFrameZero();
		aniReelFinger.bEndAnimation = false;
		// In one-touch tutorial mode the end delegate is cleared and the max loop count is 0. In
		// every other case the count is 1 and SetPlayEnd_InActivate is applied.
		if(StageManager.shared.bTutorialMode && StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH) {
			aniReelFinger.playEndDelegate = null;
			aniReelFinger.SetMaxLoopCnt(0);
		}
		else {
			aniReelFinger.SetPlayEnd_InActivate();	// 1회 재생하고 사라짐.
			aniReelFinger.SetMaxLoopCnt(1);
		}
		aniReelFinger.gameObject.SetActive(true);
	}
	public void ShowTutorial_ReelingSimulation() {
		if(aniReelFinger.gameObject.activeSelf && aniReelFinger.CurrAniIdx == 15) {
			return; // 이미 켜진 상태.
		}
		aniReelFinger.SetAnimation(15);
		aniReelFinger.SetFrameZero();
		aniReelFinger.bEndAnimation = false;
		// Clears any end-of-play handler that ShowTutorial_ReelingOut may have left on this shared
		// object.
		aniReelFinger.playEndDelegate = null;
		aniReelFinger.SetMaxLoopCnt(0);
		aniReelFinger.gameObject.SetActive(true);
	}
	public void ShowTutorial_ReelingArcade() {
		if(aniReelFinger.gameObject.activeSelf && aniReelFinger.CurrAniIdx == 18) {
			return; // 이미 켜진 상태.
		}
		aniReelFinger.SetAnimation(18);
		aniReelFinger.SetFrameZero();
		aniReelFinger.bEndAnimation = false;
		aniReelFinger.playEndDelegate = null;
		aniReelFinger.SetMaxLoopCnt(0);
		aniReelFinger.gameObject.SetActive(true);
	}

	/// <summary>
	/// Resets the bubble, both blinks and the finger, but not aniReelFinger.
	/// </summary>
	public void OffTutorial() {
		aniTutorial.gameObject.SetActive(false);
		if(blinkTouchUp != null) {
			blinkTouchUp.End();
		}
		if(blinkTouchDown != null) {
			blinkTouchDown.End();
		}
		aniFinger.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Returns at once in tutorial mode and in one-touch mode. Every other call first ends both
	/// blinks and hides the finger, so at most one button blinks afterwards. Example: SIMULATION,
	/// RIGHT, UP starts the up blink, puts the finger on aniUP's boundary center and selects bubble
	/// 5.
	/// </summary>
	public void ShowTutorial_FishMove(enSMART_FISH_DIRECTION fishDirection, enSMART_FISH_SHAKE fishShake) {
		if(StageManager.shared.bTutorialMode) {
			return; // 이 클래스는 튜토리얼을 제외한 조작법 가이드.
		}
		if(StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH) {
			// 원터치는 skip.
			return;
		}
		if(blinkTouchUp != null) {
			blinkTouchUp.End();
		}
		if(blinkTouchDown != null) {
			blinkTouchDown.End();
		}
		if(aniFinger.gameObject.activeSelf) {
			aniFinger.gameObject.SetActive(false);
		}
		
		/// 동일.
		if(aniTutorial.gameObject.activeSelf && prevFishDirection == fishDirection && prevFishShake == fishShake) {
			return;
		}
		// The pair is stored before the NONE check, so a later identical call after NONE still
		// goes through the full path.
		prevFishDirection = fishDirection;
		prevFishShake = fishShake;

		if(fishDirection == enSMART_FISH_DIRECTION.NONE) {
			OffTutorial();
			return;
		}
		
		// -1 means no bubble. It stays -1 for a direction other than LEFT/RIGHT, for ARCADE
		// without blinkTouchDown, or for SIMULATION with a shake other than UP/DOWN.
		int ani = -1;
		if(fishShake == enSMART_FISH_SHAKE.NONE) {
			/// 가운데에 있는 상황인 듯.
			if(fishDirection == enSMART_FISH_DIRECTION.RIGHT) {
				ani = 1;
			}
			else if(fishDirection == enSMART_FISH_DIRECTION.LEFT) {
				ani = 2;
			}
		}
		else {
			/// 흔드는 타이밍.
			if(StageManager.shared.playMode == enSTAGE_PLAY_MODE.ARCADE) {
				// Arcade always guides the down button, whatever the shake value.
				if(blinkTouchDown != null) {
					blinkTouchDown.Start();

					if(fishDirection == enSMART_FISH_DIRECTION.RIGHT) {
						ani = 3;
					}
					else if(fishDirection == enSMART_FISH_DIRECTION.LEFT) {
						ani = 4;
					}


					/// 손가락.
					SERect rect;
					GUIFishingRodControl.shared.aniDOWN.GetBoundaryRect(out rect);

					aniFinger.SetWorldPosition(rect.center);
				}
			}
			else if(StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION) {
				if(fishShake == enSMART_FISH_SHAKE.UP) {
					blinkTouchUp.Start();

					if(fishDirection == enSMART_FISH_DIRECTION.RIGHT) {
						ani = 5;
					}
					else if(fishDirection == enSMART_FISH_DIRECTION.LEFT) {
						ani = 7;
					}

					/// 손가락.
					SERect rect;
					GUIFishingRodControl.shared.aniUP.GetBoundaryRect(out rect);

					aniFinger.SetWorldPosition(rect.center);
				}
				else if(fishShake == enSMART_FISH_SHAKE.DOWN) {
					blinkTouchDown.Start();

					if(fishDirection == enSMART_FISH_DIRECTION.RIGHT) {
						ani = 6;
					}
					else if(fishDirection == enSMART_FISH_DIRECTION.LEFT) {
						ani = 8;
					}


					/// 손가락.
					SERect rect;
					GUIFishingRodControl.shared.aniDOWN.GetBoundaryRect(out rect);

					aniFinger.SetWorldPosition(rect.center);
				}
			}
			
			/// 손가락.
			aniFinger.SetAnimation(22);
			aniFinger.bEndAnimation = false;
			aniFinger.SetPlayEnd_InActivate();
			aniFinger.SetMaxLoopCnt(1);
			aniFinger.gameObject.SetActive(true);

		}

		// No mapped bubble: hide it so a stale one from an earlier pair does not remain.
		if(ani == -1) {
			aniTutorial.gameObject.SetActive(false);
			return;
		}
		
		// The same index already showing is left running instead of being reset.
		if(aniTutorial.gameObject.activeSelf && aniTutorial.CurrAniIdx == ani) {
			return; // 이미 켜진 상태.
		}

		aniTutorial.SetAnimation(ani);
		aniTutorial.bEndAnimation = false;
		aniTutorial.SetMaxLoopCnt(1);
		aniTutorial.gameObject.SetActive(true);
	}
	
	void OnDestroy() {
		// During application quit, shared is left as is.
		if(BF2Global.bOnApplicationQuit) return; 
		
		shared = null;
	}
}
