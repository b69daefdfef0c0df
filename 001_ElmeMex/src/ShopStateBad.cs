/*
 * Shop state for SHOP_STATE.BAD. It loads the SHOP_BAD map with the streamed STAGE08 clip and
 * speaks table entry 405030010. InitKumaOK and OnKumaQuest come from the base class, so init
 * succeeds at once and Kuma taps take no action.
 */
using UnityEngine ;

public class ShopStateBad : ShopStateBase
{
    //--------------------------------------------------------------------------
    private static ShopStateBad shared = null;
    /// <summary>
    /// Hides ShopStateBase.Shared, so callers must name this class. The instance is created on the
    /// first call and reused until DestroyShopState clears it.
    /// </summary>
    public static new ShopStateBase Shared()
    {
        if (shared == null)
        {
            shared = new ShopStateBad();
        }

        return shared ;
    }

    //--------------------------------------------------------------------------
    public override void LoadShopStage(GameObject bgmGO)
    { 
        BF2Stage.SetInitStage("Maps/SHOP_BAD.BFS");
        bgmGO.GetComponent<AudioSource>().clip=(SEWebStreaming.shared.GetResource("DATA/BGM/STAGE08/STAGE08") as AudioClip);
    }

    public override void ShowKumaSpeech()
    {
        ShopMainManager.shared.ShowKumaSpeech(405030010);
    }

    public override void DestroyShopState()
    {
        shared = null;
    }
}
