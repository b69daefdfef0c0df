/*
 * Builds and runs a tutorial overlay that shows a speaking character with a text bubble and a
 * blinking touch prompt. Show creates the host GameObject, and Awake then sets the static shared
 * reference, builds the UI and registers a touch handler. Touches and fixed updates go to
 * whichever state object SetActionState last installed. When the speech animation ends, the
 * callback either starts the Greeting state or runs the caller's speech callbacks. DestroyTutorial
 * fades the panel out and destroys the object, and OnDestroy then clears the shared reference, the
 * static state and the input registration.
 */
using UnityEngine;

public class AncientMakeBaitTutorial : MonoBehaviour {

	/// <summary>
	/// Current tutorial state. SetActionState turns the old one off before turning the new one on,
	/// so only one state receives input at a time.
	/// </summary>
	private GUIAncientMakeBait_TutorialState_Base actionStateBase = null;
	
	public PlayObjectPanel playObjectRootPanel = null;
	
	private AnimationPlay aniTimeMachineImage = null;
	private SETextMesh_Play txtTimeMachineMessage = null;
	public SETextMesh_Play txtTouchPlz = null;
	public PlayObjectBlink blinkTouchPlz;

	private delegateClickButton deleAncientMakeBaitTutorialEnd = null;	// 튜토리얼이 종료되면 호출됨.

	/// <summary>
	/// Set in Awake and cleared in OnDestroy. It is not cleared when the application is quitting.
	/// </summary>
	public static AncientMakeBaitTutorial shared = null;
	
	// --------------------------------------------------------------	// Get / Set
	public bool IsTouchPlz()
	{
		if (txtTouchPlz != null)
			return txtTouchPlz.IsActive();
		return false;
	}
	public void OnTouchPlz()
	{
		if (txtTouchPlz != null)
			txtTouchPlz.Active();
	}
	public void OffTouchPlz()
	{
		if (txtTouchPlz != null)
			txtTouchPlz.InActive();
	}
	public void ShowStrengthenROBOT()
	{
		if (aniTimeMachineImage != null)
			aniTimeMachineImage.Active();
	}
	public void HideStrengthenROBOT()
	{
		if (aniTimeMachineImage != null)
			aniTimeMachineImage.InActive();
	}
	// --------------------------------------------------------------
	// --------------------------------------------------------------	
	public static AncientMakeBaitTutorial Show(delegateClickButton deleAncientMakeBaitTutorialEnd_)
	{
		// AddComponent on this new, active object runs Awake at once, so the UI is already built
		// before the end delegate is stored below.
		GameObject objAncientMakeBaitTutorial = new GameObject("AncientMakeBaitTutorial");

		AncientMakeBaitTutorial pTutorial = objAncientMakeBaitTutorial.AddComponent<AncientMakeBaitTutorial>();
		pTutorial.deleAncientMakeBaitTutorialEnd = deleAncientMakeBaitTutorialEnd_;

		return pTutorial;
	}
	
