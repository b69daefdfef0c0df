/*
 * Shows an on-screen stick and turns touches on it into steering for the angler's fishing action.
 * Awake builds the stick sprite and a degree label, then registers touch handlers with
 * InputControl under id 234. Each touch passes its offset from the stick centre to SetControl,
 * which acts only while the angler is in the FISHING state. Releasing, showing or hiding the stick
 * sends a zero offset, which centres the direction and clears forward movement. OnDestroy removes
 * the handlers under the same id.
 */
using UnityEngine;

public class GUIFishingStickControl : MonoBehaviour
{
	public static GUIFishingStickControl shared = null;
	protected internal SpritePlay sprStick;
	protected internal SETextMesh_Play textDegree;
	
	void Awake()
	{
		shared = this;
		
		sprStick = SpritePlay.CreateSpritePlay( GUIStageCustum.shared.panelController, BF2FilePath.HUD + "UI_DIRECTION.ISP" );
		sprStick.SetPosition(100,300);
		sprStick.SetScale(1.5f);
		
		textDegree = SETextMesh_Play.CreateTextMeshPlay( sprStick, 402030010 );
		
		InputControl.shared.ADD_DelegateMethod(TouchBegin, TouchMove, TouchEnd, 234);
	}
	
	private void SetControl( Vector2 vStickOffset )
	{	
		// Outside FISHING, touches change nothing.
		if( ProAngler.shared.state != enANGLER_ACTION_STATE.FISHING ) return;
		
		AnglerActionFishing actionFishing = ProAngler.shared.actions[(int)enANGLER_ACTION_STATE.FISHING] as AnglerActionFishing;
		
		actionFishing.SetFishingForward( enANGLER_FISHING_FORWARD.FORWARD );
		
		// This is a dead zone of 50 units. A zero offset from TouchEnd, Show or Hide lands here,
		// so the label keeps its last angle.
		if( vStickOffset.magnitude < 50 )
		{
			//지그재그 해제
			actionFishing.SetFishingForward( enANGLER_FISHING_FORWARD.NONE );
			actionFishing.SetFishingDirection( enANGLER_FISHING_DIRECTION.CENTER );
			return;			
		}
	
		float fDegree = BF2Math.GetAngle(vStickOffset);
		// The right half (0–90 or 270–360) steers RIGHT and everything else steers LEFT. For
		// example, 120 degrees gives LEFT.
		if( (0 <= fDegree && fDegree <= 90) || (270 <= fDegree && fDegree <= 360) )
			actionFishing.SetFishingDirection( enANGLER_FISHING_DIRECTION.RIGHT );
		else
			actionFishing.SetFishingDirection( enANGLER_FISHING_DIRECTION.LEFT );
					
		SmartFishActionSwim actionSwim = SmartFish.shared.actions[(int)enSMART_FISH_ACTION_STATE.SWIM] as SmartFishActionSwim;
		
		// && binds tighter than ||, so the remaining-time test pairs only with the SWIM state.
		// Forward and back also need a push beyond 100 units.
		if( vStickOffset.magnitude > 100 && 
			(SmartFish.shared.state == enSMART_FISH_ACTION_STATE.HEAD_SHAKE ||
			SmartFish.shared.state == enSMART_FISH_ACTION_STATE.SWIM && actionSwim.fShakingMovingRemainTime > 0) )
		{
			//지그재그 돌때
			if( 45 <= fDegree && fDegree <= 135)
				actionFishing.SetFishingForward( enANGLER_FISHING_FORWARD.FORWARD );
			else if( 225 <= fDegree && fDegree <= 315)
				actionFishing.SetFishingForward( enANGLER_FISHING_FORWARD.BACK );
			else
				actionFishing.SetFishingForward( enANGLER_FISHING_FORWARD.NONE );
		}
		else
			actionFishing.SetFishingForward( enANGLER_FISHING_FORWARD.NONE );
		
		textDegree.textMesh.SetText( fDegree.ToString() );
	}

	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		Vector2 currentLTPos = touch.GetLTScreenPositionRate();
	
		// A touch that starts more than 150 units from the stick centre is refused and never
		// steers.
		if( Vector2.Distance( sprStick.GetPosition(), currentLTPos ) > 150 )
			return false;
		
		SetControl( currentLTPos - sprStick.GetPosition() );
		
		return true;
	}
	
	public void TouchMove(Vector2 vLTPos, BF2Touch touch)
	{
		Vector2 currentLTPos = touch.GetLTScreenPositionRate();
		// There is no distance check here, so a drag that leaves the 150-unit radius keeps
		// steering.
		SetControl( currentLTPos - sprStick.GetPosition() );
	}
	
	public void TouchEnd(Vector2 vLTPos, BF2Touch touch)
	{
		SetControl( Vector2.zero );
	}	
	
	public void Show()
	{
		sprStick.gameObject.SetActive(true);
		SetControl( Vector2.zero );
	}
	
	public void Hide()
	{
		sprStick.gameObject.SetActive(false);
		SetControl( Vector2.zero );
	}	
	
	void OnDestroy()
	{
		// During application quit this returns early, so shared is not cleared and the handler
		// stays registered.
		if(BF2Global.bOnApplicationQuit) return;

		shared = null;
		InputControl.shared.DEL_DelegateMethod(234);
	}
}
