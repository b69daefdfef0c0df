/*
 * Shows a one-shot popup after a failed equipment upgrade. Show creates a GameObject; its Awake
 * registers touchBegin with InputControl, and Init_UIs then builds a panel holding a frame
 * animation (chosen by the last played angler), a message (chosen by bKeepEnchant) and an OK
 * button. The panel starts at scale zero and grows to full size. Only after that opening
 * transition ends can a touch on OK start the shrink transition, whose end callback runs the exit
 * delegate and destroys the object. OnDestroy frees the panel and removes the touch handler.
 */
using UnityEngine;

public class GUIFailedStrengthen : MonoBehaviour
{
    private PlayObjectPanel playObjectRootPanel;
    
    private AnimationPlay aniFailedMainFrame;
    
    private SETextMesh_Play txtStrengthenFailedMessage;
    
    private SpritePlay sprBtnOK;
    
    private delegateClickButton deleClickExit;
    /// <summary>
    /// Set only by the open transition's end callback, so touches on OK are ignored until the popup
    /// has finished growing.
    /// </summary>
    private bool bPopupOpenOK = false;
    
    /// <summary>
    /// Points at the most recently awakened popup and is cleared in OnDestroy; a second popup
    /// overwrites it.
    /// </summary>
    public static GUIFailedStrengthen shared = null;
    
    /// <summary>
    /// Awake runs inside AddComponent, so the touch handler exists before Init_UIs builds the
    /// button. deleExit is stored after Init_UIs but is read only in the close callback, which
    /// cannot run before the open transition ends. deleExit may be null.
    /// </summary>
    public static GUIFailedStrengthen Show(delegateClickButton deleExit, uint itemID, int strengthenLevel, bool bKeepEnchant)
    {
        GameObject go = new GameObject("GUIFailedStrengthen");
        GUIFailedStrengthen script = go.AddComponent<GUIFailedStrengthen>();
        script.Init_UIs(itemID, strengthenLevel, bKeepEnchant);
        
        script.deleClickExit = deleExit;
        
        return script;
    }
    
    private void Init_UIs(uint id, int strengthenLevel, bool bKeepEnchantState)
    {
        playObjectRootPanel = PlayObjectPanel.CreatePanel(PlayObjectRoot.shared, "GUIFailedStrengthen");
        playObjectRootPanel.SetWorldPosition(BF2Screen.center);
        SpritePlay.CreateEntireImage(playObjectRootPanel);

        BF2TableElementEquip eqTableInfo = BF2Table.shared.GetElement_EQUIP(id);
        
        // Ariel and its Halloween variant use animation index 4, Joe and his variant use 3, and
        // every other angler uses 2, all from the same .ANI file.
        if(UserProfileInfo.shared.lastPlayedAngler == enANGLER.ARIEL || UserProfileInfo.shared.lastPlayedAngler == enANGLER.ARIEL_HALLOWEEN)
            aniFailedMainFrame = AnimationPlay.CreateAnimationPlay(playObjectRootPanel, BF2FilePath.BUILTIN_SHOP + "UPGRADE/SHOP_UPGRADE.ANI", 4);
        else if(UserProfileInfo.shared.lastPlayedAngler == enANGLER.JOE || UserProfileInfo.shared.lastPlayedAngler == enANGLER.JOE_HALLOWEEN)
            aniFailedMainFrame = AnimationPlay.CreateAnimationPlay(playObjectRootPanel, BF2FilePath.BUILTIN_SHOP + "UPGRADE/SHOP_UPGRADE.ANI", 3);
        else
            aniFailedMainFrame = AnimationPlay.CreateAnimationPlay(playObjectRootPanel, BF2FilePath.BUILTIN_SHOP + "UPGRADE/SHOP_UPGRADE.ANI", 2);
        
        aniFailedMainFrame.bEndAnimation = false;
        aniFailedMainFrame.SetMaxLoopCnt(1);
        
        // The main frame passes true when the server's UPGRADE_ITEM reply already reports the
        // failure, and false when the failure is shown from the inventory slot update.
        if(bKeepEnchantState == true)
            txtStrengthenFailedMessage = SETextMesh_Play.CreateTextMeshPlay(playObjectRootPanel, 405020030U);
        else
            txtStrengthenFailedMessage = SETextMesh_Play.CreateTextMeshPlay(playObjectRootPanel, 405020035U);
        txtStrengthenFailedMessage.SetPosition(0f, -130f);
        txtStrengthenFailedMessage.SetCenterAlignment();

        sprBtnOK = GUIHelperClass.CreateButton(playObjectRootPanel, enGUI_GLOBAL_DIALOG_BTN.YES, 401010010U);
        sprBtnOK.SetPosition(0f, 160f);
        sprBtnOK.SetScale(0.6f);
        
        // The panel is collapsed to zero before the scale transition to Vector2.one, so the popup
        // grows from nothing.
        playObjectRootPanel.SetScale(0f);
        playObjectRootPanel.UpdateAnimationRecursively();
        
        PlayObjectTransitionScale.CreateTransition(playObjectRootPanel, Vector2.one, 1f, -1000, TransitionEndDelegate_Open);
    }
    
    private void TransitionEndDelegate_Open(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        bPopupOpenOK = true;
    }

    /// <summary>
    /// Runs when the shrink to Vector2.zero finishes: the caller's delegate runs first, then
    /// Destroy triggers the OnDestroy cleanup.
    /// </summary>
    private void TransitionEndDelegate_Close(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
    {
        if (deleClickExit != null)
            deleClickExit();
        Destroy(gameObject);
    }

    /// <summary>
    /// Returns true whether or not the button was hit; the hit test uses the touch's screen-rate
    /// position rather than vLTPos.
    /// </summary>
    public bool touchBegin(Vector2 vLTPos, BF2Touch touch)
    {
        if(bPopupOpenOK == true && sprBtnOK.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()) == true)
        {
            // Shrinks with the same duration and key as the opening transition;
            // TransitionEndDelegate_Close finishes the teardown.
            PlayObjectTransitionScale.CreateTransition(playObjectRootPanel, Vector2.zero, 1f, -1000, TransitionEndDelegate_Close);
            BF2Sound.PlayButtonPush();
        }
        
        return true;
    }
    
    #region [ MonoBehaviour Methods ]

    void Awake()
    {
        shared = this;
        
        InputControl.shared.ADD_DelegateMethod(touchBegin, null, null, -59998);
    }

    void OnDestroy()
    {
        // During application quit all cleanup is skipped, so shared and the input registration are
        // left as they are.
        if(BF2Global.bOnApplicationQuit == true)
			return;

        shared = null;
        
        if(playObjectRootPanel != null)
        {
            playObjectRootPanel.Destroy();
            playObjectRootPanel = null;
        }

        // Removes the touch handler under the same key it was registered with in Awake.
        InputControl.shared.DEL_DelegateMethod(-59998);
    }
    
    #endregion
}
