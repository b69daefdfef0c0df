/*
 * Shows the result screen of the casting minigame. The component stays disabled after Awake until
 * Show runs at the end of the round. Show builds the panel, scores the round against a reward
 * table, updates the best and world-best scores, and records and saves a local history entry. It
 * then registers a touch handler, starts the first action step and enables FixedUpdate. From then
 * on, touches and fixed updates go to the current action step, which SetActionState swaps.
 * MoveToUp places an object at y 700 and starts a position transition with its former position.
 */
using UnityEngine;

public class GUIStageMinigameCastingResult : MonoBehaviour {
	private PlayObjectPanel panel;
	
	protected internal SETextMesh_Play textTitle;
	
	protected internal SETextMesh_Play textYourScore;
	protected internal SETextMesh_Play textScore;
	
	protected internal SETextMesh_Play textReward;
	
	protected internal SETextMesh_Play textYourBestScore;
	protected internal SETextMesh_Play textBestScore;
	
	protected internal SETextMesh_Play textNewRecord;

  protected internal int resultDATAIndex;
	
	
	ActionStepStateBase actionState;
	
	public GUIStageMinigameCastingResult() {
	}
	
	public static GUIStageMinigameCastingResult shared = null;
	
	private void Awake() {
		shared = this;
		
		// Disabled so FixedUpdate does nothing until Show has finished setting up.
		enabled = false;
	}
	
	
	/// <summary>
	/// Forwards touches to the current step and returns true whether or not a step exists.
	/// </summary>
	public bool TouchBegin( Vector2 vLTPos, BF2Touch touch ) {
		if ( null != actionState ) {
			actionState.TouchBegin( vLTPos, touch );
		}
		
		return true;
	}
	
	private void FixedUpdate() {
		if ( null != actionState ) {
			actionState.FixedUpdate();
		}
	}
	
