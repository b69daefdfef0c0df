/*
 * Runs the treasure minigame result screen as a chain of action steps, each installed on
 * GUIStageMinigameTreasureResult through SetActionState. The order is Title, YourScore, Reward,
 * YourBestScore, NewRecord, End. Each StateOn starts a slide or fade, and that transition's end
 * delegate installs the next step. Leaving Title swaps the background music. End waits for a tap
 * after one second, or for three seconds. It then turns the points into a grade and either shows
 * the grade or starts preparing the world map.
 */
using UnityEngine;

public class GUIMinigameTreasureResultAction_End : ActionStepStateBase {
	/// <summary>
	/// Seconds since StateOn, summed in FixedUpdate; both the timed end and the tap end read it.
	/// </summary>
	private float fEndTime;

	public GUIMinigameTreasureResultAction_End() {
	}

	public override void FixedUpdate() {
		fEndTime += Time.deltaTime;
		if( fEndTime >= 3 ) {
			End();
		}
	}

	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase) {
	}

	public override void StateOn() {
		fEndTime = 0;
	}

	public override void StateOff() {
	}

	public override bool TouchBegin( Vector2 vLTPos, BF2Touch touch ) {
		// A tap in the first second does nothing; after that it ends the screen early. Either way
		// the touch is reported as not handled.
		if( fEndTime >= 1 ) {
			End();
		}
		return false;
	}

	private void End() {
		// The grade comes from the saved info of the current stage, found by the stage table's
		// UIID, applied to the points scored in the treasure minigame.
		enMINIGAME_GRADE grade = UserStageInfo.shared.GetStageInfo( StageManager.shared.tableStage.UIID ).GetMinigameGrade( GUIStageMinigameTreasure.shared.GetPoint() );
		// NONE goes back to the world map; otherwise the grade is shown. Either way an empty state
		// replaces this one, so FixedUpdate stops calling End every tick past 3 s.
		if( grade == enMINIGAME_GRADE.NONE ) {
			GUIStageMinigameTreasureResult.shared.SetActionState( new ActionStepStateBase() );
			BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload( SCENE_LEVEL_NAME.WORLD_MAP );
		} else {
			GUIStageMinigameGrade.shared.Show( grade );
			GUIStageMinigameTreasureResult.shared.SetActionState( new ActionStepStateBase() );
		}
	}
}

public class GUIMinigameTreasureResultAction_NewRecord : ActionStepStateBase {
	public GUIMinigameTreasureResultAction_NewRecord() {
	}

	public override void FixedUpdate() {
	}

	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase) {
		// Reached when the two-second fade-in of the record label ends; the final step takes over.
		GUIStageMinigameTreasureResult.shared.SetActionState( new GUIMinigameTreasureResultAction_End() );
	}

	public override void StateOn() {
		// The label is switched on before the fade starts so the 2 s fade-in, beginning after 0.5
		// s, is visible.
		GUIStageMinigameTreasureResult.shared.textNewRecord.gameObject.SetActive(true);
		PlayObjectTransitionColor.CreateTransitionFadeIn( GUIStageMinigameTreasureResult.shared.textNewRecord, 2, PlayObjectTransitionEndDelegate ).fDelay = 0.5f;
	}

	public override void StateOff() {
	}
}

public class GUIMinigameTreasureResultAction_Reward : ActionStepStateBase {
	public GUIMinigameTreasureResultAction_Reward() {
	}

	public override void FixedUpdate() {
	}

	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase) {
		// The reward row has finished sliding in, so the best-score row goes next.
		GUIStageMinigameTreasureResult.shared.SetActionState( new GUIMinigameTreasureResultAction_YourBestScore() );
	}

	public override void StateOn() {
		GUIStageMinigameTreasureResult.MoveToUp( GUIStageMinigameTreasureResult.shared.textReward, PlayObjectTransitionEndDelegate ).fDelay = 0.5f;
	}

	public override void StateOff() {
	}
}

public class GUIMinigameTreasureResultAction_Title : ActionStepStateBase {
	public GUIMinigameTreasureResultAction_Title() {
	}

	public override void FixedUpdate() {
	}

	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase) {
		// The title has landed, so the score rows follow.
		GUIStageMinigameTreasureResult.shared.SetActionState( new GUIMinigameTreasureResultAction_YourScore() );
	}

	public override void StateOn() {
		GUIStageMinigameTreasureResult.MoveToUp( GUIStageMinigameTreasureResult.shared.textTitle, PlayObjectTransitionEndDelegate ).fDelay = 0.5f;
	}

	public override void StateOff() {
		// This runs when the title step is replaced. The background music switches to the
		// stage-clear clip at normal pitch and fades in over 0.5 s.
		BGMScript.shared.audio.clip = (AudioClip)SEWebStreaming.shared.GetResource( "DATA/07_UI/HUD/STAGE_CLEAR02" );
		BGMScript.shared.audio.pitch = 1;
		BGMScript.shared.audio.Play();
		BGMScript.shared.SetFadeIn( 0.5f );
	}
}

public class GUIMinigameTreasureResultAction_YourBestScore : ActionStepStateBase {
	public GUIMinigameTreasureResultAction_YourBestScore() {
	}

	public override void FixedUpdate() {
	}

	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase) {
		// The new-record step runs after the best-score slide whether or not a record was set.
		GUIStageMinigameTreasureResult.shared.SetActionState( new GUIMinigameTreasureResultAction_NewRecord() );
	}

	public override void StateOn() {
		GUIStageMinigameTreasureResult.MoveToUp( GUIStageMinigameTreasureResult.shared.textYourBestScore, PlayObjectTransitionEndDelegate ).fDelay = 0.5f;
	}

	public override void StateOff() {
	}
}

public class GUIMinigameTreasureResultAction_YourScore : ActionStepStateBase {
	public GUIMinigameTreasureResultAction_YourScore() {
	}

	public override void FixedUpdate() {
	}

	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase) {
		GUIStageMinigameTreasureResult.shared.SetActionState( new GUIMinigameTreasureResultAction_Reward() );
	}

	public override void StateOn() {
		// The score text has no delegate. Only the score panel, which starts half a second later,
		// moves on to Reward.
		GUIStageMinigameTreasureResult.MoveToUp( GUIStageMinigameTreasureResult.shared.textYourScore, null ).fDelay = 0.5f;
		GUIStageMinigameTreasureResult.MoveToUp( GUIStageMinigameTreasureResult.shared.panel_Score, PlayObjectTransitionEndDelegate ).fDelay = 1;
	}

	public override void StateOff() {
	}
}
