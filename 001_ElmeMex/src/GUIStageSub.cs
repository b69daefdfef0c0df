/*
 * Holds a chain of tutorial steps for the fishing stage, each an ActionStepStateBase with StateOn,
 * StateOff, FixedUpdate and TouchBegin. Most steps start a ProAssistant speech and move on by
 * polling ProAssistant.IsSpeechON each tick, so the end of a speech paces the tutorial. A step
 * passes control by calling GUIStageTutorial.shared.SetActionState with a new instance: StaminaUI
 * leads to GoodUI, then BadUI, then WaitingBite; TensionUI leads to LineBreak, then
 * FishingControl, then Reeling. The three UI steps keep their help bubbles in public static
 * fields, and ExplainLineBreak later hides and destroys them. GUIStageTutorial.shared.textTouchPlz
 * is the shared "touch" prompt that several steps show after a delay and hide on touch.
 */
using System;
using UnityEngine;

/// <summary>
/// Opening dialog step. On entry it shows a yes/no dialog; Yes moves on to casting practice, and No
/// opens a second dialog that either goes to the easy guide or leaves tutorial mode.
/// </summary>
public class GUITutorialActionState_Dialog_Continue : ActionStepStateBase
{
    public GUITutorialActionState_Dialog_Continue()
    {
    }

    /// <summary>
    /// Left empty, because this step changes only through the dialog delegates below.
    /// </summary>
    public override void FixedUpdate()
    {
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
    }

    /// <summary>
    /// Yes button of the first dialog. It replaces this step with
    /// GUITutorialActionState_CastingTarget; like every delegate in this class, it returns true to
    /// the dialog.
    /// </summary>
    private bool DelegateMethod_Dialog_Yes()
    {
        GUIStageTutorial.shared.SetActionState(new GUITutorialActionState_CastingTarget()); 
        return true;
    }

    /// <summary>
    /// Leaves the tutorial while staying on the stage. It clears bTutorialMode, removes the
    /// GUIStageTutorial component at once with DestroyImmediate instead of at the end of the frame,
    /// and then adds GUIPopupFishingPlayInfo to the same GameObject.
    /// </summary>
    private bool DelegateMethod_Dialog_EasyGuide_No()
    {
        StageManager.shared.bTutorialMode = false;
        UnityEngine.Object.DestroyImmediate(GUIStageCustum.shared.gameObject.GetComponent<GUIStageTutorial>());
        GUIStageCustum.shared.gameObject.AddComponent<GUIPopupFishingPlayInfo>();
        return true;
    }

    /// <summary>
    /// No button of the first dialog. It opens a second yes/no dialog whose Yes runs GotoEasyGuide
    /// and whose No runs DelegateMethod_Dialog_EasyGuide_No, so declining twice exits the tutorial.
    /// </summary>
    private bool DelegateMethod_Dialog_No()
    {
        GUIGlobalDialog globalDialog = GUIGlobalDialog.Create_YesNo(GotoEasyGuide, DelegateMethod_Dialog_EasyGuide_No);
        string buttonText = null;
        // The text fills placeholder 0 of string 406070070 with a coin amount; SIMULATION reads
        // achievement 701010022, and every other mode reads 701010021.
        if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION)
        {
            buttonText = BF2Table.shared.GetElement_STRING(406070070).AppendFormat(0, BF2Table.shared.GetElement_ACHIEVEMENT(701010022).coin);
        }
        else
        {
            buttonText = BF2Table.shared.GetElement_STRING(406070070).AppendFormat(0, BF2Table.shared.GetElement_ACHIEVEMENT(701010021).coin);
        }
        globalDialog.Show(406070070, buttonText);
        return true;
    }

    /// <summary>
    /// Sets one of two static GUITutorialMain flags by play mode: SIMULATION sets
    /// bGuideToSimulation, and any other mode sets bGuideToArcade. It then asks
    /// BF2SceneAssetBundlePrepare to check, and if needed download, the TUTORIAL scene bundle.
    /// </summary>
    private bool GotoEasyGuide()
    {
        if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION)
        {
            GUITutorialMain.bGuideToSimulation = true;
        }
        else
        {
            GUITutorialMain.bGuideToArcade = true;
        }
        BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.TUTORIAL);
        return true;
    }
    #region implemented abstract members of ActionStepStateBase

    /// <summary>
    /// Both branches wire the same Yes/No delegates, but the string ids swap roles. SIMULATION
    /// formats 406070010 with the coin of achievement 701010010 and passes 406070020 to Show; other
    /// modes format 406070020 with achievement 701010020 and pass 406070010.
    /// </summary>
    public override void StateOn()
    {
        if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION)
        {
            GUIGlobalDialog globalDialog = GUIGlobalDialog.Create_YesNo(DelegateMethod_Dialog_Yes, DelegateMethod_Dialog_No);
            string buttonText = BF2Table.shared.GetElement_STRING(406070010).AppendFormat(0, BF2Table.shared.GetElement_ACHIEVEMENT(701010010).coin);
            globalDialog.Show(406070020, buttonText);
        }
        else
        {
            GUIGlobalDialog globalDialog = GUIGlobalDialog.Create_YesNo(DelegateMethod_Dialog_Yes, DelegateMethod_Dialog_No);
            string buttonText = BF2Table.shared.GetElement_STRING(406070020).AppendFormat(0, BF2Table.shared.GetElement_ACHIEVEMENT(701010020).coin);
            globalDialog.Show(406070010, buttonText);
        }
    }

    public override void StateOff()
    {
    }

    #endregion

    #region implemented abstract members of ActionStepStateBase
    /// <summary>
    /// Ignores touches and returns true; the state only moves through the dialog callbacks.
    /// </summary>
    public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        return true;
    }
    #endregion
}

