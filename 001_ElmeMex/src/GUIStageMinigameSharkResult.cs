/*
 * Builds and runs the result screen. Awake disables the component, so FixedUpdate does nothing
 * until Show. Show reads score, time and coins from GUIStageMinigameSharkAttack.shared and
 * increments the stage's clear count. It also updates the personal and world best, records a
 * history entry, saves locally, registers touches and starts the title action state. TouchBegin
 * and FixedUpdate then only forward to the current action state, and MoveToUp is a helper that
 * slides an object in from below.
 */
using UnityEngine;
using ElmeMex.Game.BigFish2;

public class GUIStageMinigameSharkResult : MonoBehaviour 
{
	public static GUIStageMinigameSharkResult shared = null;
	PlayObjectPanel panel = null;
	protected internal SETextMesh_Play textTitle;
	protected internal SETextMesh_Play textYourScore;
	protected internal SETextMesh_Play textYourTime;
	protected internal SETextMesh_Play textYourCoin;
	protected internal SETextMesh_Play textYourBestScore;
	protected internal SETextMesh_Play textWorldBestScore;
	protected internal int resultDATAIndex;
	
	
	ActionStepStateBase actionState;
	
	void Awake()
	{
		shared = this;
		// Disabled until Show so FixedUpdate does nothing before it.
		enabled = false;
	}
		
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		if( actionState != null )
			actionState.TouchBegin(vLTPos, touch);
		
		// Returns true whatever the state, so touches on this layer never pass through.
		return true;
	}

	void FixedUpdate()
	{
		if( actionState != null )
			actionState.FixedUpdate();
	}
		
	public void Show()
	{
		shared = this;
		
		panel = PlayObjectPanel.CreatePanel(GUIStageCustum.shared);
		panel.name = "GUIStageMinigameCastingResult";
		// Children placed at x 0 line up on the panel's x of 480.
		panel.SetPosition(480, 0);
				
		textTitle = SETextMesh_Play.CreateTextMeshPlay(panel, StageManager.shared.tableStage.GetStringName() );
		textTitle.SetCenterAlignment();
		textTitle.SetPosition(0,100);
			
		textYourScore = SETextMesh_Play.CreateTextMeshPlay(panel, 409040480);
		textYourScore.SetCenterAlignment();
		textYourScore.SetPosition(0,205);
		textYourScore.textMesh.SetAppendFormatInTable(0, GUIStageMinigameSharkAttack.shared.GetPoint());
		
		textYourTime = SETextMesh_Play.CreateTextMeshPlay(panel, 409040500);
		textYourTime.SetCenterAlignment();
		textYourTime.SetPosition(0,260);
		textYourTime.textMesh.SetAppendFormatInTable(0, (int)GUIStageMinigameSharkAttack.shared.fTime);
		
		textYourCoin = SETextMesh_Play.CreateTextMeshPlay(panel, 409040490);
		textYourCoin.SetCenterAlignment();
		textYourCoin.SetPosition(0,315);
		textYourCoin.textMesh.SetAppendFormatInTable(0, GUIStageMinigameSharkAttack.shared.coin.GetValue() );

		BGMScript.shared.SetFadeOut(1);

		textYourBestScore = SETextMesh_Play.CreateTextMeshPlay(panel, 409040520);
		textYourBestScore.SetCenterAlignment();
		textYourBestScore.SetPosition(0,445);
		
		UserStagePlayInfo stageInfo = UserStageInfo.shared.GetStageInfo(StageManager.shared.tableStage.UIID);
		// Counted on each call of Show, so two calls count two clears.
		stageInfo.clearCount++;
		
		bool bBestScore = false;
		// Strictly greater: a score equal to the best does not replace it.
		if( GUIStageMinigameSharkAttack.shared.GetPoint() > stageInfo.minigame_bestScore )	
		{
			bBestScore = true;
			stageInfo.minigame_bestScore = GUIStageMinigameSharkAttack.shared.GetPoint();	
		}

		MinigameResultHistroy minigameResultHistory = new MinigameResultHistroy();
		minigameResultHistory.minigameID = stageInfo.stageID;
		minigameResultHistory.score = (uint)GUIStageMinigameSharkAttack.shared.GetPoint();
		minigameResultHistory.coin = (uint)GUIStageMinigameSharkAttack.shared.coin.GetValue();		
		// The time comes from stageInfo.timeLastPlay, not from the current clock.
		minigameResultHistory.playedTimeTicksUTC = Converter.GetUlong( stageInfo.timeLastPlay);
					
		UserStageInfo.shared.AddMinigameResultHistory(minigameResultHistory);


		
		// Set after the update, so a new best shows this run's score.
		textYourBestScore.textMesh.SetAppendFormatInTable(0, (int)stageInfo.minigame_bestScore);
		
		bool bWorldBestScore = false;
		if( GUIStageMinigameSharkAttack.shared.GetPoint() > stageInfo.minigame_world_bestScore )	
		{
			bWorldBestScore = true;
			stageInfo.minigame_world_bestScore = GUIStageMinigameSharkAttack.shared.GetPoint();
			// A new world best is credited to the local user's name.
			stageInfo.minigame_world_bestUser = UserProfileInfo.shared.GetUserName();
		}
			
		textWorldBestScore = SETextMesh_Play.CreateTextMeshPlay(panel, 409040510);
		textWorldBestScore.SetCenterAlignment();
		textWorldBestScore.SetPosition(0,550);
		textWorldBestScore.textMesh.SetAppendFormatInTable(0, stageInfo.minigame_world_bestUser, stageInfo.minigame_world_bestScore);		

		panel.UpdateAnimationRecursively();
		// All children are made inactive first; the action states reveal them later, as MoveToUp
		// does.
		panel.SetActiveRecursively(false);
		panel.gameObject.SetActive(true);
		
		// Saved after every change above, so the clear count, bests and history are stored
		// together.
		UserStageInfo.shared.SaveToLocal();

		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, (int)enINPUT_LAYER.MINIGAME_SHARK_RESULT);
		
		SetActionState(new GUIMinigameSharkResultAction_Title());
		
		enabled = true;			
	}
		
	/// <summary>
	/// The old state gets StateOff before the new one gets StateOn; actionState_ must not be null.
	/// </summary>
	public void SetActionState(ActionStepStateBase actionState_)
	{
		if( actionState != null )
		{
			actionState.StateOff();
		}
		actionState = actionState_;
		actionState.StateOn();				
	}
	
	/// <summary>
	/// Moves pob to y 700, activates it and slides it back at 2000 units per second: from y 205 the
	/// distance is 495, so it takes 0.2475 seconds.
	/// </summary>
	public static PlayObjectTransitionPosition MoveToUp(PlayObjectBase pob, PlayObjectTransitionEndDelegate delegate_)
	{
		Vector2 vPrevPosition = pob.GetPosition();
		Vector2 vPosition;
		vPosition = vPrevPosition;
		vPosition.y = 700;
		float fDistance = Vector2.Distance(vPrevPosition, vPosition);
				
		pob.SetPosition(vPosition);		
		pob.SetActiveRecursively(true);
		pob.UpdateAnimationRecursively();
		
		return PlayObjectTransitionPosition.CreateTransition(pob, vPrevPosition, fDistance/2000.0f, 1000, delegate_);
	}
	
	void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit)
			return;
			
		shared = null;
		InputControl.shared.DEL_DelegateMethod((int)enINPUT_LAYER.MINIGAME_SHARK_RESULT);
	}	
}
