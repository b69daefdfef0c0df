/*
 * Slides the bonus-points text up on entry. When that move ends, it switches the popup to the
 * combo-points state, which waits one second and then starts applying perfect-control points.
 */
using UnityEngine;

public class GUIFishingBelsaFenActionState_BonusPoints : ActionStepStateBase
{
	//-----------------------------------------------------------------------------------
	public GUIFishingBelsaFenActionState_BonusPoints()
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
		// The next state is chosen only in this callback, so this step lasts exactly as long as
		// the slide.
		GUIPopupFishingBelsaFen.shared.SetActionState(new GUIFishingBelsaFenActionState_ComboPointsApply());
	}
	
	public override void StateOn ()
	{
		// 움직이면서 진입
		GUIPopupFishingBelsaFen.MoveToUp(GUIPopupFishingBelsaFen.shared.textBonusPoints, PlayObjectTransitionEndDelegate);
	}
	
	public override void StateOff ()
	{
	}
}
