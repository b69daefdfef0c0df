/*
 * Fades the best-fishes caption in over one second, then switches the popup to the show-fishes
 * state.
 */
using UnityEngine;

public class GUIFishingBelsaFenActionState_CaughtFishesText : ActionStepStateBase
{
	//-----------------------------------------------------------------------------------
	public GUIFishingBelsaFenActionState_CaughtFishesText()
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
		GUIPopupFishingBelsaFen.shared.SetActionState(new GUIFishingBelsaFenActionState_ShowFishes());
	}	
	
	public override void StateOn ()
	{
		GUIPopupFishingBelsaFen.shared.textBestFishes.SetActiveRecursively(true);
		// Alpha is set to zero first, so the fade runs from fully transparent to opaque, whatever
		// alpha the text had before.
		GUIPopupFishingBelsaFen.shared.textBestFishes.SetColor(new Color(1f, 1f, 1f, 0f));
		// The end callback passed here is the only path to the next state.
		PlayObjectTransitionColor.CreateTransition(
			GUIPopupFishingBelsaFen.shared.textBestFishes,
			new Color(1f, 1f, 1f, 1f),
			1f, 
			0,
			PlayObjectTransitionEndDelegate);
	}
	
	public override void StateOff ()
	{
	}
}