/// <summary>
/// Explains the "bad" gauge. StateOn speaks 407120112, blinks the bad gauge and shows a help
/// bubble. Touching after the prompt appears ends the speech, and once the blink is back to its
/// original colour the step moves to WaitingBite.
/// </summary>
public class GUITutorialActionState_ExplainBadUI : ActionStepStateBase
{
    /// <summary>
    /// Seconds accumulated since StateOn. A touch sets it to -99999, so the prompt cannot reappear
    /// within this step.
    /// </summary>
    private float fShowTime;
    private PlayObjectBlink blink;
    /// <summary>
    /// Static so that ExplainLineBreak can hide and destroy it later; StateOff here leaves the
    /// bubble on screen.
    /// </summary>
    public static GUIGlobalSpeech speech;

    public GUITutorialActionState_ExplainBadUI()
    {
    }

    public override void FixedUpdate()
    {
        fShowTime += Time.deltaTime;
        // Once more than 3 s have built up, the prompt is set active on every tick until a touch
        // drives fShowTime far below zero.
        if (fShowTime > 3f)
        {
            (GUIStageTutorial.shared.textTouchPlz).gameObject.SetActive(true);
        }

        // blink is created in StateOn, so this needs StateOn to have run before the first tick.
        blink.FixedUpdate();

        // End is called on every tick while the speech is off, but the state changes only on a
        // tick where blink reports bOriginColor, so the step can linger a few ticks after the
        // speech ends.
        if (!ProAssistant.IsSpeechON())
        {
            blink.End();
            if (blink.bOriginColor)
            {
                GUIStageTutorial.shared.SetActionState(new GUITutorialActionState_WaitingBite());
            }
        }
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
    }

    #region implemented abstract members of ActionStepStateBase
    public override void StateOn()
    {
        ProAssistant.Speech(407120112, 99999);
        // Blinks the parent play object of the bad gauge sprite, using a 0.1f period argument and
        // mid-grey.
        blink = new PlayObjectBlink(GUIFishingGaugeBad.shared.sprGauge.parentPlayObject, 0.1f, new Color(0.5f, 0.5f, 0.5f, 1.0f));
        speech = new GUIGlobalSpeech();
        // SIMULATION anchors the bubble TOP_LEFT at (555, 76) with 0.5f; other modes anchor it
        // TOP_RIGHT at (705, 76) with the same 0.5f.
        if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION)
        {
            speech.Set(enGUI_GLOBAL_SPEECH_TYPE.HELP, enGUI_GLOBAL_SPEECH_POINT.TOP_LEFT, 0.5f);
            speech.SetPosition(new Vector2(555f, 76f));
        }
        else
        {
            speech.Set(enGUI_GLOBAL_SPEECH_TYPE.HELP, enGUI_GLOBAL_SPEECH_POINT.TOP_RIGHT, 0.5f);
            speech.SetPosition(new Vector2(705f, 76f));
        }
        speech.TextMeshPlay.SetTable(406030070);
        speech.TextMeshPlay.SetAlignment(TextAlignment.Center);
        speech.UpdateTRS();
        // The panel goes to the end of the stage's playObjectManager list before Show_ScaleUP
        // starts its animation.
        GUIStageCustum.shared.playObjectManager.InsertToLast(speech.GetPanel());
        speech.Show_ScaleUP(1.0f);
    }

    public override void StateOff()
    {
    }
    #endregion

    #region implemented abstract members of ActionStepStateBase

    /// <summary>
    /// Touches count only while the prompt is visible and the speech still runs, so touches in the
    /// first 3 s are ignored. On a counted touch it hides the speech, which lets the next
    /// FixedUpdate start ending the blink.
    /// </summary>
    public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        if ((GUIStageTutorial.shared.textTouchPlz).gameObject.activeSelf && ProAssistant.IsSpeechON())
        {
            ProAssistant.HideSpeech();
            (GUIStageTutorial.shared.textTouchPlz).gameObject.SetActive(false);
            fShowTime = -99999f;
        }
        return true;
    }
    #endregion
}

/// <summary>
/// Casting-UI explanation used outside arcade. StateOn fades in four help bubbles. After 2.5 s,
/// FixedUpdate steps through three speeches while blinking the casting gauge and then the
/// water-depth display. At the last step the casting button is armed, and a press on it moves the
/// tutorial to CastingGauge.
/// </summary>
public class GUITutorialActionState_ExplainCastingUI : ActionStepStateBase
{
    /// <summary>
    /// Static handle to the live instance. It is set in StateOn and cleared in both StateOff and
    /// OnDestroy.
    /// </summary>
    public static GUITutorialActionState_ExplainCastingUI shared;
    private float fShowTime;
    private PlayObjectBlink blink_Gauge;
    private PlayObjectBlink blink_WaterDepth;

