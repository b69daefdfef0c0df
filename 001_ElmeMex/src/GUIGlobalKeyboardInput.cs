/*
 * Wraps Unity's TouchScreenKeyboard as a single instance that is enabled only while a keyboard is
 * open, so Update polls it only then. Update reports the end state through delegate_stateChange as
 * DONE or CANCEL, lets delegate_InputCheck reject an edit by returning code 2, which restores the
 * last accepted text, and passes each accepted text to delegate_CurrentText. Cancel and Done close
 * the keyboard from code and report the same way.
 */
using UnityEngine;

public class GUIGlobalKeyboardInput : MonoBehaviour
{
	public static GUIGlobalKeyboardInput shared = null;

    TouchScreenKeyboard keyboard;

	public DelegateMethod_GlobalInput delegate_stateChange;
	public DelegateMethod_InputCheck delegate_InputCheck;
	public DelegateMethod_CurrentText delegate_CurrentText;
	
	
	/// <summary>
	/// Text from the previous accepted frame; restored when the input check returns 2.
	/// </summary>
	private string lastInputText;
	private string nickname = "";
			
	/// <summary>
	/// The new component sets shared in its own Awake.
	/// </summary>
	public static GUIGlobalKeyboardInput GetKeyboardInput()
	{
		if (shared != null)
		{
			return shared;
		}
		else
		{
			GameObject obj = new GameObject("GUIGlobalKeyboardInput");
			return obj.AddComponent<GUIGlobalKeyboardInput>();
		}
	}

    void Awake()
    {
        shared = this;
        // Disabled so Update does not run until Open creates a keyboard.
        enabled = false;
    }

    public void Open(TouchScreenKeyboardType type)
    {
        Open(type, "");
    }

    public void Open(TouchScreenKeyboardType type, string text)
    {
        Open(type, text, "");
    }

    public void Open(TouchScreenKeyboardType type, string text, string alert)
    {
        nickname = text;

        // Autocorrection, multiline, secure and alert are all off; the alert argument is passed as
        // the placeholder text.
        keyboard = TouchScreenKeyboard.Open(text, type, false, false, false, false, alert);
		enabled = true;
    }

    public void Cancel()
    {
        if (delegate_stateChange != null)
			delegate_stateChange(enGLOBAL_INPUT_STATE.CANCEL, keyboard.text);
		keyboard.active = false;
		keyboard = null;
	
		enabled = false;
    }

    public void Done()
    {
		if (delegate_stateChange != null)
			delegate_stateChange(enGLOBAL_INPUT_STATE.DONE, keyboard.text);
		keyboard.active = false;
		keyboard = null;
		
		enabled = false;
    }

    void Update()
    {
        if (keyboard == null)
        {
            return;
        }
			
		// Keyboard closed by the system: wasCanceled decides whether CANCEL or DONE is reported.
		if (keyboard.active == false)
		{
			if (keyboard.wasCanceled == true)
			{
				if (delegate_stateChange != null)
					delegate_stateChange(enGLOBAL_INPUT_STATE.CANCEL, keyboard.text);
			}
			else
			{
				if (delegate_stateChange != null)
					delegate_stateChange(enGLOBAL_INPUT_STATE.DONE, keyboard.text);
			}
			keyboard = null;
			
			enabled = false;
			return;
		}
		
        if (delegate_InputCheck != null)
		{
			// The check sees the new text before it is stored as lastInputText, so a rejected edit
			// reverts to the previous frame's text.
			int code = delegate_InputCheck(keyboard.text);

            //  띄어쓰기가 들어가면 이전 text로 돌아가도록 설정
            if (code == 2 && lastInputText != null)
                keyboard.text = lastInputText;
		}
		
        if (keyboard.done == true)
        {
			if (delegate_stateChange != null)
				delegate_stateChange(enGLOBAL_INPUT_STATE.DONE, keyboard.text);
			keyboard = null;
			
			enabled = false;
			return;
        }
		else if (keyboard.wasCanceled == true)
		{
			if (delegate_stateChange != null)
				delegate_stateChange(enGLOBAL_INPUT_STATE.CANCEL, keyboard.text);
			keyboard = null;
			
			enabled = false;
			return;
		}
		
		// Reached only while still editing; this text becomes the fallback for the next rejected
		// edit.
		lastInputText = keyboard.text;
		
		if(delegate_CurrentText != null)
			delegate_CurrentText(keyboard.text, -1);
    }
	
	void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit)
			return;
		
		// During application quit, shared is left as it is.
		keyboard = null;
		shared = null;
	}
}
