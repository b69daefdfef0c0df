/*
 * Runs a one-shot nickname entry. TryInput creates a fresh GameObject with this component, stores
 * the starting text, the result callback and the input type, and calls Open. Open shows the
 * platform keyboard through GUIGlobalKeyboardInput; for every type except MY_NAME it also builds
 * an animated panel with the name, a caret and confirm/cancel buttons. Text updates from the
 * keyboard redraw the name and caret. When the keyboard reports a state,
 * DelegateMethod_GlobalInput removes the touch and back handlers, shrinks the panel away and
 * validates the text. A rejection opens a confirm dialog whose callback is Open again, an accepted
 * name goes to GUIGlobalNameCheckDialog, and Close hands textInputName to the callback and
 * destroys the object.
 */
using UnityEngine;
using System;

public class GUIGlobalNickNameInput : MonoBehaviour
{
    /// <summary>
    /// Awake sets this to the newest instance and OnDestroy clears it, so a second TryInput
    /// overwrites it with the later object.
    /// </summary>
    public static GUIGlobalNickNameInput    shared              = null;
    /// <summary>
    /// Holds the starting text, which is shown in the keyboard and the panel.
    /// DelegateMethod_GlobalInput overwrites it with the keyboard text, or with an empty string on
    /// a plain cancel, and Close passes it to actionResult.
    /// </summary>
    string                                  textInputName       = string.Empty;

    /// <summary>
    /// Close invokes this directly, so callers of TryInput must pass a non-null callback.
    /// </summary>
    Action<string>                          actionResult        = null;
    enNICKNAME_INPUT_TYPE                   inputType;

    /// <summary>
    /// Optional hook raised by DelegateMethod_InputCheck when the charset fails on a text whose
    /// length changed since the previous failure.
    /// </summary>
    public DelegateMethod_InvalidInput      delegate_invalidInput = null;
    /// <summary>
    /// Optional hook raised by DelegateMethod_InputCheck whenever the text is longer than 10
    /// characters.
    /// </summary>
    public DelegateMethod_InvalidInput      delegate_invalidInput_Length = null;

	/// <summary>
	/// Stays null for MY_NAME and again after the hide transition ends. Open rebuilds the panel
	/// only when this is null.
	/// </summary>
	PlayObjectPanel                         panel               = null;
	SpritePlay                              sprBG               = null;
	SETextMesh_Play                         textName            = null;
    SETextMesh_Play                         textNameCaret       = null;
    SETextMesh_Play                         textExplain         = null;

    SpritePlay                              sprBtnConfirm       = null;
    SpritePlay                              sprBtnCancel        = null;



    DelegateMethod_Dialog_Btn               delegateConfirm     = null;

    /// <summary>
    /// Length of the last text that failed the charset check, or 0 while the text passes.
    /// DelegateMethod_InputCheck uses it so a charset warning fires only after the length changes.
    /// </summary>
    int                                     invalid_checkedLength = 0;

    /// <summary>
    /// AddComponent runs Awake at once, so shared already points at the new object. The three
    /// fields must be assigned before Open, because Open reads inputType and textInputName.
    /// </summary>
    public static void TryInput(Action<string> actionResult_, string textInputName_, enNICKNAME_INPUT_TYPE inputType)
    {
        GameObject go = new GameObject("GUIGlobalNickNameInput");
        GUIGlobalNickNameInput input = go.AddComponent<GUIGlobalNickNameInput>();
        input.textInputName = textInputName_;
        input.actionResult = actionResult_;
        input.inputType = inputType;

        input.Open();
    }

    void Awake()
    {
        shared = this;
    }

