/*
 * Default shop state: it loads nothing, shows no speech, ignores Kuma taps and reports InitKumaOK
 * true at once. Subclasses override what they need.
 */
using UnityEngine ;

public class ShopStateBase
{
    /// <summary>
    /// Returns null; each subclass hides this with its own singleton accessor.
    /// </summary>
    public static ShopStateBase Shared()
    {
        return null;
    }

    public virtual void LoadShopStage(GameObject bgmGO)
    { 
    }

    public virtual void ShowKumaSpeech()
    {  
    }

    public virtual void OnKumaQuest()
    { 
    }

    public virtual bool InitKumaOK()
    {
        return true;
    }

    public virtual void DestroyShopState()
    {
    }

}
