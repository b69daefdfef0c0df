/*
 * Shaking guide: blinks the fishing-rod button that matches the shake and places a finger
 * animation (index 20) over it. Awake builds the blinks, only when GUIFishingRodControl's buttons
 * exist, and creates the finger hidden. FixedUpdate advances the blinks. ShowTutorial ends both
 * blinks and then starts the matching one. OffTutorial stops them all. Unlike
 * GUIStageLightTutorial, it has no tutorial-mode or play-mode gate, no bubble and no dedup, so
 * every call restarts the finger.
 */
using UnityEngine;

public class GUIStageShakingTutorial : MonoBehaviour {
	public static GUIStageShakingTutorial shared = null;

	protected internal PlayObjectBlink blinkTouchUp = null;
	protected internal PlayObjectBlink blinkTouchDown = null;
	protected internal AnimationPlay aniFinger = null;
	

	void Awake() {
		shared = this;
		
		/// 스트라이크 NO.
		if(GUIFishingRodControl.shared != null && GUIFishingRodControl.shared.aniUP != null) {
			blinkTouchUp = new PlayObjectBlink(GUIFishingRodControl.shared.aniUP, 0.5f, new Color(0.5f, 0.5f, 0.5f,1.0f));
		}
		if(GUIFishingRodControl.shared != null && GUIFishingRodControl.shared.aniDOWN != null) {
			blinkTouchDown = new PlayObjectBlink(GUIFishingRodControl.shared.aniDOWN, 0.5f, new Color(0.5f, 0.5f, 0.5f,1.0f));
		}
		
		/// 손가락.
		aniFinger = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT+"TUTORIAL/UI_TUTORIAL.ANI", 20);
		aniFinger.SetPosition(0.0f, 0.0f);
		aniFinger.gameObject.SetActive(false);
	}
	
	void FixedUpdate() {
		if(blinkTouchUp != null) {
			blinkTouchUp.FixedUpdate();
		}
		if(blinkTouchDown != null) {
			blinkTouchDown.FixedUpdate();
		}
	}

	public void OffTutorial() {
		if(blinkTouchUp != null) {
			blinkTouchUp.End();
		}
		if(blinkTouchDown != null) {
			blinkTouchDown.End();
		}
		aniFinger.gameObject.SetActive(false);
	}
	public void ShowTutorial(enSMART_FISH_DIRECTION fishDirection, enSMART_FISH_SHAKE fishShake) {
		// Both blinks are ended first, so only the button chosen below blinks.
		if(blinkTouchUp != null) {
			blinkTouchUp.End();
		}
		if(blinkTouchDown != null) {
			blinkTouchDown.End();
		}
		
		/// 흔드는 타이밍.
		if(StageManager.shared.playMode == enSTAGE_PLAY_MODE.ARCADE) {
			if(blinkTouchDown != null) {
				blinkTouchDown.Start();

				/// 손가락.
				SERect rect;
				GUIFishingRodControl.shared.aniDOWN.GetBoundaryRect(out rect);

				aniFinger.SetWorldPosition(rect.center);
			}
		}
		else if(StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION) {
			if(fishShake == enSMART_FISH_SHAKE.UP) {
				blinkTouchUp.Start();

				/// 손가락.
				SERect rect;
				GUIFishingRodControl.shared.aniUP.GetBoundaryRect(out rect);

				aniFinger.SetWorldPosition(rect.center);
			}
			else if(fishShake == enSMART_FISH_SHAKE.DOWN) {
				blinkTouchDown.Start();

				/// 손가락.
				SERect rect;
				GUIFishingRodControl.shared.aniDOWN.GetBoundaryRect(out rect);

				aniFinger.SetWorldPosition(rect.center);
			}
		}
		
		/// 손가락.
		aniFinger.SetFrameZero();
		aniFinger.bEndAnimation = false;
		aniFinger.SetMaxLoopCnt(1);
		aniFinger.gameObject.SetActive(true);
	}

	
	void OnDestroy() {
		// During application quit, shared is left as is.
		if(BF2Global.bOnApplicationQuit) return; 
		
		shared = null;
	}
}
