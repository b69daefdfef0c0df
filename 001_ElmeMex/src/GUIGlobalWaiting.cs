/*
 * Shows a modal waiting screen of a half-dark blocker, a loading animation and a message, and
 * consumes touches until it is hidden. One instance is kept in shared: Create makes the GameObject
 * once and then calls CreateUI, which builds or reuses the three objects, attaches them to a
 * parent and fades them in. Hide calls DestroyUI to fade them out; the fade's end callback
 * destroys them and removes the touch handlers, while the GameObject stays for the next Create.
 */
using UnityEngine;

public class GUIGlobalWaiting : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy.
	/// </summary>
	static GUIGlobalWaiting shared;
    
    SpritePlay sprEntireBlock;
    AnimationPlay aniLoading;
    SETextMesh_Play text;
    
    PlayObjectBase parent;
    uint tableMsgID;
    
    public static void Hide()
    {
        if( shared != null )
            shared.DestroyUI();
    }
    public static GUIGlobalWaiting Create( uint tableMsgID_, PlayObjectBase parent_ = null )
    {
        if( shared == null )
        {
            GameObject gb = new GameObject( "GUIGlobalWaiting" );
            // AddComponent runs Awake at once, which sets shared before the lines below use it.
            gb.AddComponent<GUIGlobalWaiting>();
        }
        shared.parent = parent_;
        shared.tableMsgID = tableMsgID_;
        shared.CreateUI();
        return shared;
    }
    
    void CreateUI()
    {
        if( sprEntireBlock == null )
        {
            sprEntireBlock = SpritePlay.CreateEntireImage();
            aniLoading = AnimationPlay.CreateAnimationPlay( BF2FilePath.BUILTIN + "EFFECT/LOADING.ANI" );
            text = SETextMesh_Play.CreateTextMeshPlay( 401020090 );
        }
        else
        {
			
			// On reuse, pending transitions are dropped so an unfinished fade-out cannot reach
			// PlayObjectTransitionEndDelegate_Hide and destroy the reused objects.
			PlayObjectTransitionManager.shared.Remove( sprEntireBlock );
			PlayObjectTransitionManager.shared.Remove( aniLoading );
			PlayObjectTransitionManager.shared.Remove( text );
        }
        // The objects are detached and appended last to the chosen parent: the given one, else the
        // GUI root if it exists, else the plain root.
        sprEntireBlock.Detach();
        aniLoading.Detach();
        text.Detach();
        if( parent != null )
        {
            parent.playObjectManager.InsertToLast( sprEntireBlock );
            parent.playObjectManager.InsertToLast( aniLoading );
            parent.playObjectManager.InsertToLast( text );
        }
        else
        {
			if( PlayObjectRootGUI.shared != null )
			{
				PlayObjectRootGUI.shared.playObjectManager.InsertToLast( sprEntireBlock );
				PlayObjectRootGUI.shared.playObjectManager.InsertToLast( aniLoading );
				PlayObjectRootGUI.shared.playObjectManager.InsertToLast( text );
			}
			else
			{
				PlayObjectRoot.shared.playObjectManager.InsertToLast( sprEntireBlock );
				PlayObjectRoot.shared.playObjectManager.InsertToLast( aniLoading );
				PlayObjectRoot.shared.playObjectManager.InsertToLast( text );
			}
        }
		// The blocker's touch handler goes to the GUI override level when attached to the GUI
		// root, otherwise to -220000; the old registration is deleted first, so repeated Create
		// calls keep one handler.
		if( sprEntireBlock.parentPlayObject == PlayObjectRootGUI.shared )
		{
			InputControl.shared.DEL_DelegateMethod_Override_GUI( -2147483646 );
			InputControl.shared.ADD_DelegateMethod_Override_GUI( TouchBegin, null, null,
					-2147483646, false );
		}
		else
		{
			InputControl.shared.DEL_DelegateMethod( -220000 );
			InputControl.shared.ADD_DelegateMethod( TouchBegin, null, null,
					-220000 );
		}
		
		float fOffsetX = 0;
		float fOffsetY = 0;
		// In aquarium scenes positions shift by (-480, -320), putting the loader at (0, 0) and the
		// text at (0, 160).
		if( BF2SceneLevel.shared.CurrentScene.Contains( SCENE_LEVEL_NAME.AQUARIUM ) )
		{
			fOffsetX = -480f;
			fOffsetY = -320f;
		}
        sprEntireBlock.SetColor( new Color( 0, 0, 0, 0 ) );
        sprEntireBlock.UpdateAnimationRecursively();

		aniLoading.SetWorldPosition( 480f + fOffsetX, 320f + fOffsetY );
		aniLoading.SetColor( new Color( 1, 1, 1, 0 ) );
		aniLoading.UpdateAnimationRecursively();
		
		text.SetCenterAlignment();
		text.SetWorldPosition( 480f + fOffsetX, 480f + fOffsetY );
		text.SetColor( new Color( 1, 1, 1, 0 ) );
		text.UpdateAnimationRecursively();
		text.textMesh.SetTable( tableMsgID );

        // The block was just made transparent, so this is 0.5; the blocker fades to alpha 0.5 and
        // the loader and text to opaque.
        float fPerSecondColor = 0.5f - sprEntireBlock.GetColor().a;
		PlayObjectTransitionColor.CreateTransition( sprEntireBlock, new Color( 0, 0, 0, (float)( 0.5*(0.5/0.5) ) ), fPerSecondColor );
		PlayObjectTransitionColor.CreateTransition( aniLoading, new Color( 1, 1, 1, 1 ), fPerSecondColor );
		PlayObjectTransitionColor.CreateTransition( text, new Color( 1, 1, 1, 1 ), fPerSecondColor );
	}
    public void DestroyUI()
    {
		if( sprEntireBlock != null )
        {
			PlayObjectTransitionManager.shared.Remove( sprEntireBlock );
			PlayObjectTransitionManager.shared.Remove( aniLoading );
			PlayObjectTransitionManager.shared.Remove( text );
			// Only the blocker's fade carries the end callback, which destroys all three; the
			// blocker's current alpha is passed as the third argument.
			PlayObjectTransitionColor.CreateTransition( sprEntireBlock, new Color( 0, 0, 0, 0 ), sprEntireBlock.GetColor().a, 0, PlayObjectTransitionEndDelegate_Hide );
			PlayObjectTransitionColor.CreateTransition( aniLoading, new Color( 1, 1, 1, 0 ), sprEntireBlock.GetColor().a );
			PlayObjectTransitionColor.CreateTransition( text, new Color( 1, 1, 1, 0 ), sprEntireBlock.GetColor().a );
        }
    }
    public void PlayObjectTransitionEndDelegate_Hide( enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase )
    {
        sprEntireBlock.Destroy();
        sprEntireBlock = null;
        text.Destroy();
        text = null;
        aniLoading.Destroy();
        aniLoading = null;
        // Both handler levels are removed, since either one may have been registered.
        InputControl.shared.DEL_DelegateMethod_Override_GUI( -2147483646 );
        InputControl.shared.DEL_DelegateMethod( -220000 );
    }
	void Awake()
	{
        shared = this;
	}
    /// <summary>
    /// Consumes every touch while the blocker exists.
    /// </summary>
    public bool TouchBegin( Vector2 vLTPos, BF2Touch touch )
    {
        if( sprEntireBlock != null )
            return true;
        return false;
    }
	void OnDestroy()
	{
		if( BF2Global.bOnApplicationQuit )
			return;
	    shared = null;
	}
}
