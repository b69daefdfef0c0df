/*
 * Opens a page that claims touches. Show creates a new GameObject and adds this component, and its
 * Awake registers touchBegin under key -69991. Init_UIs then builds the root panel on the current
 * GUI stage and loads track 1 of the news scroll animation. OnDestroy removes the handler unless
 * the application is quitting.
 */
using UnityEngine;
/* 
 Provision Page
 */
public class GUIProvisionPage : MonoBehaviour
{
    // PlayObject Root
    PlayObjectPanel playObjectRootPanel;

    // BackGround right touch
    AnimationPlay aniDialogBase;
	SETextMesh_Play txtProvision;
	
    public static GUIProvisionPage Show(CloseDialog_End deleClose_)
    {
        GameObject objGo = new GameObject("GUIProvisionPage");
        GUIProvisionPage instance = objGo.AddComponent<GUIProvisionPage>();
		// Awake has already run inside AddComponent, so the handler is registered before the panel
		// exists.
		instance.Init_UIs();        
        return instance;
    }
	
	void Init_UIs()
	{
		playObjectRootPanel = PlayObjectPanel.CreatePanel(BF2Global.shared.GetCurrentGUICustum(), "GUIProvisionPage");		
        
        // BackGround right touch
        aniDialogBase = AnimationPlay.CreateAnimationPlay(playObjectRootPanel, BF2FilePath.BUILTIN_UI_SPLIT + "NEWS_SCROLL/UI_NEWS_SCROLL.ANI", 1);
		playObjectRootPanel.UpdateAnimationRecursively();
	}
	
	
	bool touchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		// Claims every touch routed to it, wherever it lands.
		return true;
	}
	#region Unity Methods

    /// <summary>
    /// Duing awake add step DelegateMethods
    /// </summary>
    void Awake()
    {        
        InputControl.shared.ADD_DelegateMethod(touchBegin, null, null, -69991);
           
    }
    /// <summary>
    /// Before Destory DelegateMethod Index init
    /// </summary>
    void OnDestroy()
    {        
        if (BF2Global.bOnApplicationQuit)
            return;
        InputControl.shared.DEL_DelegateMethod(-69991);       
    }
	#endregion  //Unity Methods

	
}