    /// <summary>
    /// Open is reused as the retry callback of every rejection dialog. For MY_NAME only the
    /// on-keyboard input check is installed and no panel is built. For the other types the panel is
    /// rebuilt only when the previous one has finished hiding and been nulled.
    /// </summary>
    bool Open()
    {
        // Open runs again after every rejection dialog, so each retry reopens the keyboard with
        // the text that was just rejected.
        GUIGlobalKeyboardInput.GetKeyboardInput().Open(TouchScreenKeyboardType.EmailAddress, textInputName, BF2Table.shared.GetElement_STRING(401060040).GetString());
        // This is an assignment, not +=, so this object becomes the only state handler the
        // keyboard reports to.
        GUIGlobalKeyboardInput.GetKeyboardInput().delegate_stateChange = DelegateMethod_GlobalInput;

        if (inputType == enNICKNAME_INPUT_TYPE.MY_NAME)
        {
            GUIGlobalKeyboardInput.GetKeyboardInput().delegate_InputCheck = DelegateMethod_InputCheck;
        }
        else
        {
            if (panel == null)
            {
                panel = PlayObjectPanel.CreatePanel(BF2Global.shared.GetCurrentGUICustum());
                if (panel.parentPlayObject == PlayObjectRootGUI.shared)
                    panel.SetWorldPosition(Vector2.zero);
                else
                    panel.SetWorldPosition(BF2Screen.center);

                sprBG = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 0);

                textExplain = SETextMesh_Play.CreateTextMeshPlay(panel, 401070440u);
                textExplain.SetLeftCenterAlignment();
                textExplain.SetPosition(-235, -65);

                textName = SETextMesh_Play.CreateTextMeshPlay(panel, 401050020u);
                textName.SetCenterAlignment();
                textName.SetPosition(0, -6);
                textName.textMesh.SetText(textInputName);

                // The caret uses the same text table id as textName, so the "|" is drawn in the
                // same style. It stays hidden until DelegateMethod_CurrentText receives a caret
                // position.
                textNameCaret = SETextMesh_Play.CreateTextMeshPlay(panel, 401050020u);
                textNameCaret.textMesh.SetText("|");
                textNameCaret.gameObject.SetActive(false);
                textNameCaret.SetCenterAlignment();

                sprBtnConfirm = GUIHelperClass.CreateButton(panel, enGUI_GLOBAL_DIALOG_BTN.YES, 401010010u);
                // MY_RENAME gets a single centred confirm button and leaves sprBtnCancel null,
                // which TouchBegin checks. The other types get confirm at -120 and cancel at +120.
                if (inputType == enNICKNAME_INPUT_TYPE.MY_RENAME)
                {
                    sprBtnConfirm.SetPosition(0, 64);
                }
                else
                {
                    sprBtnConfirm.SetPosition(-120, 64);
                    sprBtnCancel = GUIHelperClass.CreateButton(panel, enGUI_GLOBAL_DIALOG_BTN.NO, 401010020u);
                    sprBtnCancel.SetPosition(120, 64);
                }

                // The panel starts at zero scale and grows to one over 0.5 seconds.
                // UpdateAnimationRecursively applies the zero scale right away, before the
                // transition's first step.
                panel.SetScale(0.0f);
                PlayObjectTransitionScale.CreateTransition(panel, Vector2.one, 0.5f);
                panel.UpdateAnimationRecursively();

                // The keys used here, -121 for the GUI override and -70000 for the normal and
                // back-press handlers, must match the DEL calls in DelegateMethod_GlobalInput and
                // OnDestroy.
                if (panel.parentPlayObject == PlayObjectRootGUI.shared)
                    InputControl.shared.ADD_DelegateMethod_Override_GUI(TouchBegin, null, null, -121, false);
                else
                    InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, -70000);

                InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed, -70000);
            }
        }

        // Each Open call adds this subscription. OnDestroy removes it when the keyboard still
        // exists.
        GUIGlobalKeyboardInput.GetKeyboardInput().delegate_CurrentText += DelegateMethod_CurrentText;

        return true;
    }

    /// <summary>
    /// While the panel is still in a transition, the back press does nothing; otherwise it cancels
    /// the keyboard. It returns true in every case.
    /// </summary>
    bool BackPressed()
    {
        if (PlayObjectTransitionManager.shared.IsContain(panel))
            return true;

        if (GUIGlobalKeyboardInput.shared != null)
            GUIGlobalKeyboardInput.shared.Cancel();

        return true;
    }

    /// <summary>
    /// A caretPos of -1 only hides the caret. Otherwise caretPos must lie between 0 and text.Length
    /// for Substring. The caret's x offset is the prefix width minus half the full width, measured
    /// on the centred text. Example: full width 80 with a 40-wide prefix gives 40 - 40 = 0, the
    /// middle of the name. While textName is null (MY_NAME, or after the hide), updates are
    /// ignored.
    /// </summary>
    void DelegateMethod_CurrentText(string text, int caretPos)
    {
        if (textName != null)
        {
            if (caretPos == -1)
            {
                textNameCaret.gameObject.SetActive(false);
            }
            else
            {
                textName.textMesh.SetText(text);
                float width_full = textName.textMesh.GetSize().x;
                textName.textMesh.SetText(text.Substring(0, caretPos));

                textNameCaret.gameObject.SetActive(true);
                textNameCaret.SetPosition(textName.GetPosition() + new Vector2(textName.textMesh.GetSize().x - width_full/2, 0));
            }

            // Puts back the full text after the prefix was set only to measure it.
            textName.textMesh.SetText(text);
        }
    }

    /// <summary>
    /// Confirm is tested before cancel, and a touch outside both buttons still returns true. Both
    /// buttons act on the keyboard rather than closing this object here.
    /// </summary>
    bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        if (sprBtnConfirm.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            Done();
            return true;
        }

        if (sprBtnCancel != null)
            if (sprBtnCancel.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
            {
                Cancel();
                return true;
            }

        return true;
    }

    public void Cancel()
    {
        GUIGlobalKeyboardInput.GetKeyboardInput().Cancel();
    }

    public void Done()
    {
        GUIGlobalKeyboardInput.GetKeyboardInput().Done();
    }

    /// <summary>
    /// The callback runs before DestroyImmediate, so it sees the object still alive. OnDestroy then
    /// runs inside DestroyImmediate.
    /// </summary>
    bool Close()
    {
        actionResult(textInputName);

        DestroyImmediate(gameObject);
        return true;
    }

    /// <summary>
    /// Returns 2 when the text exceeds 10 characters, 1 for a charset failure that gets reported,
    /// and 0 otherwise. Example: the first bad text of length 5 only records 5 and returns 0. A bad
    /// text of length 6 differs from 5, so the hook fires and it returns 1. Another bad text of
    /// length 6 returns 0, and any passing text resets the record to 0.
    /// </summary>
    int DelegateMethod_InputCheck(string text)
    {
        if (text.Length > 10)
        {
            if (delegate_invalidInput_Length != null)
                delegate_invalidInput_Length();
            return 2;
        }

        if (NickName.CheckCharset(text) == false)
        {
            if (invalid_checkedLength != 0 && invalid_checkedLength != text.Length)
            {
                invalid_checkedLength = text.Length;

                if (delegate_invalidInput != null)
                    delegate_invalidInput.Invoke();
                return 1;
            }

            invalid_checkedLength = text.Length;
        }

        else
        {
            invalid_checkedLength = 0;
        }

        return 0;
    }

	/// <summary>
	/// The panel is destroyed only in the hide callback, after the 0.5-second shrink, so panel
	/// stays non-null until then.
	/// </summary>
	public void DelegateMethod_GlobalInput(enGLOBAL_INPUT_STATE state, string text)
    {
        if (panel != null)
        {
            BF2Sound.PlayButtonPush();

            InputControl.shared.DEL_DelegateMethod_Override_GUI(-121);
            InputControl.shared.DEL_DelegateMethod(-70000);
            InputControl.shared.DEL_DelegateMethod_BackPressed(-70000);

            PlayObjectTransitionScale.CreateTransition(panel, Vector2.zero, 0.5f, 0, PlayObjectTransitionEndDelegate_Hide);
        }

        // MY_NAME and MY_RENAME validate the text in every state, cancel included, so they
        // never reach the empty-name Close below.
        if (state == enGLOBAL_INPUT_STATE.DONE || inputType == enNICKNAME_INPUT_TYPE.MY_NAME || inputType == enNICKNAME_INPUT_TYPE.MY_RENAME)
        {
            textInputName = text;

            // Compares against one fixed reserved name, ignoring case, before the length and
            // charset checks.
            if (textInputName.ToUpper().Equals("elmemex".ToUpper()))
            {
                // Every rejection dialog passes Open as its confirm callback, so confirming goes
                // back to editing the same text.
                GUIGlobalDialog.Create_Confirm(Open).Show(401060200);
            }
            else if (NickName.CheckLength(text) == false)
            {
                GUIGlobalDialog.Create_Confirm(Open).Show(401060070u);
            }
            else if (NickName.CheckCharset(text) == false)
            {
                GUIGlobalDialog.Create_Confirm(Open).Show(401020230u);
            }
            else
            {
                // The check dialog gets the name formatted for the font. Close is its accept path
                // and Open its retry path.
                GUIGlobalNameCheckDialog.Create(NickName.MakeUserNameForFont(textInputName), Close, Open, inputType);
            }
        }
        else
        {
            // For the other types a non-DONE state means the callback receives an empty string.
            textInputName = string.Empty;
            Close();
        }
	}

    /// <summary>
    /// Nulling panel lets the next Open rebuild it. Nulling textName makes later text updates do
    /// nothing.
    /// </summary>
    public void PlayObjectTransitionEndDelegate_Hide(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        panel.Destroy();
        panel = null;

        textName = null;
    }

    /// <summary>
    /// The handlers are removed by key even if DelegateMethod_GlobalInput already removed them. The
    /// keyboard is null-checked because it may already be gone.
    /// </summary>
    void OnDestroy()
    {
        shared = null;

        if (GUIGlobalKeyboardInput.shared != null)
            GUIGlobalKeyboardInput.shared.delegate_CurrentText -= DelegateMethod_CurrentText;

        InputControl.shared.DEL_DelegateMethod_Override_GUI(-121);
        InputControl.shared.DEL_DelegateMethod(-70000);
        InputControl.shared.DEL_DelegateMethod_BackPressed(-70000);
    }
}
