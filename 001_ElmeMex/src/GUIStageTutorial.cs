/*
 * Runs the guided tutorial as a chain of ActionStepStateBase steps. Awake creates the bubble, a
 * jump guide, a reeling guide (15 in simulation, 18 otherwise) and a blinking touch-prompt text,
 * all hidden. Only in tutorial mode does it register TouchBegin with InputControl under id 217 and
 * start the Greeting step. Steps receive every touch and fixed update through this component and
 * advance by calling SetActionState on shared. Other steps drive the animations directly through
 * the protected internal fields.
 */
using UnityEngine;

public class GUIStageTutorial : MonoBehaviour {
	public static GUIStageTutorial shared = null;

	/// <summary>
	/// The current step, which receives every forwarded touch and fixed update.
	/// </summary>
	ActionStepStateBase actionState = null;
	
	protected internal AnimationPlay aniTutorial = null;
	protected internal AnimationPlay aniReelingGuide = null;
	protected internal AnimationPlay aniJumpGuide = null;

	protected internal SETextMesh_Play textTouchPlz = null;
	protected internal PlayObjectBlink blinkTouchPlz = null;
	

	void Awake() {
		shared = this;
		
		/// 말 풍선.
		aniTutorial = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT+"TUTORIAL/UI_TUTORIAL.ANI", 0);
		aniTutorial.SetPosition(BF2Screen.center.x, 250.0f);
		aniTutorial.gameObject.SetActive(false);

		/// 점프 가이드.
		aniJumpGuide = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT+"TUTORIAL/UI_TUTORIAL.ANI", 0);
		aniJumpGuide.SetPosition(BF2Screen.center.x, 150.0f);
		aniJumpGuide.gameObject.SetActive(false);

		/// 버튼 가이드.
		if(StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION) {
			aniReelingGuide = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT+"TUTORIAL/UI_TUTORIAL.ANI", 15);
		}
		else {
			aniReelingGuide = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT+"TUTORIAL/UI_TUTORIAL.ANI", 18);
		}
		aniReelingGuide.SetPosition(825f, 510f);
		aniReelingGuide.gameObject.SetActive(false);

		/// 손가락 누르세요.
		textTouchPlz = SETextMesh_Play.CreateTextMeshPlay(GUIStageCustum.shared, 406020030);
		textTouchPlz.SetCenterAlignment();
		textTouchPlz.SetPosition(BF2Screen.center.x, 580f);
		textTouchPlz.SetColor(new Color(0.8f, 0.8f, 0.8f, 1.0f));
		textTouchPlz.gameObject.SetActive(false);
		// Advanced in FixedUpdate only while the text object is active.
		blinkTouchPlz = new PlayObjectBlink(textTouchPlz, 0.5f, new Color(1.0f, 1.0f, 1.0f,1.0f));


		/// 튜토리얼 모드가 아니라면 주무시러 가자.
		if(!StageManager.shared.bTutorialMode) {
			// Disabling stops FixedUpdate, but shared and the created objects stay, so
			// ShowTutorial calls still work outside tutorial mode.
			this.enabled = false;
			return;
		}
		

		/// 터치 설정.
		InputControl.shared.ADD_DelegateMethod(new DelegateMethod_TouchBegin(TouchBegin), null, null, 217);


		/// 액션 셋.
		SetActionState(new GUITutorialActionState_Greeting());
	}
	
	/// <summary>
	/// The old step's StateOff runs before the new step's StateOn, so the new step can show things
	/// the old one hides. A null argument is not accepted, because StateOn is called on it.
	/// </summary>
	public void SetActionState(ActionStepStateBase actionState_) {
		if(actionState != null) {
			actionState.StateOff();
		}
		actionState = actionState_;
		actionState.StateOn();
	}
	


	#region Stage Input,Update
	bool TouchBegin(Vector2 vLTPos, BF2Touch touch) {
		// The step's return value goes back to InputControl. Bite returns false so the touch
		// passes through, while most other steps return true.
		return actionState.TouchBegin(vLTPos, touch);
	}
	void FixedUpdate() {
		if(actionState != null) actionState.FixedUpdate();

		if(textTouchPlz.gameObject.activeSelf) {
			blinkTouchPlz.FixedUpdate();
		}
	}
	#endregion




	void OnDestroy() {
		if(BF2Global.bOnApplicationQuit) return;

		shared = null;
		// Gives the current step a chance to release what it created.
		if(actionState != null) 
			actionState.OnDestroy();

		InputControl.shared.DEL_DelegateMethod(217);
	}
	
	public void OffTutorial() {
		aniTutorial.gameObject.SetActive(false);
	}

	/// <summary>
	/// Uses max loop count 0, while ShowTutorial_FishMove uses 1.
	/// </summary>
	public void ShowTutorial_Hooking() {
		aniTutorial.gameObject.SetActive(true);
		
		/// 손가락.
		aniTutorial.SetAnimation(0);
		aniTutorial.bEndAnimation = false;
		aniTutorial.SetMaxLoopCnt(0);
	}
	

	/// <summary>
	/// Same mapping as GUIStageLightTutorial.ShowTutorial_FishMove, but with no blink or dedup.
	/// When no branch matches, the previously selected animation is shown again.
	/// </summary>
	public void ShowTutorial_FishMove(enSMART_FISH_DIRECTION fishDirection, enSMART_FISH_SHAKE fishShake) {
		/// 튜토리얼.
		if(fishShake == enSMART_FISH_SHAKE.NONE) {
			/// 가운데에 있는 상황인 듯.
			if(fishDirection == enSMART_FISH_DIRECTION.RIGHT) {
				aniTutorial.SetAnimation(1);
			}
			else if(fishDirection == enSMART_FISH_DIRECTION.LEFT) {
				aniTutorial.SetAnimation(2);
			}
		}
		else {
			/// 흔드는 타이밍.
			if(StageManager.shared.playMode == enSTAGE_PLAY_MODE.ARCADE) {
				if(fishDirection == enSMART_FISH_DIRECTION.RIGHT) {
					aniTutorial.SetAnimation(3);
				}
				else if(fishDirection == enSMART_FISH_DIRECTION.LEFT) {
					aniTutorial.SetAnimation(4);
				}
			}
			else if(StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION) {
				if(fishShake == enSMART_FISH_SHAKE.UP) {
					if(fishDirection == enSMART_FISH_DIRECTION.RIGHT) {
						aniTutorial.SetAnimation(5);
					}
					else if(fishDirection == enSMART_FISH_DIRECTION.LEFT) {
						aniTutorial.SetAnimation(7);
					}
				}
				else if(fishShake == enSMART_FISH_SHAKE.DOWN) {
					if(fishDirection == enSMART_FISH_DIRECTION.RIGHT) {
						aniTutorial.SetAnimation(6);
					}
					else if(fishDirection == enSMART_FISH_DIRECTION.LEFT) {
						aniTutorial.SetAnimation(8);
					}
				}
			}
		}
		
		aniTutorial.bEndAnimation = false;
		aniTutorial.SetMaxLoopCnt(1);
		aniTutorial.gameObject.SetActive(true);
	}
}
