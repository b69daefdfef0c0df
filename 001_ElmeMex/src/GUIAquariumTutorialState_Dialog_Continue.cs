/*
 * Tutorial step that on entry shows a yes/no global dialog and does nothing per frame, so progress
 * waits on the player's answer. Yes continues with ExplainButtons. No turns tutorial mode off,
 * calls ShowAquariumMainUIs(false), destroys the tutorial and advances the start-event controller
 * if one exists.
 */
using UnityEngine;

public class GUIAquariumTutorialState_Dialog_Continue : GUIAquariumTutorialState_Base
{
    //-------------------------------------------------------------------------
    public override void	FixedUpdate()
    {
    
    }

    //-------------------------------------------------------------------------
    public override void StateOn()
    {
        GUIAquariumTutorialState_Base.enStateType = TUTORIAL_STATE_TYPE.DIALOG_CONTINUE;

        GUIGlobalDialog.Create_YesNo(StartAquariumTutorial, EndAquariumTutorial).Show(404070130u);
    }

    private bool StartAquariumTutorial()
    {
        // 튜토리얼 계속
        AquariumTutorial.shared.SetActionState(new GUIAquariumTutorialState_ExplainButtons());
        return true;
    }

    private bool EndAquariumTutorial()
    {
        // 튜토리얼 종료
        AquariumPlay.bTutorialMode = false;
        AquariumPlay.shared.ShowAquariumMainUIs(false);

        // DestroyTutorial runs before the component is destroyed immediately, the same order as in
        // the Complete step.
        AquariumTutorial.shared.DestroyTutorial();
        GameObject.DestroyImmediate(AquariumTutorial.shared);

        if (AquariumStartEventController.Shared != null)
        {
            AquariumStartEventController.Shared.NextEvent();
        }

        return true;
    }

    //-------------------------------------------------------------------------
    public override void StateOff()
    {
    
    }

    //-------------------------------------------------------------------------
    public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        // Touches are not handled while the dialog is open.
        return false;
    }
}