	public void Show() {
		shared = this;

    panel = PlayObjectPanel.CreatePanel( GUIStageCustum.shared );
		panel.name = "GUIStageMinigameCastingResult";
    //パネルの位置を指定
    panel.SetPosition( 480f, 0f );
		textTitle = SETextMesh_Play.CreateTextMeshPlay( panel, StageManager.shared.tableStage.GetStringName() );
		textTitle.SetCenterAlignment();
		textTitle.SetPosition( 0, 100 );
		
		textYourScore = SETextMesh_Play.CreateTextMeshPlay( panel, 409040110 );
		textYourScore.SetCenterAlignment();
		textYourScore.SetPosition( 0, 210 );
		
		textScore = SETextMesh_Play.CreateTextMeshPlay( textYourScore, 409040120 );
		textScore.SetCenterAlignment();
    textScore.textMesh.SetAppendFormatInTable( 0, GUIStageMinigameCasting.shared.GetPoint() );
    textScore.SetPosition( 0, 35 );
		
    //リザルト値の計算に必要
    int nResult = -1;
    // Counts this play as a clear of the stage; SaveToLocal below stores the change.
    UserStagePlayInfo info = UserStageInfo.shared.GetStageInfo( StageManager.shared.tableStage.UIID );
    info.clearCount++;

    BF2TableElementData data = BF2Table.shared.GetElement_DATA( 601000010 );
    resultDATAIndex = 0;

    // The reward is the iMax of the first row whose iMin exceeds the score, and resultDATAIndex
    // counts the rows passed. With iMin values 100 and 200, a score of 150 passes the first row
    // and stops at the second, giving its iMax and index 1.
    foreach ( TableElementDataRangeInt item in data.datas ) {//リザルトテーブルの所まで飛ぶ
      int nValue = item.iMin;
			
      if ( GUIStageMinigameCasting.shared.GetPoint() < nValue ) {
        nResult = item.iMax;
				break;
			}

      resultDATAIndex++;		
		}

    BGMScript.shared.SetFadeOut( 1f );
		
		// A score at or above every iMin takes the last row's iMax and leaves resultDATAIndex
		// equal to the row count.
		if ( -1 == nResult ) {//リザルトテーブル外にはみ出たら
			nResult = ((TableElementDataRangeInt)data.datas[data.datas.Length - 1]).iMax;
		}
		
    textReward = SETextMesh_Play.CreateTextMeshPlay( panel, 409040150 );//報酬ラベル
    textReward.SetCenterAlignment();
    textReward.textMesh.SetAppendFormatInTable( 0, nResult );//報酬画面文字列設定
    textReward.SetPosition( 0, 345 );

		textYourBestScore = SETextMesh_Play.CreateTextMeshPlay( panel, 409040050 );
		textYourBestScore.SetCenterAlignment();
    textYourBestScore.SetPosition( 0, 465 );
		
		textBestScore = SETextMesh_Play.CreateTextMeshPlay( textYourBestScore, 409040060 );
		textBestScore.SetCenterAlignment();
    bool bNewRecord = false;
    // The personal best is raised before the history entry and the best-score text are written, so
    // the text shows the new best.
    if ( GUIStageMinigameCasting.shared.GetPoint() > info.minigame_bestScore ) {
      bNewRecord = true;
      info.minigame_bestScore = GUIStageMinigameCasting.shared.GetPoint();
		}
    //ローカルに保存
    {
      MinigameResultHistroy localHist = new MinigameResultHistroy();
      localHist.minigameID = info.stageID;
      localHist.score = (uint)GUIStageMinigameCasting.shared.GetPoint();
      localHist.playedTimeTicksUTC = ElmeMex.Game.BigFish2.Converter.GetUlong( info.timeLastPlay );
      UserStageInfo.shared.AddMinigameResultHistory( localHist );
    }

    textBestScore.textMesh.SetAppendFormatInTable( 0, (int)info.minigame_bestScore );
    textBestScore.SetPosition( 0, 35 );
		
    bool bNewRecord_world = false;
    // The world best held in this stage info is compared separately, and a new world best stores
    // the local user's name with it.
    if ( GUIStageMinigameCasting.shared.GetPoint() > info.minigame_world_bestScore ) {
      bNewRecord_world = true;
      info.minigame_world_bestScore = GUIStageMinigameCasting.shared.GetPoint();//メモリ
      info.minigame_world_bestUser = UserProfileInfo.shared.GetUserName();//情報取得
		}
		
		uint nStringKind = 0;
		
    // A world record takes priority over a personal record; with neither, kind 0 is passed.
    if ( bNewRecord_world == true ) {
			nStringKind = 409040130;
    }
    else if ( bNewRecord == true ) {
			nStringKind = 409040140;
		}
		else {
			nStringKind = 0;
		}
		
		
		textNewRecord = SETextMesh_Play.CreateTextMeshPlay( panel, nStringKind );
		textNewRecord.SetCenterAlignment();
    textNewRecord.SetPosition( 0, 575 );
		// Hides the children while the panel stays active, leaving the action steps to reveal each
		// text.
		panel.UpdateAnimationRecursively();
		panel.SetActiveRecursively( false );
		panel.gameObject.SetActive( true );

    //ローカルにセーブする
    UserStageInfo.shared.SaveToLocal();
		
		
		// Registered under 211, the same key OnDestroy removes.
		InputControl.shared.ADD_DelegateMethod( TouchBegin, null, null, 211 );
		
    //ミニゲームの演出を開始する
    SetActionState( new GUIMinigameCastingResultAction_Title() );
		
		enabled = true;
	}
	
	/// <summary>
	/// The old step gets StateOff before the new one gets StateOn.
	/// </summary>
	public void SetActionState( ActionStepStateBase actionState_ ) {
		if ( null != actionState ) {
			actionState.StateOff();
		}
		actionState = actionState_;
		actionState.StateOn();
	}
	
	/// <summary>
	/// Puts the object at y 700 with x unchanged, shows it, and creates a position transition given
	/// its former position. The third argument is the distance divided by 2000, e.g. 0.2 for an
	/// object that started at y 300.
	/// </summary>
	public static PlayObjectTransitionPosition MoveToUp( PlayObjectBase pob, PlayObjectTransitionEndDelegate delegate_ ) {
    Vector2 posFrom = pob.GetPosition();
    Vector2 posTo = posFrom;
    posTo.y = 700;

    float fDist = Vector2.Distance( posFrom, posTo );

    pob.SetPosition( posTo );

    pob.SetActiveRecursively( true );
    pob.UpdateAnimationRecursively();
    return PlayObjectTransitionPosition.CreateTransition( pob, posFrom, fDist / 2000f, 1000, delegate_ );
  }
	
	
	private void OnDestroy() {
		if ( BF2Global.bOnApplicationQuit ) {
			return;
		}
		
		shared = null;
		// Unregisters the touch handler that Show added.
		InputControl.shared.DEL_DelegateMethod( 211 );
	}
}
