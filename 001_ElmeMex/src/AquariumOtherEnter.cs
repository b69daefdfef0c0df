/*
 * Fetches another user's aquarium by name and, once the server answers, loads it into the shared
 * aquarium data in visit mode before moving to the aquarium scene. Every path, success or failure,
 * ends in NextSceneAquarium, which first checks or downloads the scene's asset bundle. The scene
 * changes only if that check permits it. Nonzero return codes skip loading; one of them shows no
 * dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using ElmeMex.Game.BigFish2;

public class AquariumOtherEnter
{
    public static void Enter( string userName )
    {
        PacketHandler_GetUserAquarium.GetUserAquarium( userName, 0, GetUserAquariumResult );
    }

    static void GetUserAquariumResult( UserAquarium userAquarium, List<byte> aquas, uint retCode )
    {
        if ( retCode == 99999999u )
        {
            NextSceneAquarium();
            return;
        }
        else if ( retCode == 120110013u )
        {
            GUIGlobalDialog.Create_Confirm( null ).Show( 401060320 );
            NextSceneAquarium();
            return;
        }
        else if ( retCode != 0u )
        {
            GUIGlobalDialog.Create_Confirm( null ).Show( 401060290 );
            NextSceneAquarium();
            return;
        }

        UserAquariumInfo.SetbVisitMode( true );
        // Only slot 0 is filled from the server reply. The other slots are disabled and marked not
        // loaded, so stale data from a previous visit stays hidden.
        UserAquariumInfo.Shared().GetAquariumData().aquariumAll[0].LoadFromServer( userAquarium.Aquarium, false );

        for ( int i = 1; i < UserAquariumInfo.Shared().GetAquariumData().aquariumAll.Length; i++ )
        {
            UserAquariumInfo.Shared().GetAquariumData().aquariumAll[i].enabled = false;
            UserAquariumInfo.Shared().GetAquariumData().aquariumAll[i].bLoadedFromServer = false;
        }

        UserAquariumInfo.visitUserAqaurium = userAquarium;
        // Each byte in aquas is used directly as a slot index, so aquas {0, 2} enables slots 0 and
        // 2.
        foreach ( byte aquasSn in aquas )
            UserAquariumInfo.Shared().GetAquariumData().aquariumAll[aquasSn].enabled = true;


        AquariumPlay.bOtherPlayerEnterAquarium = true;
        AquariumPlay.enterAquariumOtherUserName = userAquarium.Nickname;
        AquariumPlay.bOtherAquariumEnterMessageShow = true;


        NextSceneAquarium();
    }
    static void NextSceneAquarium()
    {
        BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload( GotoNextSceneAquarium, SCENE_LEVEL_NAME.AQUARIUM );
    }
    static void GotoNextSceneAquarium( bool bPermit )
    {
        // When the asset bundle is not permitted, the current scene stays active.
        if ( !bPermit )
            return;

        BF2SceneLevel.shared.SetCurrentTargetScene();
        BF2SceneLevel.shared.GotoNextScene( SCENE_LEVEL_NAME.AQUARIUM, true );
    }

}
