/*
 * Runs the aquarium tutorial as a state machine with a guide image and a speech bubble. Awake
 * always publishes the static shared instance. Outside tutorial mode it disables the component; in
 * tutorial mode it builds the UI and registers TouchBegin under id 401. Init_UIs fades the root
 * panel in and then enters the greeting state. From there, SetActionState switches states, and
 * touches and FixedUpdate are forwarded to the current state. DestroyTutorial clears the minigame
 * layer, fades the panel out and restores the normal aquarium UI.
 */
using UnityEngine;
using ElmeMex.Game.BigFish2;

public class AquariumTutorial : MonoBehaviour
{
    public static AquariumTutorial shared = null;
    private GUIAquariumTutorialState_Base actionStateBase;
    public PlayObjectPanel playObjectRootPanel;
    private AnimationPlay aniTobyImage;
    private PlayObjectBase tobyImageWord;
    public GUIGlobalSpeech guiTobySpeech;
    private float fSpeechShowTime;
    public SETextMesh_Play txtTouchPlz;
    public PlayObjectBlink blinkTouchPlz;

    public void UpdateTobySpeechAquariumEditorUI()
    {
        // The editor UI shows the bubble at scale 0.8 and the normal aquarium UI at 1.0. Each call
        // then runs UpdateAnimationRecursively on the bubble's panel.
        guiTobySpeech.GetPanelScaleClip().SetScale(0.8f);
        guiTobySpeech.GetPanelScaleClip().UpdateAnimationRecursively();
    }

    public void UpdateTobySpeechAquariumUI()
    {
        guiTobySpeech.GetPanelScaleClip().SetScale(1.0f);
        guiTobySpeech.GetPanelScaleClip().UpdateAnimationRecursively();
    }

