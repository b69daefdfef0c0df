/*
 * Builds and runs a tutorial overlay for the gacha screen on its own GameObject. Show creates the
 * component, and Awake immediately publishes the static instance, builds a panel that fades in,
 * and registers a touch handler on the GACHA_TUTORIAL input layer. Touches and fixed steps are
 * forwarded to whichever state object SetActionState installed. Speech is paced by the speech
 * animation's end callback: animation 0 shows a message and animation 1 hides it, and the first
 * end while the state type is NONE starts the Greeting state. DestroyTutorial fires the end
 * callback and fades out, and OnDestroy resets the shared static state.
 */
using UnityEngine;

public class GACHATutorial : MonoBehaviour {
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; GUIGachaMachine reaches the running tutorial through
	/// it to tear it down.
	/// </summary>
	public static GACHATutorial shared = null;
	
	private GUIGACHA_TutorialState_Base actionStateBase = null;
	
	public PlayObjectPanel playObjectRootPanel = null;
	
	private AnimationPlay aniGACHAImage = null;
	private SETextMesh_Play txtGACHAMessage = null;
	public SETextMesh_Play txtTouchPlz = null;
	public PlayObjectBlink blinkTouchPlz = null;
	
	private delegateClickButton deleGACHATutorialEnd = null;
	private delegateClickButton deleSpeechEnd = null;
	private delegateClickButton deleSpeechHideEnd = null;
	
	/// <summary>
	/// Returns false once DestroyTutorial has destroyed and nulled the prompt.
	/// </summary>
	public bool IsTouchPlz()
	{
		if(txtTouchPlz != null)
		{
			return txtTouchPlz.IsActive();
		}
		return false;
	}
	
	public void OnTouchPlz()
	{
		if(txtTouchPlz != null)
		{
			txtTouchPlz.Active();
		}
	}
	
	public void OffTouchPlz()
	{
		if(txtTouchPlz != null)
		{
			txtTouchPlz.InActive();
		}
	}
	
	public void ShowStrengthenROBOT()
	{
		if(aniGACHAImage != null)
		{
			aniGACHAImage.Active();
		}
	}
	
	public void HideStrengthenROBOT()
	{
		if(aniGACHAImage != null)
		{
			aniGACHAImage.InActive();
		}
	}
	
	/// <summary>
	/// AddComponent runs Awake at once, so the UI is built and input is registered before the end
	/// callback is stored; that callback only runs from DestroyTutorial.
	/// </summary>
	public static GACHATutorial Show(delegateClickButton deleGACHATutorialEnd_)
	{
		GameObject go = new GameObject("GACHATutorial");
		GACHATutorial script = go.AddComponent<GACHATutorial>();
		script.deleGACHATutorialEnd = deleGACHATutorialEnd_;
		
		return script;
	}
	
	private void Awake()
	{
		GACHATutorial.shared = this;	//이 클래스는 new 생성 되어서는 안된다.
		
		Init_UIs();
		
		InputControl.shared.ADD_DelegateMethod(
			new DelegateMethod_TouchBegin(TouchBegin), 	
			null, 	
			null,	
			(int)enINPUT_LAYER.GACHA_TUTORIAL);
	}
	
	/// <summary>
	/// The outgoing state gets StateOff before the new one gets StateOn, so two states are never on
	/// together.
	/// </summary>
	public void SetActionState(GUIGACHA_TutorialState_Base actionStateBase_)
	{
		if(actionStateBase != null)
		{
			actionStateBase.StateOff();
		}
		
		actionStateBase = actionStateBase_;
		actionStateBase.StateOn();
	}
	
	private void Init_UIs()
	{
		playObjectRootPanel = PlayObjectPanel.CreatePanel(PlayObjectRootGUI.shared);
		playObjectRootPanel.name = "GACHATutorial";
		// The panel starts fully transparent; the fade-in at the end of Init_UIs brings it up over
		// one second.
		playObjectRootPanel.SetColor(new Color(1, 1, 1, 0));
		
		aniGACHAImage = AnimationPlay.CreateAnimationPlay(playObjectRootPanel, BF2FilePath.BUILTIN_SHOP + "GACHA_ROBOT/GACHA_SPEECH.ANI", 0);	
		aniGACHAImage.SetMaxLoopCnt(1);
		
		// The message is attached to the animation track named "WORD", so it moves with that
		// track.
		txtGACHAMessage = SETextMesh_Play.CreateTextMeshPlay(aniGACHAImage.GetAniTrackPlayObjectBaseForName("WORD"), 406030180u);
		txtGACHAMessage.SetPosition(-24, 0);		
		txtGACHAMessage.SetCenterAlignment();
		
		// Every end of the speech animation, including the first automatic play, lands in
		// deleGACHAImageEnd.
		aniGACHAImage.playEndDelegate = deleGACHAImageEnd;


		txtTouchPlz = SETextMesh_Play.CreateTextMeshPlay(playObjectRootPanel, 406020030u);
		txtTouchPlz.SetPosition(0, BF2Screen.center.y - 24);
		txtTouchPlz.SetCenterAlignment();
		txtTouchPlz.SetColor(new Color(0.8f, 0.8f, 0.8f, 1));
		// Hidden until OnTouchPlz; FixedUpdate only advances the blink while it is active.
		txtTouchPlz.gameObject.SetActive(false);
		
		blinkTouchPlz = new PlayObjectBlink(txtTouchPlz, 0.5f, new Color(1, 1, 1, 1));
		
		playObjectRootPanel.UpdateAnimationRecursively();
		
		PlayObjectTransitionColor.CreateTransitionFadeIn(playObjectRootPanel, 1f, null);
		
	}
	
