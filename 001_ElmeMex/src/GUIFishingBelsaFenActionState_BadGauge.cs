/*
 * Runs one step of the result popup's chain of action states. On entry it slides the bad gauge
 * base up, and when that slide ends it switches the popup to the bonus-points state. It does no
 * per-frame work.
 */
using UnityEngine;

public class GUIFishingBelsaFenActionState_BadGauge : ActionStepStateBase
{
	//-----------------------------------------------------------------------------------
	public GUIFishingBelsaFenActionState_BadGauge()
	{
	}
	
	//-----------------------------------------------------------------------------------
	// Implements ActionStepStateBase
	public override void FixedUpdate()
	{
	}
	
	//-----------------------------------------------------------------------------------
	// Event handler
	
	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		// Replacing the popup's action state here is the only way this step ends, so it lasts as
		// long as the MoveToUp transition.
		GUIPopupFishingBelsaFen.shared.SetActionState(new GUIFishingBelsaFenActionState_BonusPoints());
	}
	
	public override void StateOn ()
	{
		GUIPopupFishingBelsaFen.MoveToUp(GUIPopupFishingBelsaFen.shared.sprBadGaugeBase, PlayObjectTransitionEndDelegate);
	}
	
	public override void StateOff ()
	{
	}
}
