/*
 * Last step of the sequence: it hands off to the world-map asset bundle check, either directly or
 * after the level-up popup. When the profile level is 0, currentLevelExp is set to 100000 before
 * SetupLevelUp, and the popup's end callback LevelUP_HideEnd runs the same bundle check as the
 * else branch.
 */
using System;
using UnityEngine;

public class GUIFishingBelsaFenActionState_End_LevelUp : ActionStepStateBase
{
    public GUIFishingBelsaFenActionState_End_LevelUp()
    {
    }

    public override void FixedUpdate()
    {
    }

    public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
    }

    private void LevelUP_HideEnd()
    {
        BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.WORLD_MAP);
    }

    public override void StateOn()
    {
        if (UserProfileInfo.shared.Level == 0)
        {
            UserProfileInfo.shared.currentLevelExp = 100000;
            GUIPopupFishingLevelUp.shared.SetupLevelUp(new Action(this.LevelUP_HideEnd));
        }
        else
        {
            BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.WORLD_MAP);
        }
    }

    public override void StateOff()
    {
    }

    public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch) => 
        false;
}