    /// <summary>
    /// Speech ids in the order they are spoken, indexed by tableIndex.
    /// </summary>
    private uint[] tableUIExplain = new uint[]
    {
      407120030,
      407120040,
      407120050
    };

    /// <summary>
    /// -1 means nothing has been spoken yet; the first increment in FixedUpdate makes it 0.
    /// </summary>
    private int tableIndex = -1;
    private GUIGlobalSpeech speech_acc = new GUIGlobalSpeech();
    private GUIGlobalSpeech speech_Cursor = new GUIGlobalSpeech();
    private GUIGlobalSpeech speech_expectPower = new GUIGlobalSpeech();
    private GUIGlobalSpeech speech_WaterDepth = new GUIGlobalSpeech();

    public GUITutorialActionState_ExplainCastingUI()
    {
    }

    public override void FixedUpdate()
    {
        fShowTime += Time.deltaTime;
        // Nothing happens during the first 2.5 s, including blink updates.
        if (fShowTime < 2.5f)
        {
            return;
        }
        if (blink_Gauge != null)
        {
            blink_Gauge.FixedUpdate();
        }
        if (blink_WaterDepth != null)
        {
            blink_WaterDepth.FixedUpdate();
        }

        // Each time the speech is off, the index advances. At 0 it starts the gauge blink and
        // speaks 407120030 with 5. At 1 it ends the gauge blink, starts the depth blink and speaks
        // 407120040 with 5. At 2 it arms the guide button, ends the depth blink and speaks
        // 407120050 with 99999.
        if (!ProAssistant.IsSpeechON())
        {
            ++tableIndex;
            // Clamps at the last entry: an increment to 3 falls back to 2, so whenever that speech
            // ends, the index-2 branch runs again.
            if (tableIndex >= tableUIExplain.Length)
            {
                tableIndex = tableUIExplain.Length - 1;
            }

            if (tableIndex < tableUIExplain.Length)
            {
                if (tableIndex == 2)
                {
                    GUICastingButton.shared.SetGuideBtnActive();
                    blink_WaterDepth.End();
                    ProAssistant.Speech(tableUIExplain[tableIndex], 99999);
                }
                else if (tableIndex == 0)
                {
                    blink_Gauge = new PlayObjectBlink(GUICastingGauge.shared.aniBG, 0.5f, new Color(0.5f, 0.5f, 0.5f, 1.0f));
                    ProAssistant.Speech(tableUIExplain[tableIndex], 5);
                }
                else if (tableIndex == 1)
                {
                    blink_Gauge.End();
                    blink_WaterDepth = new PlayObjectBlink(GUIWaterDepth.shared.aniBG, 0.5f, new Color(0.4f, 0.4f, 0.4f, 1.0f));
                    ProAssistant.Speech(tableUIExplain[tableIndex], 5);
                }
            }
        }
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
    }

    #region implemented abstract members of ActionStepStateBase
    /// <summary>
    /// The three top bubbles share one pattern: HELP type, bApplyParentColor off, a table text, a
    /// fixed position, a 1.5f fade-in and insertion last in playObjectManager. They sit at (206,
    /// 87), (475, 87) and (627, 106).
    /// </summary>
    public override void StateOn()
    {
        shared = this;

        speech_acc.Set(enGUI_GLOBAL_SPEECH_TYPE.HELP, enGUI_GLOBAL_SPEECH_POINT.TOP_LEFT, 0.5f);
        speech_Cursor.Set(enGUI_GLOBAL_SPEECH_TYPE.HELP, enGUI_GLOBAL_SPEECH_POINT.TOP_RIGHT, 0.8f);
        speech_expectPower.Set(enGUI_GLOBAL_SPEECH_TYPE.HELP, enGUI_GLOBAL_SPEECH_POINT.TOP_LEFT, 0.3f);

        speech_acc.GetPanel().bApplyParentColor = false;
        speech_Cursor.GetPanel().bApplyParentColor = false;
        speech_expectPower.GetPanel().bApplyParentColor = false;

        speech_acc.TextMeshPlay.SetTable(406030010);
        speech_Cursor.TextMeshPlay.SetTable(406030020);
        speech_expectPower.TextMeshPlay.SetTable(406030030);

        speech_acc.GetPanel().SetPosition(206f, 87f);
        speech_acc.UpdateTRS();
        speech_acc.Show_FadeIn(1.5f);

        speech_Cursor.GetPanel().SetPosition(475f, 87f);
        speech_Cursor.UpdateTRS();
        speech_Cursor.Show_FadeIn(1.5f);

        speech_expectPower.GetPanel().SetPosition(627f, 106f);
        speech_expectPower.UpdateTRS();
        speech_expectPower.Show_FadeIn(1.5f);

        GUIStageCustum.shared.playObjectManager.InsertToLast(speech_acc.GetPanel());
        GUIStageCustum.shared.playObjectManager.InsertToLast(speech_Cursor.GetPanel());
        GUIStageCustum.shared.playObjectManager.InsertToLast(speech_expectPower.GetPanel());

        // The water-depth bubble follows the same pattern, but it is anchored LEFT_UP at (87,
        // 272).
        speech_WaterDepth.Set(enGUI_GLOBAL_SPEECH_TYPE.HELP, enGUI_GLOBAL_SPEECH_POINT.LEFT_UP, 0.5f);
        speech_WaterDepth.TextMeshPlay.SetTable(406030040);
        speech_WaterDepth.GetPanel().bApplyParentColor = false;
        speech_WaterDepth.GetPanel().SetPosition(87, 272);
        speech_WaterDepth.UpdateTRS();
        speech_WaterDepth.Show_FadeIn(1.5f);
        GUIStageCustum.shared.playObjectManager.InsertToLast(speech_WaterDepth.GetPanel());
    }