    void Awake()
    {
        AquariumTutorial.shared = this;

        // Outside tutorial mode, shared still points here but Init_UIs never runs, so the UI
        // fields stay null.
        if (AquariumPlay.bTutorialMode == false)
        {
            this.enabled = false;
            return;
        }

        //OS 1.1 아쿠아리움 튜토리얼에서 업적보상을 받을수 있도록 개방 (GUIAchievementReward 컴포넌트 추가)
        this.gameObject.AddComponent<GUIAchievementReward>();

        Init_UIs();
        InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, 401);
    }

	public void SetActionState(GUIAquariumTutorialState_Base actionStateBase_)
    {
        // The old state receives StateOff before the new one receives StateOn. The new state must
        // not be null.
        if (actionStateBase != null)
            actionStateBase.StateOff();

        actionStateBase = actionStateBase_;
        actionStateBase.StateOn();
    }

    public bool bIsTutorialInventoryItemSetOK()
    {
        // Returns true only while the static state type is ITEMOBJECT_EDIT and the current state
        // has recorded both a touch begin and a touch end on an item. The cast relies on that type
        // field matching the current state object.
        if (GUIAquariumTutorialState_Base.enStateType == TUTORIAL_STATE_TYPE.ITEMOBJECT_EDIT)
        {
            GUIAquariumTutorialState_ItemObjectEdit state = actionStateBase as GUIAquariumTutorialState_ItemObjectEdit;
            if (state.bTouchItemObjectBegin == true && state.bTouchItemObjectEnd == true)
                return true;
        }

        return false;
    }

    private void Init_UIs()
    {
        playObjectRootPanel = PlayObjectPanel.CreatePanel(PlayObjectRootGUI.shared);
        playObjectRootPanel.name = "AquariumTutorial";
        // The root panel starts with alpha 0 and is faded in at the end of this method.
        playObjectRootPanel.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));

        aniTobyImage = AnimationPlay.CreateAnimationPlay(playObjectRootPanel, BF2FilePath.BUILTIN + "UI/MINI_TOBY_SPEECH.ANI", 0);
        // A negative x scale mirrors the image horizontally.
        aniTobyImage.SetScale(-1.0f, 1.0f);
        aniTobyImage.SetPosition(-30.0f, 0.0f);
        // The WORD track is hidden here, and Update hides it again whenever it becomes active.
        tobyImageWord = aniTobyImage.GetAniTrackPlayObjectBaseForName("WORD");
        tobyImageWord.InActive();

        txtTouchPlz = SETextMesh_Play.CreateTextMeshPlay(playObjectRootPanel, 406020030);
        txtTouchPlz.SetCenterAlignment();
        txtTouchPlz.SetColor(new Color(0.8f, 0.8f, 0.8f, 1.0f));
        // The touch prompt starts hidden, and FixedUpdate drives its blink only while it is
        // active.
        txtTouchPlz.gameObject.SetActive(false);

		blinkTouchPlz = new PlayObjectBlink(txtTouchPlz, 0.5f, new Color(1.0f, 1.0f, 1.0f, 1.0f));

        guiTobySpeech = new GUIGlobalSpeech(560.0f, 120f);
        guiTobySpeech.Set(enGUI_GLOBAL_SPEECH_TYPE.NORMAL, enGUI_GLOBAL_SPEECH_POINT.LEFT_UP, 0.5f);
        guiTobySpeech.TextMeshPlay.SetAnchor(TextAnchor.UpperLeft);
        guiTobySpeech.SetPosition(new Vector2(-316.0f, 212.0f));
        playObjectRootPanel.playObjectManager.InsertToLastBefore(guiTobySpeech.GetPanel());

        playObjectRootPanel.UpdateAnimationRecursively();
        // The greeting state starts only after the fade-in ends, through
        // deleAquariumTutorialStart.
        PlayObjectTransitionColor.CreateTransitionFadeIn(playObjectRootPanel, 1.0f, deleAquariumTutorialStart);
    }

    private void deleAquariumTutorialStart(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        SetActionState(new GUIAquariumTutorialState_Greeting());
    }

    public void ShowTobySpeech(uint tableID)
    {
        // The default time of 99999 counts down in UpdateTobySpeech like any other time.
        ShowTobySpeech(tableID, 99999.0f);
    }

    public void ShowTobySpeech(uint tableID, float fShowTime)
    {
        if (guiTobySpeech == null) return;

        // The timer is reset even when the same text is already showing, so repeating a call
        // extends that bubble without replaying its scale-up.
        fSpeechShowTime = fShowTime;
        if (guiTobySpeech.TextMeshPlay.GetTable() != null && guiTobySpeech.TextMeshPlay.GetTable().UIID == tableID && guiTobySpeech.GetPanel().gameObject.activeSelf == true) return;

        guiTobySpeech.TextMeshPlay.SetTable(tableID, -1);
        guiTobySpeech.GetPanelScaleClip().aniMatrix.SetIdentity();
        guiTobySpeech.UpdateTRS();
        guiTobySpeech.GetPanel().gameObject.SetActive(true);
        guiTobySpeech.Show_ScaleUP(0.5f);
    }

    public bool bIsTobySpeech()
    {
        return guiTobySpeech.bIsON();
    }

    public void HideTobySpeech()
    {
        if (guiTobySpeech == null) return;
        if (guiTobySpeech.GetPanel().gameObject.activeSelf == false) return;

        // Zeroing the timer stops UpdateTobySpeech from calling HideTobySpeech again for the same
        // bubble.
        fSpeechShowTime = 0.0f;
        guiTobySpeech.Hide_ScaleDOWN(0.5f);
    }

    private void UpdateTobySpeech()
    {
        if (guiTobySpeech != null && guiTobySpeech.GetPanel().gameObject.activeSelf == true && fSpeechShowTime > 0.0f)
        {
            // This countdown runs in FixedUpdate, where Unity's Time.deltaTime returns the fixed
            // timestep. A time of 3.0 with a 0.02 step therefore hides the bubble after 150 steps.
            fSpeechShowTime -= Time.deltaTime;
            if (fSpeechShowTime <= 0.0f)
            {
                HideTobySpeech();
            }
        }
    }

    private bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        // With no current state the touch is not passed on and false is returned.
        if (actionStateBase != null)
            return actionStateBase.TouchBegin(vLTPos, touch);

        return false;
    }

    void FixedUpdate()
    {
        if (actionStateBase != null)
            actionStateBase.FixedUpdate();

        UpdateTobySpeech();

        if (txtTouchPlz != null && txtTouchPlz.gameObject.activeSelf == true)
        {
			blinkTouchPlz.FixedUpdate();
        }
    }

    void Update()
    {
        if (tobyImageWord != null && tobyImageWord.IsActive() == true)
        {
            tobyImageWord.InActive();
        }
    }

    public void DestroyTutorial()
    {
        // Every object in the stage's MINIGAME layer is destroyed before the tutorial UI is torn
        // down.
        BF2Stage_Map_Layer layer = BF2Stage.shared.GetCurrentMap().GetStageMapLayer(BF2STAGE_LAYER.MINIGAME);
        layer.stageTransform.playObjectManager.DestroyAllObject(false);

        // The fields are nulled so that the null checks in FixedUpdate and the speech methods skip
        // them. The root panel is destroyed only after the fade-out, in deleAquariumTutorialEnd.
        guiTobySpeech = null;
        txtTouchPlz.Destroy();
        txtTouchPlz = null;
        PlayObjectTransitionColor.CreateTransitionFadeOut(playObjectRootPanel, 1.0f, deleAquariumTutorialEnd);

        AquariumPlay.shared.SetAquariumItemAllActivate(true);
        AquariumPlay.shared.AquariumUIShared.SetActiveAquariumUIPushStateButtons();
        AquariumPlay.shared.TempItemRemove();
    }

    private void deleAquariumTutorialEnd(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        playObjectRootPanel.Destroy();
    }

    void OnDestroy()
    {
        // During application quit, shared and the input registration 401 are left unchanged.
        if (BF2Global.bOnApplicationQuit == true) return;
        AquariumTutorial.shared = null;
        InputControl.shared.DEL_DelegateMethod(401);
    }
}
