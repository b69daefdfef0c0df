/*
 * Shows the stage intro popup. Awake builds a transparent panel with the stage title, play mode,
 * star record, best single score and advantage text, and registers TouchBegin under input key 203.
 * FixedUpdate does nothing while a LoadingManager exists; otherwise it fades the panel in once
 * fShowTime climbs from -1 to 0 and fades it out at 5 seconds, and a touch after 2 seconds hides
 * it too. The fade-out callback destroys the panel. On stage 301010090 with an assistant present,
 * it starts a speech and re-enables FixedUpdate to wait for the speech and the assistant leaving.
 * Otherwise it releases key 203 and shows the stage buttons, and it then adds tutorials,
 * auto-equips gear and applies or offers the guide book.
 */
using UnityEngine;

public class GUIPopupFishingPlayInfo : MonoBehaviour {
	public static GUIPopupFishingPlayInfo	shared;
	
	PlayObjectPanel		panel;
	
	SETextMesh_Play		textTitle;
	SETextMesh_Play		textPlayMode;
	SETextMesh_Play		textYourBestScore;
	SETextMesh_Play		textBestSingleScore;
	
	SETextMesh_Play		textAdvantage;
	SETextMesh_Play		textAdvantageDescription;
	
	AnimationPlay[]		aniStar;
	
	/// <summary>
	/// Starts at -1, so the panel waits one second of FixedUpdate time before Show; from 0 to 5 it
	/// counts display time.
	/// </summary>
	float				fShowTime = -1;
	