	public void ShowSpeech(uint tableID)
	{
		ShowSpeech(tableID, null);
	}
	
	/// <summary>
	/// Restarts animation 0 for one loop with bEndAnimation cleared so its end fires again with
	/// CurrAniIdx 0, which calls deleSpeechEnd_. A later call replaces any earlier callback.
	/// </summary>
	public void ShowSpeech(uint tableID, delegateClickButton deleSpeechEnd_)
	{
		txtGACHAMessage.Active();
		
		aniGACHAImage.SetAnimation(0);
		aniGACHAImage.SetMaxLoopCnt(1);
		aniGACHAImage.bEndAnimation = false;

		txtGACHAMessage.textMesh.SetTable(tableID, -1);

		deleSpeechEnd = deleSpeechEnd_;
	}
	
	public bool bIsSpeech()
	{
		return txtGACHAMessage.IsActive();
	}
	
	/// <summary>
	/// When no message is showing, this returns before storing the callback, so deleSpeechHideEnd_
	/// is never called in that case.
	/// </summary>
	public void HideSpeech(delegateClickButton deleSpeechHideEnd_)
	{
		if(txtGACHAMessage.IsActive() == false)
			return;
		
		aniGACHAImage.SetAnimation(1);
		aniGACHAImage.SetMaxLoopCnt(1);
		aniGACHAImage.bEndAnimation = false;

		deleSpeechHideEnd = deleSpeechHideEnd_;
	}
	
	
	private void deleGACHAImageEnd(PlayObjectBase obj)
	{
		if(obj == aniGACHAImage)
		{
			// The first end, before any state, moves to the Greeting state instead of firing the
			// speech callbacks.
			if(GUIGACHA_TutorialState_Base.enStateType == TUTORIAL_GACHA_STATE.NONE)
			{
				SetActionState(new GUIGACHA_TutorialState_Greeting());
				
				OnTouchPlz();	
			}
			else 
			if(aniGACHAImage.CurrAniIdx == 0)
			{
				if(deleSpeechEnd != null) deleSpeechEnd();
			}
			else 
			if(aniGACHAImage.CurrAniIdx == 1)
			{
				txtGACHAMessage.InActive();
				
				if(deleSpeechHideEnd != null) deleSpeechHideEnd();
			}
		}
	}
	
	/// <summary>
	/// With no state installed, the touch is answered with true; otherwise the state's answer is
	/// passed back to InputControl.
	/// </summary>
	bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		if(actionStateBase != null)
		{
			return actionStateBase.TouchBegin(vLTPos, touch);
		}
		
		return true;
	}
	private void FixedUpdate()
	{
		if(actionStateBase != null)
		{
			actionStateBase.FixedUpdate();
		}
		
		if(txtTouchPlz != null && txtTouchPlz.gameObject.activeSelf == true)
		{
			blinkTouchPlz.FixedUpdate();
		}
	}
	
	/// <summary>
	/// Clearing the state first stops TouchBegin and FixedUpdate from forwarding during the
	/// fade-out; the GameObject is only destroyed when the fade finishes, through deleTutorialEnd.
	/// </summary>
	public void DestroyTutorial()
	{
		if(txtTouchPlz != null) 
		{
			txtTouchPlz.Destroy();
			txtTouchPlz = null;
		}
		
		actionStateBase = null;

		if(deleGACHATutorialEnd != null)
		{
			deleGACHATutorialEnd();
		}
		
		PlayObjectTransitionColor.CreateTransitionFadeOut(playObjectRootPanel, 1f, deleTutorialEnd);
	}
	
	private void deleTutorialEnd(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		DestroyImmediate(gameObject);
	}
	
	private void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit) { return; }

		GACHATutorial.shared = null;
		
		if(playObjectRootPanel != null)	
		{
			playObjectRootPanel.Destroy();
			playObjectRootPanel = null;
		}
		
		// Resetting to NONE makes the next tutorial instance treat its first animation end as the
		// start of Greeting again.
		GUIGACHA_TutorialState_Base.enStateType = TUTORIAL_GACHA_STATE.NONE;
		
		InputControl.shared.DEL_DelegateMethod((int)enINPUT_LAYER.GACHA_TUTORIAL);
	}
}