    /// <summary>
    /// Destroys all four panels and then nulls the fields, so this teardown is meant to run once
    /// per instance. Both blinks are dereferenced; the step can only leave through TouchBegin at
    /// index 2, and by then FixedUpdate has created both blinks.
    /// </summary>
    public override void StateOff()
    {
        speech_acc.GetPanel().Destroy(); 
        speech_Cursor.GetPanel().Destroy(); 
        speech_expectPower.GetPanel().Destroy(); 
        speech_WaterDepth.GetPanel().Destroy(); 
        speech_acc = null; 
        speech_Cursor = null; 
        speech_expectPower = null;
        speech_WaterDepth = null;
        blink_Gauge.End(true);
        blink_WaterDepth.End(true);
        // Resets the casting gauge before GUITutorialActionState_CastingGauge takes over, and
        // hides the last speech, which was started with 99999.
        GUICastingGauge.shared.InitGaugeData();
        ProAssistant.HideSpeech();
        shared = null;
    }
    #endregion

    #region implemented abstract members of ActionStepStateBase

   
    /// <summary>
    /// Touches are ignored until the last speech step. From then on, each touch is forwarded to the
    /// casting button; a true result moves to CastingGauge, and a false result re-arms the guide
    /// button.
    /// </summary>
    public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        if (this.tableIndex == 2)
        {
            if (GUICastingButton.shared.TouchBegin(vLTPos, touch))
            {
                GUIStageTutorial.shared.SetActionState(new GUITutorialActionState_CastingGauge());
            }else
            {
                GUICastingButton.shared.SetGuideBtnActive();
            }
        }
        return true;
    }
    #endregion

    #region implemented abstract members of BF2ActionState
    /// <summary>
    /// Also clears shared, so the static handle is dropped even when the object is destroyed
    /// without StateOff.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        shared = null;
    }
    #endregion
}

/// <summary>
/// Arcade version of the casting-UI explanation. It has two bubbles (cursor and expected power) and
/// two speeches, blinks only the casting gauge, and arms the button at index 1 instead of 2.
/// </summary>
public class GUITutorialActionState_ExplainCastingUI_Arcade : ActionStepStateBase
{
    public static GUITutorialActionState_ExplainCastingUI_Arcade shared;
    private float fShowTime;
    private PlayObjectBlink blink_Gauge;
    private uint[] tableUIExplain = new uint[]
    {
      407110040,
      407110050
    };
    private int tableIndex = -1;
    private GUIGlobalSpeech speech_Cursor = new GUIGlobalSpeech();
    private GUIGlobalSpeech speech_expectPower = new GUIGlobalSpeech();

    public GUITutorialActionState_ExplainCastingUI_Arcade()
    {
    }

    public override void FixedUpdate()
    {
        fShowTime += Time.deltaTime;
        // Like the simulation version, it waits 2.5 s before updating blinks or speeches.
        if (fShowTime < 2.5f)
        {
            return;
        }
        if (blink_Gauge != null)
        {
            blink_Gauge.FixedUpdate();
        }

        // Index 0 starts the gauge blink and speaks 407110040 with 5. Index 1 arms the guide
        // button, ends the blink and speaks 407110050 with 99999, and the clamp keeps it at 1
        // afterwards.
        if (!ProAssistant.IsSpeechON())
        {
            ++tableIndex;
            if (tableIndex >= tableUIExplain.Length)
            {
                tableIndex = tableUIExplain.Length - 1;
            }

            if (tableIndex < tableUIExplain.Length)
            {
                if (tableIndex == 1)
                {
                    GUICastingButton.shared.SetGuideBtnActive();
                    blink_Gauge.End();
                    ProAssistant.Speech(tableUIExplain[tableIndex], 99999);
                }
                else if (tableIndex == 0)
                {
                    blink_Gauge = new PlayObjectBlink(GUICastingGauge.shared.aniBG, 0.5f, new Color(0.5f, 0.5f, 0.5f, 1.0f));
                    ProAssistant.Speech(tableUIExplain[tableIndex], 5);
                }
            }
        }
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
    }

    #region implemented abstract members of ActionStepStateBase
    /// <summary>
    /// Sets up the same cursor and expected-power bubbles as the simulation version, with the same
    /// positions and texts.
    /// </summary>
    public override void StateOn()
    {
        shared = this;
        speech_Cursor.Set(enGUI_GLOBAL_SPEECH_TYPE.HELP, enGUI_GLOBAL_SPEECH_POINT.TOP_RIGHT, 0.8f);
        speech_expectPower.Set(enGUI_GLOBAL_SPEECH_TYPE.HELP, enGUI_GLOBAL_SPEECH_POINT.TOP_LEFT, 0.3f);
        speech_Cursor.GetPanel().bApplyParentColor = false;
        speech_expectPower.GetPanel().bApplyParentColor = false;

        speech_Cursor.TextMeshPlay.SetTable(406030020);
        speech_expectPower.TextMeshPlay.SetTable(406030030);

        speech_Cursor.GetPanel().SetPosition(475f, 87f);
        speech_Cursor.UpdateTRS();
        speech_Cursor.Show_FadeIn(1.5f);

        speech_expectPower.GetPanel().SetPosition(627f, 106f);
        speech_expectPower.UpdateTRS();
        speech_expectPower.Show_FadeIn(1.5f);

        GUIStageCustum.shared.playObjectManager.InsertToLast(speech_Cursor.GetPanel());
        GUIStageCustum.shared.playObjectManager.InsertToLast(speech_expectPower.GetPanel());
    }

