/*
 * Drives the one-touch hooking button: Show fades it in and only then registers the touch handler,
 * Hide fades it out and unregisters right away, and a touch during NIBBLE or BITE plays the button
 * animation once and feeds an accelerometer input to the angler's current action.
 */
using UnityEngine;

public class GUIFishingHookingOneTouch : MonoBehaviour
{
	public static GUIFishingHookingOneTouch shared;
	
	AnimationPlay aniHooking = null;
	
	bool bShow = false;

	// Use this for initialization
	void Awake()
	{
		shared = this;

		// Created inactive and fully transparent so that Show can fade it in from alpha 0.
		aniHooking = AnimationPlay.CreateAnimationPlay( GUIStageCustum.shared, BF2FilePath.HUD + "UI_CASTING_BOTTON.ANI", 6 );
		aniHooking.SetWorldPosition( new Vector2( 865.0f, 550.0f ) );
		aniHooking.bEndAnimation = true;
		aniHooking.gameObject.SetActive( false );
		aniHooking.SetColor( new Color( 1.0f, 1.0f, 1.0f, 0.0f ) );
	}

	public void Show()
	{
		// bShow makes repeated Show or Hide calls no-ops.
		if ( bShow )
			return;

		bShow = true;
		aniHooking.gameObject.SetActive( true );
		// Drops any running transition, such as a half-finished fade-out, before starting the
		// fade-in.
		PlayObjectTransitionManager.shared.Remove( aniHooking );
		PlayObjectTransitionColor.CreateTransition( aniHooking, new Color( 1.0f, 1.0f, 1.0f, 1.0f ), 0.1f, 0, PlayObjectTransitionEndDelegate_Show );
	}

	public void PlayObjectTransitionEndDelegate_Show( enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase )
	{
		// Touches are accepted only after the fade-in completes.
		InputControl.shared.ADD_DelegateMethod( TouchBegin, null, null, (int)enINPUT_LAYER.ONE_TOUCH_HOOKING );
	}

	public void PlayObjectTransitionEndDelegate_Hide( enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase )
	{
		aniHooking.gameObject.SetActive( false );
	}

	bool TouchBegin( Vector2 vLTPos, BF2Touch touch )
	{
		if ( ProAngler.shared.state == enANGLER_ACTION_STATE.NIBBLE || ProAngler.shared.state == enANGLER_ACTION_STATE.BITE ) {
			aniHooking.bEndAnimation = false;
			aniHooking.bLoopEndToFirstFrame = true;
			// Plays the button animation a single time.
			aniHooking.SetMaxLoopCnt( 1 );
			
			(ProAngler.shared.actions[(int)ProAngler.shared.state]).AddAccelerometer( Vector3.one*2.0f, 0.0f );
		}
		
		// Returns true for every touch on this layer, whatever the angler's state.
		return true;
	}

	public void Hide()
	{
		if ( !bShow )
			return;

		PlayObjectTransitionManager.shared.Remove( aniHooking );
		PlayObjectTransitionColor.CreateTransition( aniHooking, new Color( 1.0f, 1.0f, 1.0f, 0.0f ), 0.1f, 0, PlayObjectTransitionEndDelegate_Hide );
		// Input is removed at once, not at the end of the fade-out.
		InputControl.shared.DEL_DelegateMethod( (int)enINPUT_LAYER.ONE_TOUCH_HOOKING );
		
		bShow = false;
	}

	void OnDestroy()
	{
		shared = null;
		InputControl.shared.DEL_DelegateMethod( (int)enINPUT_LAYER.ONE_TOUCH_HOOKING );
	}
}
