/*
 * Shop state for SHOP_STATE.NORMAL. It loads the SHOP_NORMAL map with the built-in shop BGM clip
 * and speaks table entry 405030020. Init succeeds at once, and Kuma taps fall through to the base
 * class's empty method.
 */
using UnityEngine ;

public class ShopStateNormal : ShopStateBase
{
    //--------------------------------------------------------------------------
    private static ShopStateNormal shared = null;
    public static new ShopStateBase Shared()
    {
        if (shared == null)
        {
            shared = new ShopStateNormal();
        }

        return shared ;
    }

    //--------------------------------------------------------------------------
    public override void LoadShopStage(GameObject bgmGO)
    {
        BF2Stage.SetInitStage("Maps/SHOP_NORMAL.BFS");
        bgmGO.GetComponent<AudioSource>().clip = (SEWebStreaming.shared.GetResource("DATA-BUILTIN/BGM/BGM_SHOP02") as AudioClip);
    }    

    //--------------------------------------------------------------------------
    public override void ShowKumaSpeech()
    {
        ShopMainManager.shared.ShowKumaSpeech(405030020);
    }

    /// <summary>
    /// Clears the singleton, so the next Shared() call creates a new instance.
    /// </summary>
    public override void DestroyShopState()
    {
        shared = null;
    }
}
