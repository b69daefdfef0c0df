/*
 * Shop state for SHOP_STATE.PAST. It loads the SHOP_PREHIS map with the streamed STAGE08 clip and
 * speaks table entry 405030040. Init succeeds at once, and Kuma taps use the base class's empty
 * method.
 */
using UnityEngine ;

public class ShopStatePast : ShopStateBase
{
    //--------------------------------------------------------------------------
    private static ShopStatePast shared = null;
    /// <summary>
    /// Created on first call and reused until DestroyShopState clears the field.
    /// </summary>
    public static new ShopStateBase Shared()
    {
        if (shared == null)
        {
            shared = new ShopStatePast();
        }

        return shared ;
    }
    
    //--------------------------------------------------------------------------
    public override void LoadShopStage(GameObject bgmGO)
    {
        BF2Stage.SetInitStage("Maps/SHOP_PREHIS.BFS");
        bgmGO.GetComponent<AudioSource>().clip=(SEWebStreaming.shared.GetResource("DATA/BGM/STAGE08/STAGE08") as AudioClip);
    }

    //--------------------------------------------------------------------------
    public override void ShowKumaSpeech()
    {
        ShopMainManager.shared.ShowKumaSpeech(405030040);
    }

    public override void DestroyShopState()
    {
        shared = null;
    }
}
