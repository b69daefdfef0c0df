/*
 * Result-screen step for the shark minigame: on entry it slides five text rows up into place with
 * delays from 0.5 to 0.9 seconds. When a transition that carries the end delegate finishes, it
 * installs GUIMinigameSharkResultAction_End on the shared result stage.
 */
using UnityEngine;

public class GUIMinigameSharkResultAction_YourScore : ActionStepStateBase {
	public GUIMinigameSharkResultAction_YourScore() {
	}

	public override void FixedUpdate() {
	}

	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase) {
		GUIStageMinigameSharkResult.shared.SetActionState( new GUIMinigameSharkResultAction_End() );
	}

	public override void StateOn() {
		GUIStageMinigameSharkResult.MoveToUp( GUIStageMinigameSharkResult.shared.textYourScore, null ).fDelay = 0.5f;
		GUIStageMinigameSharkResult.MoveToUp( GUIStageMinigameSharkResult.shared.textYourTime, null ).fDelay = 0.6f;
		// The last three rows carry the end delegate and each calls it when it arrives; the score
		// and time rows pass null.
		GUIStageMinigameSharkResult.MoveToUp( GUIStageMinigameSharkResult.shared.textYourCoin, PlayObjectTransitionEndDelegate ).fDelay = 0.7f;
		GUIStageMinigameSharkResult.MoveToUp( GUIStageMinigameSharkResult.shared.textYourBestScore, PlayObjectTransitionEndDelegate ).fDelay = 0.8f;
		GUIStageMinigameSharkResult.MoveToUp( GUIStageMinigameSharkResult.shared.textWorldBestScore, PlayObjectTransitionEndDelegate ).fDelay = 0.9f;
	}

	public override void StateOff() {
	}
}