	// --------------------------------------------------------------	// UnityEngine Function
	void Awake()
	{
		shared = this;
		
		Init_UIs();
		
		// The key -69987 must match the one passed to DEL_DelegateMethod in OnDestroy, or the
		// handler stays registered after the object is gone.
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, -69987);
		
	}
	/// <summary>
	/// The argument must not be null, because StateOn is called on it without a check.
	/// </summary>
	public void SetActionState(GUIAncientMakeBait_TutorialState_Base actionStateBase_)
	{
		if (actionStateBase != null)
		{
			actionStateBase.StateOff();
		}
		actionStateBase = actionStateBase_;
		
		actionStateBase.StateOn();
	}
	

	// --------------------------------------------------------------	// Functions
	void Init_UIs()
	{
		PlayObjectBase parentObj = BF2Global.shared.GetCurrentGUICustum();
		Vector2 vRootPos = Vector2.zero;
		
		// 상점인경우 중앙정렬
		if (parentObj != PlayObjectRootGUI.shared)
		{// 가장자리(0,0)인 경우만 적용
			// The root panel stays at (0,0) when the parent is the root GUI. Under any other
			// parent it is moved to the screen center.
			vRootPos = BF2Screen.center;
		}
		
		playObjectRootPanel = PlayObjectPanel.CreatePanel(parentObj);
		playObjectRootPanel.name = "AncientMakeBaitTutorial";
		// The panel starts fully transparent. The fade-in at the end of this method brings it to
		// full opacity over one second.
		playObjectRootPanel.SetColor(new Color(1f, 1f, 1f, 0f));
		playObjectRootPanel.SetPosition(vRootPos);

		aniTimeMachineImage = AnimationPlay.CreateAnimationPlay(playObjectRootPanel, BF2FilePath.BUILTIN+"SHOP/TIMEMACHINE_DOG/TIMEMACHINE_DOG_SPEECH.ANI", 0);
		// Playing the animation only once lets it end, and the end fires playEndDelegate
		// (deleTimeMachineImageEnd), which drives the tutorial flow.
		aniTimeMachineImage.SetMaxLoopCnt(1);
		
		// The message is a child of the animation's "WORD" track, so it moves with the speech
		// bubble.
		txtTimeMachineMessage = SETextMesh_Play.CreateTextMeshPlay(aniTimeMachineImage.GetAniTrackPlayObjectBaseForName("WORD"), 406030240);
		txtTimeMachineMessage.SetPosition(-24, 0);
		txtTimeMachineMessage.SetCenterAlignment();
		
		aniTimeMachineImage.playEndDelegate = deleTimeMachineImageEnd;

		txtTouchPlz = SETextMesh_Play.CreateTextMeshPlay(playObjectRootPanel, 406020030);
		txtTouchPlz.SetPosition(0, BF2Screen.center.y-24);
		txtTouchPlz.SetCenterAlignment();
		txtTouchPlz.SetColor(new Color(0.8f, 0.8f, 0.8f, 1f));
		// The prompt starts hidden. FixedUpdate only advances the blink while its GameObject is
		// active.
		txtTouchPlz.gameObject.SetActive(false);

		blinkTouchPlz = new PlayObjectBlink(txtTouchPlz, 0.5f, new Color(1f, 1f, 1f, 1f));
		
		playObjectRootPanel.UpdateAnimationRecursively();
		
		PlayObjectTransitionColor.CreateTransitionFadeIn(playObjectRootPanel, 1.0f, null);
	}

	public void ShowSpeech(uint tableID)
	{
		ShowSpeech(tableID, null);
	}
	/// <summary>
	/// Replays animation 0 from the start and replaces any earlier speech-end callback. That
	/// callback runs when animation 0 finishes.
	/// </summary>
	public void ShowSpeech(uint tableID, delegateClickButton deleSpeechEnd_)
	{
		txtTimeMachineMessage.Active();
		aniTimeMachineImage.SetAnimation(0);
		aniTimeMachineImage.SetMaxLoopCnt(1);
		aniTimeMachineImage.bEndAnimation = false;
		
		txtTimeMachineMessage.textMesh.SetTable(tableID, -1);	
		
		deleSpeechEnd = deleSpeechEnd_;
	}
	private delegateClickButton deleSpeechEnd = null;
	
	public bool bIsSpeech()
	{
		return txtTimeMachineMessage.IsActive();
	}
	
	/// <summary>
	/// Plays animation 1. The text is only deactivated, and the callback only runs, when that
	/// animation ends.
	/// </summary>
	public void HideSpeech(delegateClickButton deleSpeechHideEnd_)
	{
		// 말풍선이 열려있는 경우에만 처리.
		if (txtTimeMachineMessage.IsActive() == false)
			return;
			
		aniTimeMachineImage.SetAnimation(1);
		aniTimeMachineImage.SetMaxLoopCnt(1);
		aniTimeMachineImage.bEndAnimation = false;
		
		deleSpeechHideEnd = deleSpeechHideEnd_;
	}
	private delegateClickButton deleSpeechHideEnd = null;
	
	void deleTimeMachineImageEnd(PlayObjectBase obj)
	{
		if (obj == aniTimeMachineImage)
		{
			// This check runs first, so while the state is TUTORIAL_START, the end of any
			// animation starts the greeting instead of running the speech callbacks.
			if (GUIAncientMakeBait_TutorialState_Base.enStateType == TUTORIAL_ANCIENT_MAKEBAIT_STATE.TUTORIAL_START)
			{
				// 처음이 인사하는 것으로 시작됨.
				SetActionState(new GUIAncientMakeBait_TutorialState_Greeting());
				OnTouchPlz();
			}
			else if (aniTimeMachineImage.CurrAniIdx == 0)
			{
				// 대사쓰고 있는 중이었다면...
				if (deleSpeechEnd != null)
					deleSpeechEnd();
			}
			else if (aniTimeMachineImage.CurrAniIdx == 1)
			{
				// 대사가 숨겨지고 있으면...
				txtTimeMachineMessage.InActive();
				
				if (deleSpeechHideEnd != null)
					deleSpeechHideEnd();
			}
		}
	}
	
	// --------------------------------------------------------------	// InputControl
	// 화면 터치시작
	private bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		
		// With no state installed, the handler returns true.
		if (actionStateBase != null)
			return actionStateBase.TouchBegin(vLTPos, touch);
			
		return true;
	}

	void FixedUpdate()
	{
		if (actionStateBase != null)
			actionStateBase.FixedUpdate();
		
		if (txtTouchPlz != null && txtTouchPlz.gameObject.activeSelf)
		{
			blinkTouchPlz.FixedUpdate();
		}
	}
	
	/// <summary>
	/// The state is cleared before the end delegate runs, so no later touch or update reaches the
	/// old state. The GameObject is only destroyed after the one-second fade-out finishes.
	/// </summary>
	public void DestroyTutorial()
	{
		if (txtTouchPlz != null)
		{
			txtTouchPlz.Destroy();
			txtTouchPlz = null;
		}
		
		actionStateBase = null;
		if (deleAncientMakeBaitTutorialEnd != null)
			deleAncientMakeBaitTutorialEnd();
	
		PlayObjectTransitionColor.CreateTransitionFadeOut(playObjectRootPanel, 1.0f, deleTutorialEnd);

	}
	void deleTutorialEnd(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		// DestroyImmediate runs OnDestroy at once, which finishes the cleanup.
		Object.DestroyImmediate(gameObject);
	}
	
	
	void OnDestroy()
	{
		// When the application is quitting, all cleanup is skipped, including the input
		// registration and the static state.
		if (BF2Global.bOnApplicationQuit == true)
			return;
		
		shared = null;

		if (playObjectRootPanel != null)
		{
			playObjectRootPanel.Destroy();
			playObjectRootPanel = null;
		}
		
		// Resets the shared static state so that a later tutorial begins from NONE.
		GUIAncientMakeBait_TutorialState_Base.enStateType = TUTORIAL_ANCIENT_MAKEBAIT_STATE.NONE;

		
				
		InputControl.shared.DEL_DelegateMethod(-69987);
		
	}
}
