/*
 * Shop state for SHOP_STATE.GOOD. It loads the SHOP_GOOD map and the built-in shop BGM clip, then
 * adds a curtain animation to that map's BG layer. Its InitKumaOK reports false until the
 * achievement system, the reward GUI and the current custom GUI all exist. It then completes
 * achievement 701030050 if needed and sets up a reward for each newly completed key.
 */
using UnityEngine ;

public class ShopStateGood : ShopStateBase
{
    //--------------------------------------------------------------------------
    private static ShopStateGood shared = null;
    public static new ShopStateBase Shared()
    {
        if (shared == null)
        {
            shared = new ShopStateGood();
        }

        return shared ;
    }

    //--------------------------------------------------------------------------
    public override void LoadShopStage(GameObject bgmGO)
    {
        BF2Stage.SetInitStage("Maps/SHOP_GOOD.BFS");
        bgmGO.GetComponent<AudioSource>().clip = (SEWebStreaming.shared.GetResource("DATA-BUILTIN/BGM/BGM_SHOP02") as AudioClip);
        
        //커튼 애니 붙여넣기
        aniCurtain = AnimationPlay.CreateAnimationPlay(BF2Stage.shared.GetCurrentMap().GetStageMapLayer(BF2STAGE_LAYER.BG).stageTransform.GetPlayObjectManager().playObjectOwner, BF2FilePath.BUILTIN_SHOP + "SHOP_MAIN/SHOP_MAIN_DEV.ANI", 3);
        // The curtain is built on the map that SetInitStage has just set up; its loop count is
        // capped at 1 with both end flags off.
        aniCurtain.SetPosition(480.0f, 316.0f);
        aniCurtain.bEndAnimation = false;
        aniCurtain.bLoopEndToFirstFrame = false;
        aniCurtain.SetMaxLoopCnt(1);
    }
    //--------------------------------------------------------------------------
    private AnimationPlay aniCurtain;


    //--------------------------------------------------------------------------
    public override void ShowKumaSpeech()
    {
        ShopMainManager.shared.ShowKumaSpeech(405030030);
    }

    //--------------------------------------------------------------------------
    public override bool InitKumaOK()
    {
        // A false return makes ShopMainManager.RetryInitKumaState ask again one second later.
        if ((UserAchievement.shared == null) || (GUIAchievementReward.shared == null))
        {
            return false;
        }

        if (BF2Global.shared.GetCurrentGUICustum() == null)
        {
            return false;
        }

        // Completion is tried only while the state is not COMPLETE. On success, every recently
        // completed key is popped and its reward panel set up at Vector2.zero.
        if (UserAchievement.shared.GetAchievementState(701030050) != enACHIEVEMENT_STATE.COMPLETE)
        {
            if (UserAchievement.shared.SetComplete(701030050) == true)
            {
                // 달성했으면 뿌려준다.
                uint[] completeList = UserAchievement.shared.PopRecently_AchievementCompleteList();

                foreach (uint uiKey in completeList)
                {
                    GUIAchievementReward.shared.SetupReward(uiKey);
                    GUIAchievementReward.shared.GetPanel().SetPosition(Vector2.zero);
                }
            }
        }
        return true;
    }

    public override void DestroyShopState()
    {
        shared = null;
    }
}