    /// <summary>
    /// blink_Gauge was created at index 0, and the only exit runs through TouchBegin at index 1, so
    /// it is non-null here.
    /// </summary>
    public override void StateOff()
    {
        speech_Cursor.GetPanel().Destroy();
        speech_expectPower.GetPanel().Destroy(); 
        speech_Cursor = null;
        speech_expectPower = null;
        blink_Gauge.End(true);
        GUICastingGauge.shared.InitGaugeData();
        ProAssistant.HideSpeech();
        shared = null;
    }
    #endregion

    #region implemented abstract members of ActionStepStateBase

    /// <summary>
    /// Touches do nothing before index 1. After that, a successful casting-button touch moves to
    /// CastingGauge, and a failed one re-arms the guide button.
    /// </summary>
    public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        if (tableIndex == 1)
        {
            if (GUICastingButton.shared.TouchBegin(vLTPos, touch))
            {
                GUIStageTutorial.shared.SetActionState(new GUITutorialActionState_CastingGauge());
            }else
            {
                GUICastingButton.shared.SetGuideBtnActive();
            }
        }
        return true;
    }
    #endregion

    #region implemented abstract members of BF2ActionState
    /// <summary>
    /// Clears the static handle on destruction as well as in StateOff.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        shared = null;
    }
    #endregion
}

/// <summary>
/// Explains fish stamina. It waits 2 s, then speaks 407120270 and blinks the stamina gauge; once
/// the speech ends and the blink reports its original colour, it moves to Groggy.
/// </summary>
public class GUITutorialActionState_ExplainFishStamina : ActionStepStateBase
{
    /// <summary>
    /// Counts up to 2 s. It stops growing on the tick it reaches 2, and from then on the blink
    /// branch runs.
    /// </summary>
    private float fDelay;
    private PlayObjectBlink blink;

    public GUITutorialActionState_ExplainFishStamina()
    {
    }

    public override void FixedUpdate()
    {
        // The branch order guarantees blink exists here: fDelay first reaches 2 on the same tick
        // that creates blink.
        if (fDelay >= 2)
        {
            blink.FixedUpdate();
            if (!ProAssistant.IsSpeechON())
            {
                blink.End();
                if (blink.bOriginColor)
                {
                    GUIStageTutorial.shared.SetActionState(new GUITutorialActionState_Groggy());
                }
            }
        }
        else
        {
            fDelay += Time.deltaTime;
            if (fDelay >= 2)
            {
                ProAssistant.Speech(407120270);
                // Unlike the other blinks, this colour has alpha 0.5.
                blink = new PlayObjectBlink(FishingStaminaSpr.shared.sprGauge.parentPlayObject, 0.1f,
                                            new Color(0.5f, 0.5f, 0.5f, 0.5f));
            }
        }
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
    }

    #region implemented abstract members of ActionStepStateBase

    /// <summary>
    /// Empty; the delay in FixedUpdate starts the speech instead.
    /// </summary>
    public override void StateOn()
    {
    }

    public override void StateOff()
    {
    }

    public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        return true;
    }
    #endregion
}

/// <summary>
/// Plays three fishing-control lines one after another, then goes to Reeling. In ONE_TOUCH mode no
/// line is spoken, and the first tick with the speech off moves to Reeling_OneTouch.
/// </summary>
public class GUITutorialActionState_ExplainFishingControl : ActionStepStateBase
{
    uint[] tableGreeting = { 407120180, 407120190, 407120200 };
    int greetingIndex = -1;

    public GUITutorialActionState_ExplainFishingControl()
    {
    }

    public override void FixedUpdate()
    {
        if (!ProAssistant.IsSpeechON())
        {
            // Trace for other modes: as each speech ends, the index goes -1→0→1→2 and speaks
            // 407120180, 407120190 and 407120200; at 3 the else branch chooses Reeling.
            ++greetingIndex;
            if (greetingIndex < tableGreeting.Length && StageManager.shared.playMode != enSTAGE_PLAY_MODE.ONE_TOUCH)
            {
                ProAssistant.Speech(tableGreeting[greetingIndex]);
            }
            else
            {
                if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
                {
                    GUIStageTutorial.shared.SetActionState(new GUITutorialActionState_Reeling_OneTouch());
                }else
                {
                    GUIStageTutorial.shared.SetActionState(new GUITutorialActionState_Reeling());
                }
            }
        }

    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
    }

    #region implemented abstract members of ActionStepStateBase
    public override void StateOn()
    {
    }

    public override void StateOff()
    {
    }
    #endregion

    #region implemented abstract members of ActionStepStateBase

