/*
 * Step reached when a repeated tutorial finishes. It clears bReTutorial and shows a confirm
 * dialog. On confirm it checks the tutorial scene's asset bundle and downloads it if needed. If
 * permitted, it destroys the aquarium tutorial and goes to the tutorial scene.
 */
using UnityEngine;

public class GUIAquariumTutorialState_ReTutorialEnd : GUIAquariumTutorialState_Base
{
    //-------------------------------------------------------------------------
    public override void StateOn()
    {
        GUIAquariumTutorialState_Base.enStateType = TUTORIAL_STATE_TYPE.RETUTORIAL_END;

        // Cleared on entry, so the next Complete step takes the path that destroys the tutorial.
        AquariumPlay.bReTutorial = false;

        GUIGlobalDialog.Create_Confirm(Confirm).Show(408060020u);
    }

    //-------------------------------------------------------------------------
    public bool Confirm()
    {
        BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(GotoTutorial, SCENE_LEVEL_NAME.TUTORIAL);

        return true;
    }

    private void GotoTutorial(bool bPermit)
    {
        // Without permission the step returns and the aquarium tutorial stays in place.
        if (bPermit == false)
        {
            return;
        }
        AquariumTutorial.shared.DestroyTutorial();
        // The tutorial is torn down before the scene change is requested.
        GameObject.DestroyImmediate(AquariumTutorial.shared);

        BF2SceneLevel.shared.GotoNextScene(SCENE_LEVEL_NAME.TUTORIAL);
    }

    //-------------------------------------------------------------------------
    public override void	FixedUpdate()
    {
    
    }

    //-------------------------------------------------------------------------
    public override void StateOff()
    {
    
    }

    //-------------------------------------------------------------------------
    public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        return false;
    }
}
