/*
 * Shows a small dialog that displays a name with confirm and cancel buttons, calls the caller's
 * delegate for the button that is touched, and then shrinks away. Create attaches the component to
 * a new GameObject, and Setup builds the panel, picks the explanation text by input type, and
 * registers touch and back-button handlers. Which touch registration Setup uses depends on whether
 * the panel's parent is the root GUI. Teardown removes both kinds, on a button touch and again in
 * OnDestroy.
 */
using UnityEngine;

public class GUIGlobalNameCheckDialog : MonoBehaviour {
    // Panel
    private PlayObjectPanel panel;

    // sprites
    SpritePlay sprBG;

    // text
    SETextMesh_Play textName;       
    SETextMesh_Play textExplain;    

    // confirm buttons
    SpritePlay sprBtnConfirm;
    SpritePlay sprBtnCancel;

    // delegate functions
    DelegateMethod_Dialog_Btn delegateConfirm;
    DelegateMethod_Dialog_Btn delegateCancel;

    private enNICKNAME_INPUT_TYPE inputType;

	public GUIGlobalNameCheckDialog(){

	}

    /**
     * 생성
     * */
    public static GUIGlobalNameCheckDialog Create(string name, DelegateMethod_Dialog_Btn deleConfirm, DelegateMethod_Dialog_Btn deleCancel, enNICKNAME_INPUT_TYPE inputType)
    {
        GameObject go = new GameObject("GUIGlobalNameCheckDialog");

        GUIGlobalNameCheckDialog script = go.AddComponent<GUIGlobalNameCheckDialog>();      // script 붙이기
        // inputType must be set before Setup, which chooses the explanation text from it.
        script.inputType = inputType;
        script.Setup(name, deleConfirm, deleCancel);                                        // init

        return script;
    }

    /**
     * 세팅
     * */
    private void Setup(string name, DelegateMethod_Dialog_Btn deleConfirm, DelegateMethod_Dialog_Btn deleCancel)
    {

        delegateConfirm = deleConfirm;
        delegateCancel = deleCancel;

        panel = PlayObjectPanel.CreatePanel(BF2Global.shared.GetCurrentGUICustum());
		// A panel placed directly under the root GUI goes to world zero and uses the GUI override
		// touch list; a panel under any other parent is centered on screen and uses the ordinary
		// list.
		if (panel.parentPlayObject == PlayObjectRootGUI.shared) {
		
			panel.SetWorldPosition(Vector2.zero);
		} else {
	        panel.SetWorldPosition(BF2Screen.center);
		}


        // 메신저 배경
        sprBG = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 0);

        // 닉네임 확인 창입니다.
        if (inputType == enNICKNAME_INPUT_TYPE.GIFT)
        {
            // Gift input has its own text; every other type shares the text used for fish-name
            // editing.
            textExplain = SETextMesh_Play.CreateTextMeshPlay(panel, 401070065);
        }
        // 물고기 이름 바꾸기
        else if (inputType == enNICKNAME_INPUT_TYPE.EDIT_FISH_NAME)
        {
            textExplain = SETextMesh_Play.CreateTextMeshPlay(panel, 401070060);
        }
        else
        {
            textExplain = SETextMesh_Play.CreateTextMeshPlay(panel, 401070060);
        }
        textExplain.SetLeftCenterAlignment();
        textExplain.SetPosition(-235, -65);

        // 유저이름
        textName = SETextMesh_Play.CreateTextMeshPlay(panel, 401050020);
        textName.SetCenterAlignment();
        textName.SetPosition(0, -6);
        // The table text is replaced by the name passed to Create.
        textName.textMesh.SetText(name);

        // 확인버튼
        sprBtnConfirm = GUIHelperClass.CreateButton(panel, enGUI_GLOBAL_DIALOG_BTN.YES, 401010010);
        sprBtnConfirm.SetPosition(-120, 64);

        sprBtnCancel = GUIHelperClass.CreateButton(panel, enGUI_GLOBAL_DIALOG_BTN.NO, 401010020); 
        sprBtnCancel.SetPosition(120, 64);

        // Starts at scale zero and grows to full size over half a second.
        panel.SetScale(0);
        PlayObjectTransitionScale.CreateTransition(panel, Vector2.one, 0.5f);

        panel.UpdateAnimationRecursively();

		if (panel.parentPlayObject == PlayObjectRootGUI.shared) {
			
			InputControl.shared.ADD_DelegateMethod_Override_GUI(TouchBegin, null, null, -120, false);
		} else {
	        InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, -70001);
		}

        // The back-button handler only returns true, so the hardware back key does nothing else
        // while the dialog is open.
        InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed, -70001);

    }

    // 하드웨어 뒤로가기 버튼을 눌렀을 때 (xperia)
    private bool BackPressed()
    {
        return true;
    }

    // 사라짐
    public void PlayObjectTransitionEndDelegate_Hide(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        // Runs when the shrink transition ends, destroying the panel tree and then this
        // GameObject.
        panel.Destroy();
        Destroy(this.gameObject);
    }

    /******************
     * 터치 함수
     * */
    private bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        // 확인
        if (sprBtnConfirm.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {
            if (delegateConfirm != null)
            {
                // The confirm delegate runs before the handlers are removed and the shrink starts.
                delegateConfirm();
            }
            
            BF2Sound.PlayButtonPush();

			// Removes both touch keys and the back handler, whichever registration Setup made, so
			// no further touch reaches this dialog during the shrink.
			InputControl.shared.DEL_DelegateMethod_Override_GUI(-120);
            InputControl.shared.DEL_DelegateMethod(-70001);
            InputControl.shared.DEL_DelegateMethod_BackPressed(-70001);

            PlayObjectTransitionScale.CreateTransition(panel, Vector2.zero, 0.5f, 0, PlayObjectTransitionEndDelegate_Hide);

            return true;
        }
        // 취소
        else if (sprBtnCancel.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()))
        {

            if (delegateCancel != null)
            {
                // Mirrors the confirm path with the cancel delegate.
                delegateCancel();
            }

            BF2Sound.PlayButtonPush();

			InputControl.shared.DEL_DelegateMethod_Override_GUI(-120);
            InputControl.shared.DEL_DelegateMethod(-70001);
            InputControl.shared.DEL_DelegateMethod_BackPressed(-70001);

            PlayObjectTransitionScale.CreateTransition(panel, Vector2.zero, 0.5f, 0, PlayObjectTransitionEndDelegate_Hide);

            return true;
        }


        // Touches outside both buttons still return true.
        return true;
    }

    /**
     * 유니티 메소드
     * */
    void Awake()
    {
    }

    /**
     * 유니티 메소드
     * */
    void OnDestroy()
    {
        // Skipped on application quit; otherwise the same three removals run again, which covers a
        // dialog destroyed without a button touch.
        if (BF2Global.bOnApplicationQuit == true)
        {
            return;
        }

		InputControl.shared.DEL_DelegateMethod_Override_GUI(-120);
        InputControl.shared.DEL_DelegateMethod(-70001);
        InputControl.shared.DEL_DelegateMethod_BackPressed(-70001);
    }
}