    public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        return true;
    }
    #endregion
}

/// <summary>
/// Explains the "good" gauge in the same way as ExplainBadUI: speech 407120111, a gauge blink and a
/// help bubble kept in a static field. When done, it hands over to ExplainBadUI.
/// </summary>
public class GUITutorialActionState_ExplainGoodUI : ActionStepStateBase
{
    private float fShowTime;
    private PlayObjectBlink blink;
    public static GUIGlobalSpeech speech;

    public GUITutorialActionState_ExplainGoodUI()
    {
    }

    public override void FixedUpdate()
    {
        // Seconds since StateOn; after more than 3 s the prompt is shown until a touch sets it to
        // -99999.
        fShowTime += Time.deltaTime;
        if (fShowTime > 3f)
        {
            (GUIStageTutorial.shared.textTouchPlz).gameObject.SetActive(true);
        }

        blink.FixedUpdate();

        // Moves on only on a tick where the speech is off and blink reports bOriginColor.
        if (!ProAssistant.IsSpeechON())
        {
            blink.End();
            if (blink.bOriginColor)
            {
                GUIStageTutorial.shared.SetActionState(new GUITutorialActionState_ExplainBadUI());
            }
        }
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
    }

    #region implemented abstract members of ActionStepStateBase
    public override void StateOn()
    {
        ProAssistant.Speech(407120111, 99999);
        blink = new PlayObjectBlink(GUIFishingGaugeGood.shared.sprGauge.parentPlayObject, 0.1f, new Color(0.5f, 0.5f, 0.5f, 1.0f));
        speech = new GUIGlobalSpeech();
        // SIMULATION uses 0.4f at (387, 76); other modes use 0.5f at (454, 76). Both anchor
        // TOP_RIGHT.
        if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION)
        {
            speech.Set(enGUI_GLOBAL_SPEECH_TYPE.HELP, enGUI_GLOBAL_SPEECH_POINT.TOP_RIGHT, 0.4f);
            speech.SetPosition(new Vector2(387, 76));
        }
        else
        {
            speech.Set(enGUI_GLOBAL_SPEECH_TYPE.HELP, enGUI_GLOBAL_SPEECH_POINT.TOP_RIGHT, 0.5f);
            speech.SetPosition(new Vector2(454, 76));
        }
        speech.TextMeshPlay.SetTable(406030060);
        speech.TextMeshPlay.SetAlignment(TextAlignment.Center);
        speech.UpdateTRS();
        GUIStageCustum.shared.playObjectManager.InsertToLast(speech.GetPanel());
        speech.Show_ScaleUP(1.0f);
    }

    public override void StateOff()
    {
    }
    #endregion

    #region implemented abstract members of ActionStepStateBase

    /// <summary>
    /// A touch counts only while the prompt is visible and the speech runs. It stops the speech so
    /// FixedUpdate can finish the blink.
    /// </summary>
    public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        if (GUIStageTutorial.shared.textTouchPlz.gameObject.activeSelf && ProAssistant.IsSpeechON())
        {
            ProAssistant.HideSpeech();
            GUIStageTutorial.shared.textTouchPlz.gameObject.SetActive(false);
            fShowTime = -99999f;
        }
        return true;
    }
    #endregion
}

/// <summary>
/// Walks through jump-control lines, five for non-arcade modes and three for ARCADE, each shown
/// with 99999. A touch after the prompt appears skips to the next line. After the last line, it
/// moves to the matching TrainingJumpControl step.
/// </summary>
public class GUITutorialActionState_ExplainJumpControl : ActionStepStateBase
{
    private float fShowTime;
    uint[] tableGreeting = { 407120221, 407120222, 407120223, 407120224, 407120225 };
    uint[] tableGreeting_Aracde = { 407110221, 407110222, 407110223 };
    int greetingIndex = -1;

    public GUITutorialActionState_ExplainJumpControl()
    {
    }

    /// <summary>
    /// StateOn does nothing, so the first line starts on the first tick where no earlier speech is
    /// running.
    /// </summary>
    public override void FixedUpdate()
    {
        if (!ProAssistant.IsSpeechON())
        {
            // Reset on every tick the speech is off, so the prompt shows 3 s after each new line
            // starts. That includes the tick that changes state, where StateOff then hides the
            // prompt.
            fShowTime = 0f;
            ++greetingIndex;
            if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ARCADE)
            {
                if (greetingIndex < tableGreeting_Aracde.Length)
                {
                    ProAssistant.Speech(tableGreeting_Aracde[greetingIndex], 99999);
                }
                else
                {
                    GUIStageTutorial.shared.SetActionState(new GUITutorialActionState_TrainingJumpControl_Arcade());
                }
            }
            else
            {
                if (greetingIndex < tableGreeting.Length)
                {
                    ProAssistant.Speech(tableGreeting[greetingIndex], 99999);
                }
                else
                {
                    GUIStageTutorial.shared.SetActionState(new GUITutorialActionState_TrainingJumpControl());
                }
            }
        }
        // Grows every tick. After a touch it sits near -99999 until the next line resets it to 0.
        fShowTime += Time.deltaTime;
        if (this.fShowTime >= 3f)
        {
            GUIStageTutorial.shared.textTouchPlz.gameObject.SetActive(true);
        }
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
    }

    #region implemented abstract members of ActionStepStateBase
    public override void StateOn()
    {
    }

    public override void StateOff()
    {
        // Hides the prompt, which may still be active from the last line when the state changes.
        GUIStageTutorial.shared.textTouchPlz.gameObject.SetActive(false);
    }
    #endregion

    #region implemented abstract members of ActionStepStateBase

    /// <summary>
    /// Unlike the UI steps, it does not check IsSpeechON. A visible prompt is enough to hide the
    /// speech, and the next tick then advances greetingIndex.
    /// </summary>
    public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        if (GUIStageTutorial.shared.textTouchPlz.gameObject.activeSelf)
        {
            ProAssistant.HideSpeech();
            GUIStageTutorial.shared.textTouchPlz.gameObject.SetActive(false);
            fShowTime = -99999f;
        }
        return true;
    }
    #endregion
}

