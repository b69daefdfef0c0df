/*
 * Runs a tutorial overlay with a talking character animation and a blinking "touch" prompt, fading
 * in when created. Awake builds the UI and registers a touch handler under a fixed id that
 * OnDestroy uses again to remove it. Touches and fixed updates are passed to the current state
 * object set through SetActionState. When the character animation ends while the shared state type
 * is NONE, the greeting state starts. Later endings call the speech-end or hide-end delegates.
 * DestroyTutorial fades out and then destroys the object, and OnDestroy resets the state type to
 * NONE.
 */
using UnityEngine;

public class TimeMachineTutorial : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; GUITimeMachine uses it to tear the tutorial down.
    /// </summary>
    public static TimeMachineTutorial shared = null;

    private GUITimeMachine_TutorialState_Base actionStateBase;

    public PlayObjectPanel playObjectRootPanel;
	private AnimationPlay aniTimeMachineImage;
	private SETextMesh_Play txtTimeMachineMessage;

    public SETextMesh_Play txtTouchPlz;
    public PlayObjectBlink blinkTouchPlz;

	private delegateClickButton deleTimeMachineTutorialEnd;
	private delegateClickButton deleSpeechEnd;
	private delegateClickButton deleSpeechHideEnd;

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

    /// <summary>
    /// AddComponent runs Awake right away on the new active object, so the UI and touch handler
    /// exist before the end delegate is stored.
    /// </summary>
    static public TimeMachineTutorial Show(delegateClickButton deleTimeMachineTutorialEnd_)
    {
        GameObject objGUITimeMachineTutorial = new GameObject("TimeMachineTutorial");
        TimeMachineTutorial guiTimeMachineTutorial = objGUITimeMachineTutorial.AddComponent<TimeMachineTutorial>();
        guiTimeMachineTutorial.deleTimeMachineTutorialEnd = deleTimeMachineTutorialEnd_;

        return guiTimeMachineTutorial;
    }

    void Awake()
    {
        shared = this;

        Init_UIs();

        // The id -69988 is the same one passed to DEL_DelegateMethod in OnDestroy.
        InputControl.shared.ADD_DelegateMethod(this.TouchBegin, null, null, -69988);

    }

    /// <summary>
    /// The old state is switched off before the new one; the argument must not be null because
    /// StateOn is called on it.
    /// </summary>
    public void SetActionState(GUITimeMachine_TutorialState_Base actionStateBase_)
    {
        if (actionStateBase != null)
        {
            actionStateBase.StateOff();
        }

        actionStateBase = actionStateBase_;
        actionStateBase.StateOn();
    }


    void Init_UIs()
    {
        PlayObjectBase parentBase = BF2Global.shared.GetCurrentGUICustum();
        Vector2 centerPos = Vector2.zero;
        // Centers the panel only when the parent is not the GUI root.
        if (parentBase != PlayObjectRootGUI.shared)
            centerPos = BF2Screen.center;

        playObjectRootPanel = PlayObjectPanel.CreatePanel(parentBase);
        playObjectRootPanel.name = "TimeMachineTutorial";
        // Starts fully transparent, and the fade-in at the end of Init_UIs brings it in over one
        // second.
        playObjectRootPanel.SetColor(new Color(1f, 1f, 1f, 0f));
        playObjectRootPanel.SetPosition(centerPos);


        aniTimeMachineImage = AnimationPlay.CreateAnimationPlay(playObjectRootPanel, BF2FilePath.BUILTIN_SHOP + "TIMEMACHINE_DOG/TIMEMACHINE_DOG_SPEECH.ANI", 0);
		aniTimeMachineImage.SetMaxLoopCnt(1);

		txtTimeMachineMessage = SETextMesh_Play.CreateTextMeshPlay(aniTimeMachineImage.GetAniTrackPlayObjectBaseForName("WORD"), 406030210);
		txtTimeMachineMessage.SetPosition(-24, 0);
		txtTimeMachineMessage.SetCenterAlignment();

		aniTimeMachineImage.playEndDelegate = deleTimeMachineImageEnd;

		txtTouchPlz = SETextMesh_Play.CreateTextMeshPlay(playObjectRootPanel, 406020030);
        txtTouchPlz.SetPosition(0f, BF2Screen.center.y - 24);
        txtTouchPlz.SetCenterAlignment();
        txtTouchPlz.SetColor(new Color(0.8f, 0.8f, 0.8f, 1f));
        // The prompt starts hidden; FixedUpdate blinks it only while its GameObject is active.
        txtTouchPlz.gameObject.SetActive(false);

        blinkTouchPlz = new PlayObjectBlink(txtTouchPlz, 0.5f, new Color(1f, 1f, 1f, 1.0f));

        playObjectRootPanel.UpdateAnimationRecursively();

        PlayObjectTransitionColor.CreateTransitionFadeIn(playObjectRootPanel, 1f);

    }

	public void ShowSpeech(uint tableID)
	{
		ShowSpeech(tableID, null);
	}
	
	/// <summary>
	/// Restarts animation 0 once and stores the delegate that deleTimeMachineImageEnd calls when it
	/// ends.
	/// </summary>
	public void ShowSpeech(uint tableID, delegateClickButton deleSpeechEnd_)
	{
		txtTimeMachineMessage.Active();

		aniTimeMachineImage.SetAnimation(0);
		aniTimeMachineImage.SetMaxLoopCnt(1);
		aniTimeMachineImage.bEndAnimation = false;

		txtTimeMachineMessage.textMesh.SetTable(tableID);
		deleSpeechEnd = deleSpeechEnd_;
	}

	public bool bIsSpeech()
	{
		return txtTimeMachineMessage.IsActive();
	}

	/// <summary>
	/// Does nothing when no speech is showing; otherwise plays animation 1, whose end hides the
	/// text.
	/// </summary>
	public void HideSpeech(delegateClickButton deleSpeechHideEnd_)
	{
		if (txtTimeMachineMessage.IsActive() == false)
			return;

		aniTimeMachineImage.SetAnimation(1);
		aniTimeMachineImage.SetMaxLoopCnt(1);
		aniTimeMachineImage.bEndAnimation = false;

		deleSpeechHideEnd = deleSpeechHideEnd_;
	}

	void deleTimeMachineImageEnd(PlayObjectBase obj)
	{
		if (obj == aniTimeMachineImage)
		{
			// A NONE state type means the tutorial has just started, so the greeting state begins
			// and the prompt is shown.
			if (GUITimeMachine_TutorialState_Base.enStateType == TUTORIAL_TIMEMACHINE_STATE.NONE)
			{
				// Init Tutorial
				SetActionState(new GUITimeMachine_TutorialState_Greeting());
				OnTouchPlz();
			}
			else
			{
				if (aniTimeMachineImage.CurrAniIdx == 0)
				{
					if (deleSpeechEnd != null)
						deleSpeechEnd();
				}
				else if (aniTimeMachineImage.CurrAniIdx == 1)
				{
					txtTimeMachineMessage.InActive();
					if (deleSpeechHideEnd != null)
						deleSpeechHideEnd();
				}

			}
		}
	}

    bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        if (actionStateBase != null)
            return actionStateBase.TouchBegin(vLTPos, touch);
        else
            return true;

    }

    void FixedUpdate()
    {
        if (actionStateBase != null)
            actionStateBase.FixedUpdate();

		if (txtTouchPlz != null && (txtTouchPlz.gameObject.activeSelf == true))
		{
			blinkTouchPlz.FixedUpdate();
		}
    }

	/// <summary>
	/// Destroys the prompt, drops the state, calls the end delegate, then fades out;
	/// deleTutorialEnd destroys the object after the fade.
	/// </summary>
	public void DestroyTutorial()
	{
        if (txtTouchPlz != null)
        {
            txtTouchPlz.Destroy();
            txtTouchPlz = null;
        }

        actionStateBase = null;

        if (this.deleTimeMachineTutorialEnd != null)
            this.deleTimeMachineTutorialEnd();

		PlayObjectTransitionColor.CreateTransitionFadeOut(playObjectRootPanel, 1.0f, deleTutorialEnd);

	}

    void deleTutorialEnd(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        GameObject.DestroyImmediate(gameObject);
    }

    void OnDestroy()
    {
        if (BF2Global.bOnApplicationQuit)
            return;

        shared = null;

        if (playObjectRootPanel != null)
        {
            playObjectRootPanel.Destroy();
            playObjectRootPanel = null;
        }

        // Reset so the next tutorial starts again from the greeting.
        GUITimeMachine_TutorialState_Base.enStateType = TUTORIAL_TIMEMACHINE_STATE.NONE;

        InputControl.shared.DEL_DelegateMethod(-69988);
    }
}