	/// <summary>
	/// Set once the assistant is told to move out; FixedUpdate then waits for ProAssistant.shared
	/// to become null.
	/// </summary>
	bool				bWaitingAssistantMoveOut;
	/// <summary>
	/// Set when the assistant speech starts in the hide callback; FixedUpdate waits for the speech
	/// to end.
	/// </summary>
	bool				bWaitingSpeechEnd;
	//----------------------------------------------------------
	void Awake(){
		shared = this;

		panel = PlayObjectPanel.CreatePanel(GUIStageCustum.shared);
		panel.name = "GUIPopupFishingPlayInfo";
		panel.SetPosition(BF2Screen.center);
		// Starts fully transparent; Show fades it to white.
		panel.SetColor(new Color(1,1,1,0));

		textTitle = SETextMesh_Play.CreateTextMeshPlay(panel,
											StageManager.shared.tableStage.GetStringNameInGame());
		textTitle.SetPosition(0, -205);
		textTitle.SetCenterAlignment();

		if(StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION){
			textPlayMode = SETextMesh_Play.CreateTextMeshPlay(panel, 402040210);
		}else{
			textPlayMode = SETextMesh_Play.CreateTextMeshPlay(panel, 402040200);
		}
		textPlayMode.SetPosition(0,-150);
		textPlayMode.SetCenterAlignment();
		

		textYourBestScore = SETextMesh_Play.CreateTextMeshPlay(panel,
											402040220);
		textYourBestScore.SetCenterAlignment();
		textYourBestScore.SetPosition(0, -70);

		textBestSingleScore = SETextMesh_Play.CreateTextMeshPlay(panel,
											402040550);
		StageRankingData	rankingData = UserStageRankingInfo.shared.GetStageRankingDataFromCache(StageManager.shared.tableStage.UIID);

		// With no cached personal ranking entry, the best single score shows 0.
		if( rankingData.myInfo == null ){
			textBestSingleScore.textMesh.SetAppendFormatInTable(0, 0);
		} else {
			textBestSingleScore.textMesh.SetAppendFormatInTable(0, rankingData.myInfo.m_score);
		}
		textBestSingleScore.SetCenterAlignment();
		textBestSingleScore.SetPosition(0, 55);
		
		textAdvantage = SETextMesh_Play.CreateTextMeshPlay(panel,
											402040230);
		textAdvantage.SetCenterAlignment();
		textAdvantage.SetPosition(0, 125);

		UserStagePlayInfo	stagePlayInfo = UserStageInfo.shared.GetStageInfo(StageManager.shared.tableStage.UIID);
		int	iStarRecord = stagePlayInfo.GetStarRecord( StageManager.shared.playMode );
		
		bool	bDiamond = false;
		// A record of 6 is drawn as five stars using animation 2 of the star file instead of
		// animation 1.
		if(iStarRecord == 6){	// Diamond
			bDiamond = true;
			iStarRecord = 5;
		}
		
		aniStar = new AnimationPlay[iStarRecord];
		float	fwidth = 55;
		// Stars are centered 55 apart under textYourBestScore: for 3 stars fFirstPosX is 55,
		// giving x = -55, 0 and 55.
		float	fFirstPosX = (iStarRecord-1)*fwidth/2;
		for(int iStar=0; iStar<iStarRecord; iStar++){
			if(bDiamond){
				aniStar[iStar] = AnimationPlay.CreateAnimationPlay(textYourBestScore, BF2FilePath.BUILTIN+"EFFECT/UI_STAR.ANI", 2);
			}else{
				aniStar[iStar] = AnimationPlay.CreateAnimationPlay(textYourBestScore, BF2FilePath.BUILTIN+"EFFECT/UI_STAR.ANI", 1);
			}
			aniStar[iStar].bEndAnimation = true;
			aniStar[iStar].SetMaxLoopCnt(1);
			aniStar[iStar].SetPosition(new Vector2(-fFirstPosX+fwidth*iStar, 50));
		}
		// With no stars, a fallback text takes their place.
		if(iStarRecord == 0){
			SETextMesh_Play textUnavailVal = SETextMesh_Play.CreateTextMeshPlay(textYourBestScore,
											402040225);
			textUnavailVal.SetCenterAlignment();
			textUnavailVal.SetPosition(0, 50);
		}
		
		textAdvantageDescription = SETextMesh_Play.CreateTextMeshPlay(textAdvantage,
											402040310, 999999);
		// Offset from textAdvantage by half of its height plus 5.
		textAdvantageDescription.SetPosition(0, textAdvantage.textMesh.GetSize().y/2 + 5);
		textAdvantageDescription.textMesh.SetAnchor(TextAnchor.UpperCenter);
		textAdvantageDescription.textMesh.SetAlignment(TextAlignment.Center);
		textAdvantageDescription.textMesh.SetLineSpacing(1.4f);
		
		SetAdvantageDescription();
		panel.UpdateAnimationRecursively();
		
		InputControl.shared.ADD_DelegateMethod(new DelegateMethod_TouchBegin(TouchBegin), null, null, 203);
		
		// Stage 301010091 hides the play mode, star record and advantage lines, leaving the title
		// and best single score.
		if( StageManager.shared.tableStage.UIID == 301010091 ){
			textYourBestScore.gameObject.SetActive(false);
			textAdvantage.gameObject.SetActive(false);
			textPlayMode.gameObject.SetActive(false);
		} else if(  BF2SceneLevel.shared != null
				&& BF2SceneLevel.shared.PrevPrevScene != null
				&& !BF2SceneLevel.shared.PrevPrevScene.Equals(SCENE_LEVEL_NAME.WORLD_MAP)
				&& !BF2SceneLevel.shared.PrevPrevScene.Equals(string.Empty)){
			// When the scene two steps back is set and is neither the world map nor empty, the
			// popup is skipped. The hide callback then runs at once with CANCEL, so tutorials,
			// equipment and the guide book are still set up.
			enabled = false;
			TransitionColorEnd_Hide(enPLAYOBJECT_TRANSITION.CANCEL, null);
		}
	}
	//-----------------------------------------------------------
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch){
		// Hides only after 2 seconds of display and while still enabled; Hide disables the
		// component, so a second touch cannot restart the fade.
		if( fShowTime >= 2.0f && enabled && panel != null ){
			Hide();
		}
		return true;
	}
	//-----------------------------------------------------------
	void SetAdvantageDescription(){
		// One line for the play mode and, for the Ariel, Branden or Joe anglers or their Halloween
		// variants, one more line; AppendLine ends each with a line break.
		System.Text.StringBuilder	description = new System.Text.StringBuilder();
		System.Collections.Generic.List<string> strDescription = new System.Collections.Generic.List<string>();
		if(StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION){
			strDescription.Add(BF2Table.shared.GetElement_STRING(402040320).GetString());
		}else{
			strDescription.Add(BF2Table.shared.GetElement_STRING(402040310).GetString());
		}
		
		if(StageManager.shared.angler == enANGLER.ARIEL || StageManager.shared.angler == enANGLER.ARIEL_HALLOWEEN){
			strDescription.Add(BF2Table.shared.GetElement_STRING(402040340).GetString());
		}else if(StageManager.shared.angler == enANGLER.BRANDEN || StageManager.shared.angler == enANGLER.BRANDEN_HALLOWEEN){
			strDescription.Add(BF2Table.shared.GetElement_STRING(402040350).GetString());
		}else if(StageManager.shared.angler == enANGLER.JOE || StageManager.shared.angler == enANGLER.JOE_HALLOWEEN){
			strDescription.Add(BF2Table.shared.GetElement_STRING(402040330).GetString());
		}
		
		for(int i=0; i<strDescription.Count; i++){
			description.AppendLine(strDescription[i]);
		}
		textAdvantageDescription.textMesh.SetText(description.ToString());
	}
	//-----------------------------------------------------------
	void FixedUpdate () {
		// While waiting for the assistant to leave, each step returns early; once
		// ProAssistant.shared is null, input is released and the stage buttons are shown.
		if( bWaitingAssistantMoveOut ){
			if(ProAssistant.shared == null){
				enabled = false;
		        InputControl.shared.DEL_DelegateMethod(203);
				GUIStageSystemBtn.shared.Show();
				if(GUIStageSinglePoint.shared != null){
					GUIStageSinglePoint.shared.Show();
				}
				return;
			}
			return;
			
		}else if( bWaitingSpeechEnd ){
			// When the speech ends, stage 301010090 sends the assistant out and keeps waiting; any
			// other stage releases input at once.
			if( ProAssistant.IsSpeechON() == false ){
				bWaitingSpeechEnd = false;
				if( StageManager.shared.tableStage.UIID == 301010090 ){
					bWaitingAssistantMoveOut = true;
					ProAssistant.shared.SetState(enASSISTANT_ACTION_STATE.MOVE_OUT);
				}else{
					enabled = false;
			        InputControl.shared.DEL_DelegateMethod(203);
					GUIStageSystemBtn.shared.Show();
					if(GUIStageSinglePoint.shared != null){
						GUIStageSinglePoint.shared.Show();
					}
				}
			}
			return;
		}
		
		// The timer is held while a LoadingManager exists.
		if( LoadingManager.shared != null ){
			return;
		}
		
		if(fShowTime < 0){
			fShowTime += Time.deltaTime;
			if(fShowTime >= 0){
				Show();
			}
		} else if(fShowTime < 5.0f){
			fShowTime += Time.deltaTime;
			if(fShowTime >= 5.0f){
				Hide();
			}
		}
	}
	//-----------------------------------------------------------
	public void TransitionColorEnd_Show(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase){
	}
	//-----------------------------------------------------------
	public void TransitionColorEnd_Hide(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase){
		// Cleared when the assistant speech starts, which skips the guide book step in that path.
		bool	bCheckAssistantRule = true;

		panel.Destroy();
		panel = null;

		textTitle = null;
		textPlayMode = null;
		textYourBestScore = null;
		textAdvantage = null;
		textAdvantageDescription = null;
		aniStar = null;
		
		BF2SceneLevel.shared.UnLoadUnUsedAssets();

		// Re-enabling restarts FixedUpdate for the speech wait; key 203 stays registered until the
		// assistant sequence finishes.
		if(ProAssistant.shared != null && StageManager.shared.tableStage.UIID == 301010090){
			enabled = true;
			ProAssistant.Speech(407500020);
			bWaitingSpeechEnd = true;
			bCheckAssistantRule = false;
		} else {
			InputControl.shared.DEL_DelegateMethod(203);
			GUIStageSystemBtn.shared.Show();
			if(GUIStageSinglePoint.shared != null){
				GUIStageSinglePoint.shared.Show();
			}
		}
		
		// Level type 0 or BRONZE counts as a new player.
		bool bIsNewbleGamer = (UserProfileInfo.shared.LevelType == 0 || UserProfileInfo.shared.LevelType == enPLAYER_LEVEL_TYPE.BRONZE);
		if(bIsNewbleGamer){
			// For new players, simulation mode adds the light tutorial when
			// checkSimulationModePlay returns false or on stage 301010010; other modes add it only
			// on stage 301010010.
			if(StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION){
				if(UserStageInfo.shared.checkSimulationModePlay() == false){
					GUIStageCustum.shared.gameObject.AddComponent<GUIStageLightTutorial>();
				} else if (StageManager.shared.tableStage.UIID == 301010010){
					GUIStageCustum.shared.gameObject.AddComponent<GUIStageLightTutorial>();
				}
			} else if (StageManager.shared.tableStage.UIID == 301010010){
				GUIStageCustum.shared.gameObject.AddComponent<GUIStageLightTutorial>();
			}
		}
		
		if(StageManager.shared.playMode == enSTAGE_PLAY_MODE.SIMULATION){
			GUIStageCustum.shared.gameObject.AddComponent<GUIStageAlwaysTutorial>();
			// The shaking tutorial is added while that mode's shaking success count is below 10.
			if(UserProfileInfo.shared.iShakingSuccess_Simulation_Count < 10){
				GUIStageCustum.shared.gameObject.AddComponent<GUIStageShakingTutorial>();
			}
		} else {
			if(UserProfileInfo.shared.iShakingSuccess_Aracde_Count < 10){
				GUIStageCustum.shared.gameObject.AddComponent<GUIStageShakingTutorial>();
			}
		}
		
		StageInvenItem.shared.AutoUseEquipItemByType(enTABLE_EQUIP_SUB.EQUIP_FISHING_POLE);
		StageInvenItem.shared.AutoUseEquipItemByType(enTABLE_EQUIP_SUB.EQUIP_FISHING_LINE);
		StageInvenItem.shared.AutoUseEquipItemByType(enTABLE_EQUIP_SUB.EQUIP_FLOAT);
		StageInvenItem.shared.AutoUseEquipItemByType(enTABLE_EQUIP_SUB.EQUIP_REEL);
		StageInvenItem.shared.AutoUseEquipItemByType(enTABLE_EQUIP_SUB.CHARM_WOOD);

		if( bCheckAssistantRule ){
			BF2TableElementEquip	guideBook = StageManager.shared.tableStage.GetTableGuideBook();
			// With bGuideBook set in the playing data, the guide book is applied directly;
			// otherwise a yes/no dialog appears only when the inventory holds at least one.
			if( UserStagePlayingData.shared.GetPlayingData().bGuideBook ){
				StageInvenItem.shared.ApplyItem(guideBook.UIID);
			} else if( guideBook != null && UserInventoryInfo.shared.GetItemTotalCount(guideBook.UIID) > 0 ){
				GUIGlobalDialog.Create_YesNo(UseGuideBook, null).Show(401070330);
			}
		}
	}
	//-----------------------------------------------------------
	bool UseGuideBook(){
		BF2TableElementEquip guideBook = StageManager.shared.tableStage.GetTableGuideBook();
		if( guideBook != null ){
			UserInvenItem	userInvenItem = null;
			UserInventoryInfo.shared.isHasItem(guideBook.UIID, out userInvenItem);
			// The item is saved and applied only when UseCount(true) succeeds; the dialog handler
			// returns true either way.
			if( userInvenItem != null && userInvenItem.UseCount(true) ){
				UserInventoryInfo.shared.SaveToLocal();
				StageInvenItem.shared.ApplyItem(guideBook.UIID);
			}
		}
		return true;
	}
	//-----------------------------------------------------------
	public void Show() {
		// TransitionColorEnd_Show is an empty callback, so nothing happens when the fade-in ends.
		PlayObjectTransitionColor.CreateTransition(panel, Color.white,
			1, 0, new PlayObjectTransitionEndDelegate(TransitionColorEnd_Show));
	}
	//-----------------------------------------------------------
	void Hide() {
		// Disabled before the fade so the timer stops and TouchBegin ignores further touches.
		enabled = false;
		PlayObjectTransitionColor.CreateTransition(panel, new Color(1,1,1,0),
			1, 0, new PlayObjectTransitionEndDelegate(TransitionColorEnd_Hide));
	}
	//-----------------------------------------------------------
	public bool IsPlayInfoShowEnd(){
		// True once the hide callback has destroyed the panel, including the skipped-popup path in
		// Awake.
		return (panel == null);
	}
	//-----------------------------------------------------------
	
	void OnDestroy() {
		// Cleanup is skipped while the application is quitting.
		if(BF2Global.bOnApplicationQuit)return;
		shared = null;

        InputControl.shared.DEL_DelegateMethod(203);
	}
}
//-----------------------------------------------------------