/// <summary>
/// Shows a line break. The tension rises until bMissedIt is set, the touch prompt appears 2 s
/// later, and a touch calms the tension, stops the blink and hides all four help bubbles. Once the
/// speech and this step's bubble are gone, it moves to ExplainFishingControl.
/// </summary>
public class GUITutorialActionState_ExplainLineBreak : ActionStepStateBase
{
    public static GUITutorialActionState_ExplainLineBreak shared;
    /// <summary>
    /// Tension pushed to WellMadeFishingGut each tick, growing by deltaTime / 2. With 0.02 s ticks,
    /// each tick adds 0.01, so 100 ticks reach 1.0.
    /// </summary>
    private float fTension;
    private bool bMissedIt;
    /// <summary>
    /// Seconds since bMissedIt was set. The prompt appears at 2 s, and moving on is possible from 3
    /// s.
    /// </summary>
    private float fMissedItTime;
    private PlayObjectBlink blink;
    private GUIGlobalSpeech speech;

    public GUITutorialActionState_ExplainLineBreak()
    {
    }

    public override void FixedUpdate()
    {
        blink.FixedUpdate();
        if (bMissedIt)
        {
            if (fMissedItTime < 2f)
            {
                fMissedItTime += Time.deltaTime;
                if (fMissedItTime >= 2f)
                {
                    GUIStageTutorial.shared.textTouchPlz.gameObject.SetActive(true);
                }
            }
            else
            {
                fMissedItTime += Time.deltaTime;
                // Needs at least 3 s, no running speech, and this step's bubble GameObject
                // reporting inactive. A touch calls HideSpeech and Hide_ScaleDOWN, and is normally
                // what clears the last two.
                if (fMissedItTime >= 3f && !ProAssistant.IsSpeechON() && !speech.GetPanel().gameObject.activeSelf)
                {
                    GUIStageTutorial.shared.SetActionState(new GUITutorialActionState_ExplainFishingControl());
                }
            }
        }
        else
        {
            // 약 2초 뒤에 LineBreak
            fTension += Time.deltaTime / 2f;
            WellMadeFishingGut.shared.SetTension(fTension);
            if (fTension >= 1f)
            {
                // Once set, bMissedIt is never cleared, so the tension is not raised again in this
                // step.
                bMissedIt = true;
            }
        }
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
    }

    #region implemented abstract members of ActionStepStateBase
    public override void StateOn()
    {
        shared = this;
        // Speaks 407120170 with 99999 and blinks the tension indicator's parent object.
        ProAssistant.Speech(407120170, 99999);
        blink = new PlayObjectBlink(GUIFishingTension.shared.aniIndicator.parentPlayObject, 0.1f, new Color(0.5f, 0.5f, 0.5f, 1.0f));
        speech = new GUIGlobalSpeech();
        // This step's own bubble is TOP_RIGHT with 0.9f at (877, 177), and it is kept in an
        // instance field instead of a static one.
        speech.Set(enGUI_GLOBAL_SPEECH_TYPE.HELP, enGUI_GLOBAL_SPEECH_POINT.TOP_RIGHT, 0.9f);
        speech.SetPosition(new Vector2(877, 177));
        speech.TextMeshPlay.SetTable(406030050);
        speech.TextMeshPlay.SetAlignment(TextAlignment.Center);
        speech.UpdateTRS();
        GUIStageCustum.shared.playObjectManager.InsertToLast(speech.GetPanel());
        speech.Show_ScaleUP(1.0f);
    }

    public override void StateOff()
    {
        // Requires the static bubbles of ExplainStaminaUI, ExplainGoodUI and ExplainBadUI to be
        // non-null. Only their StateOn sets them and their StateOff leaves them, so those three
        // steps must have run first. Afterwards all four bubbles are destroyed and nulled.
        shared = null;
        speech.GetPanel().Destroy(); speech = null;
        GUITutorialActionState_ExplainStaminaUI.speech.GetPanel().Destroy(); GUITutorialActionState_ExplainStaminaUI.speech = null;
        GUITutorialActionState_ExplainGoodUI.speech.GetPanel().Destroy(); GUITutorialActionState_ExplainGoodUI.speech = null;
        GUITutorialActionState_ExplainBadUI.speech.GetPanel().Destroy(); GUITutorialActionState_ExplainBadUI.speech = null;
    }
    #endregion

    #region implemented abstract members of ActionStepStateBase

