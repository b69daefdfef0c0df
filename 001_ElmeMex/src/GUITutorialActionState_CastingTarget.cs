/*
 * Casting target step. StateOn shows the system buttons and plays a line for arcade or one-touch
 * (none for simulation). It also places one fish-group animation on map layer B1 at cell (20, 10).
 * Any touch casts toward the nearest fish group by feeding a synthetic begin/end touch to
 * StageCellTouch. It then switches to the casting explanation step for the play mode. StateOff
 * destroys the fish groups.
 */
using UnityEngine;

public class GUITutorialActionState_CastingTarget : ActionStepStateBase {

	AnimationPlay[]	aniFishGroup = null; 

	public override void FixedUpdate() {
	}
	
	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase) {
	}
	
	public override void StateOn() {
		/// 시스템버튼.
		GUIStageSystemBtn.shared.Show();

		if(StageManager.shared.playMode == enSTAGE_PLAY_MODE.ARCADE) {
			/// 음성.
			ProAssistant.Speech(407110030, 99999);
		}
		else if(StageManager.shared.playMode == enSTAGE_PLAY_MODE.ONE_TOUCH) {
			ProAssistant.Speech(407130030, 99999);
		}
		
		/// 물고기를 찌 아래에 놓는다.
		aniFishGroup = new AnimationPlay[1];
		// Runs once. The activation delay 0.2f * i is 0 for the only fish group.
		for(int i = 0; i < 1; i++) {
			/// 물고기.
			aniFishGroup[i] = AnimationPlay.CreateAnimationPlay(BF2FilePath.EFFECT + "FISH_GROUP.ANI", 0);
			BF2Stage.shared.GetCurrentMap().InsertCustumObjectToLast(BF2STAGE_LAYER.B1, aniFishGroup[i]);

			/// 시간.
			aniFishGroup[i].gameObject.SetActive(false);
			aniFishGroup[i].SetActiavteWithDelay(0.2f * i);
		}

		/// 포지션.
		BF2Stage_Cell CellMgr = BF2Stage.shared.GetMap(0).GetGameData().GetCell();
		// Only index 0 is positioned. It uses the center of cell (20, 10) on map 0.
		aniFishGroup[0].SetPosition(CellMgr.GetCellInfo(20, 10).CellCenterPosition());
	}
	public override void StateOff() {
		/// 물고기.
		for(int i = 0; i < aniFishGroup.Length; i++) {
			aniFishGroup[i].Destroy();
		}
		aniFishGroup = null;

		ProAssistant.HideSpeech();
	}
	
	public override bool TouchBegin(Vector2 vLTPos, BF2Touch touch) {
		// The touch is compared in the same left-top screen-rate space as the fish positions. With
		// a single fish group, that group is picked wherever the player touches.
		Vector2 ltPos = touch.GetLTScreenPositionRate();
		float minDist = 999999f;
		Vector2 minDistPos = Vector2.zero;
		
		for(int i = 0; i < aniFishGroup.Length; i++) {
			float dist = Vector2.Distance(ltPos, aniFishGroup[i].GetPosition());
			if(minDist > dist) {
				minDist = dist;
				minDistPos = aniFishGroup[i].GetPosition();
			}
		}

		/// 공짜로 캐스팅시킴.
		BF2Touch t = new BF2Touch();
		// The chosen position is turned back into a touch position, and begin and end are sent at
		// once so the stage handles it as a tap.
		t.position = BF2Touch.GetLTScreenToTouchPos(minDistPos);
		StageCellTouch.shared.TouchBegin(Vector2.zero, t);
		StageCellTouch.shared.TouchEnd(Vector2.zero, t);


		/// 음.
		if(StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION) {
			GUIStageTutorial.shared.SetActionState(new GUITutorialActionState_ExplainCastingUI());
		}
		else {
			GUIStageTutorial.shared.SetActionState(new GUITutorialActionState_ExplainCastingUI_Arcade());
		}
		// The touch is consumed after the cast and the state change.
		return true;
	}
}