    /// <summary>
    /// Acts only while the prompt is visible. It sets the tension to 0.5f, ends the blink and
    /// scales down all four bubbles, using the same static fields StateOff destroys later.
    /// </summary>
    public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        if (GUIStageTutorial.shared.textTouchPlz.gameObject.activeSelf)
        {
            ProAssistant.HideSpeech();
            WellMadeFishingGut.shared.SetTension(0.5f);
            blink.End();
            GUIStageTutorial.shared.textTouchPlz.gameObject.SetActive(false);
            speech.Hide_ScaleDOWN(1.0f);
            GUITutorialActionState_ExplainStaminaUI.speech.Hide_ScaleDOWN(1.0f);
            GUITutorialActionState_ExplainGoodUI.speech.Hide_ScaleDOWN(1.0f);
            GUITutorialActionState_ExplainBadUI.speech.Hide_ScaleDOWN(1.0f);
        }
        return true;
    }
    #endregion

    #region implemented abstract members of BF2ActionState
    public override void OnDestroy()
    {
        base.OnDestroy();
        shared = null;
    }
    #endregion
}

/// <summary>
/// Explains the stamina gauge: speech 407120110, a gauge blink, and a help bubble kept static for
/// ExplainLineBreak. It is the first of the three UI steps and hands over to ExplainGoodUI.
/// </summary>
public class GUITutorialActionState_ExplainStaminaUI : ActionStepStateBase
{
    private float fShowTime;
    private PlayObjectBlink blink;
    public static GUIGlobalSpeech speech;

    public GUITutorialActionState_ExplainStaminaUI()
    {
    }

    public override void FixedUpdate()
    {
        // Seconds since StateOn; past 3 s the prompt is shown until a touch sets it to -99999.
        fShowTime += Time.deltaTime;
        if (fShowTime > 3f)
        {
            (GUIStageTutorial.shared.textTouchPlz).gameObject.SetActive(true);
        }

        blink.FixedUpdate();
        // Waits for the speech to end and for blink to report bOriginColor before moving on.
        if (!ProAssistant.IsSpeechON())
        {
            blink.End();
            if (blink.bOriginColor)
            {
                GUIStageTutorial.shared.SetActionState(new GUITutorialActionState_ExplainGoodUI());
            }
        }
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
    }

    #region implemented abstract members of ActionStepStateBase
    public override void StateOn()
    {
        ProAssistant.Speech(407120110, 99999);
        blink = new PlayObjectBlink(GUIFishingGaugeStamina.shared.sprGauge.parentPlayObject, 0.1f, new Color(0.5f, 0.5f, 0.5f, 1.0f));
        speech = new GUIGlobalSpeech();
        // The position is (190, 76) in every mode. Only the scale differs: 0.5f for ARCADE and
        // 0.6f otherwise.
        if (StageManager.shared.playMode == enSTAGE_PLAY_MODE.ARCADE)
        {
            speech.Set(enGUI_GLOBAL_SPEECH_TYPE.HELP, enGUI_GLOBAL_SPEECH_POINT.TOP_RIGHT, 0.5f);
            speech.SetPosition(new Vector2(190, 76));
        }
        else
        {
            speech.Set(enGUI_GLOBAL_SPEECH_TYPE.HELP, enGUI_GLOBAL_SPEECH_POINT.TOP_RIGHT, 0.6f);
            speech.SetPosition(new Vector2(190, 76));
        }
        speech.TextMeshPlay.SetTable(406030080);
        speech.TextMeshPlay.SetAlignment(TextAlignment.Center);

        speech.UpdateTRS();
        GUIStageCustum.shared.playObjectManager.InsertToLast(speech.GetPanel());
        speech.Show_ScaleUP(1.0f);
    }

    public override void StateOff()
    {
    }
    #endregion

    #region implemented abstract members of ActionStepStateBase

    /// <summary>
    /// Counts only a touch made while both the prompt and the speech are active.
    /// </summary>
    public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        if (GUIStageTutorial.shared.textTouchPlz.gameObject.activeSelf && ProAssistant.IsSpeechON())
        {
            ProAssistant.HideSpeech();
            GUIStageTutorial.shared.textTouchPlz.gameObject.SetActive(false);
            fShowTime = -99999f;
        }
        return true;
    }
    #endregion
}

/// <summary>
/// Introduces the tension UI. It speaks 407120160 with 5 and turns reeling off, then moves to
/// ExplainLineBreak as soon as the speech is off.
/// </summary>
public class GUITutorialActionState_ExplainTensionUI : ActionStepStateBase
{
    public GUITutorialActionState_ExplainTensionUI()
    {
    }

    public override void FixedUpdate()
    {
        if (!ProAssistant.IsSpeechON())
        {
            GUIStageTutorial.shared.SetActionState(new GUITutorialActionState_ExplainLineBreak());
        }
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
    }

    #region implemented abstract members of ActionStepStateBase
    public override void StateOn()
    {
        ProAssistant.Speech(407120160, 5);
        // Reeling stays disabled here; nothing in this file turns it back on.
        GUIFishingReel.shared.SetbReelingEnable(false);
    }

    public override void StateOff()
    {
    }
    #endregion

    #region implemented abstract members of ActionStepStateBase

    /// <summary>
    /// Ignores touches; only the end of the speech moves this step on.
    /// </summary>
    public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        return true;
    }
    #endregion
}
