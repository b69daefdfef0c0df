/*
 * Shows a paged cartoon guide on its own panel: arcade pages 1 to 8 or simulation pages 9 to 16,
 * where the page number is also the guide animation index. ShowArcade or ShowSimulation sets the
 * range and narration base, then SetupPage builds the page, and arrow touches call SetupPage
 * again. The back button or back key completes an achievement for the mode before RewardPopup_End
 * either loads the stage or returns to GUITutorialMain's panel. The panel's active flag gates all
 * input.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUITutorialGuide : MonoBehaviour {
	public static GUITutorialGuide shared = null;
	
	PlayObjectPanel panel;
	
	AnimationPlay aniGuide;
	
	/// <summary>
	/// Text meshes built for the current page's tracks; SetupPage destroys and clears them before
	/// building the next page.
	/// </summary>
	List<SETextMesh_Play> listGuideTexts = new List<SETextMesh_Play>();
	
	SpritePlay sprLeft;
	SpritePlay sprRight;
	SpritePlay sprBack;
	
	SETextMesh_Play textPage;
	SETextMesh_Play textToby;
	
	
	/// <summary>
	/// Base narration index, reset by ShowArcade and ShowSimulation; SetupPage adds 10 per page
	/// past the first.
	/// </summary>
	uint tobyTableIndex = 408030030;



	int pageStart;
	int pageActivate;
	int pageEnd;
	
	enSTAGE_PLAY_MODE playMode;
	
	/// <summary>
	/// Set by GUITutorialMain when the guide is opened through its static flags; makes
	/// RewardPopup_End load the stage instead of returning to the menu.
	/// </summary>
	public bool bReturnToStage;
	
	void Awake() {
		shared = this;
		
		panel = PlayObjectPanel.CreatePanel(GUITutorialCustum.shared);
		
		aniGuide = AnimationPlay.CreateAnimationPlay(panel , BF2FilePath.UI + "CARTOON_MENUAL/UI_CARTOON_TUTORIAL.ANI" , 0);
		aniGuide.SetPosition( BF2Screen.center );
		
		sprLeft = SpritePlay.CreateSpritePlay(panel , BF2FilePath.UI + "CARTOON_MENUAL/UI_CARTOON_TUTORIAL.ISP" , 0);
		sprLeft.SetPosition(40,320);		
		sprRight = SpritePlay.CreateSpritePlay(panel , BF2FilePath.UI + "CARTOON_MENUAL/UI_CARTOON_TUTORIAL.ISP" , 0);
		// The right arrow reuses the left arrow sprite, mirrored horizontally.
		sprRight.SetScale(-1 , 1);
		sprRight.SetPosition(920,320);
		
		sprBack = SpritePlay.CreateSpritePlay(panel , BF2FilePath.BUILTIN + "UI/UI_BACK_BUTTON.ISP" , 0);
		sprBack.SetPosition(905,45);
		
		textPage = SETextMesh_Play.CreateTextMeshPlay(panel , 408040140);			textPage.SetCenterAlignment();
		textPage.SetPosition(50 , 25);
		
		textToby = SETextMesh_Play.CreateTextMeshPlay(panel , 408030030);			textToby.SetLeftUpAlignment();
		textToby.SetPosition(90 , 500);

		// Hidden until ShowArcade or ShowSimulation calls SetupPage, which turns it on.
		panel.gameObject.SetActive( false );

		InputControl.shared.ADD_DelegateMethod(this.TouchBegin , null , null , 801);
		InputControl.shared.ADD_DelegateMethod_BackPressed(this.BackPressed, 801);
	}

	bool BackPressed() {
		if(panel.gameObject.activeSelf == false)	return false;

		BackEvent();

		return true;
	}

	void BackEvent() {
		if(panel.gameObject.activeSelf == false)	return;

		BF2Sound.PlayButtonPush();

		bool bReward = false;
		// The achievement depends on the mode. If SetComplete returns false, no popup is shown and
		// RewardPopup_End runs at once; otherwise it runs when the reward popup ends.
		if( playMode == enSTAGE_PLAY_MODE.SIMULATION ) {		
			// 보상팝업!
			if( UserAchievement.shared.SetComplete( 701010022 ) ) {
				GUIAchievementReward.shared.SetupReward( 701010022 );
				bReward = true;
			}
		} else {
			// 보상팝업!
			if( UserAchievement.shared.SetComplete( 701010021 ) ) {
				GUIAchievementReward.shared.SetupReward( 701010021 );
				bReward = true;
			}
		}
				
		if( bReward == true ) {
			GUIAchievementReward.shared.delegate_rewardEnd = this.RewardPopup_End;
		}else {
			RewardPopup_End();
		}
	}
	
	public bool TouchBegin(Vector2 vLTPos , BF2Touch touch) {
		if(panel.gameObject.activeSelf == false)	return false;
		
		// Arrows are checked only while active, and SetupPage hides the left one on the first page
		// and the right one on the last, so the page stays in range.
		if(sprLeft.gameObject.activeSelf == true && sprLeft.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != (int)enPLAYOBJECT_INDEX.NONE){
			SetupPage(pageActivate-1);
			
			BF2Sound.PlayButtonPush();
		} else
		if(sprRight.gameObject.activeSelf == true && sprRight.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != (int)enPLAYOBJECT_INDEX.NONE){
			SetupPage(pageActivate+1);
			
			BF2Sound.PlayButtonPush();
		} else
		if(sprBack.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != (int)enPLAYOBJECT_INDEX.NONE){
			BackEvent();
		}
		
		// Returns true for any touch while the panel is shown, even one that hits nothing.
		return true;
	}
	
	bool RewardPopup_End() {
		if( bReturnToStage == true ) {
			UserStagePlayingData.shared.SetStageManagerEnviroment( StageManager.stageID );
			BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload( SCENE_LEVEL_NAME.STAGE );
		} else {
			panel.gameObject.SetActive( false );
			GUITutorialMain.shared.panel.gameObject.SetActive( true );
		}

		return true;
	}
	
	// private ---------
	void SetupPage(int pageIndex) {
		foreach(SETextMesh_Play txt in listGuideTexts) {
			txt.Destroy();
		}
		
		listGuideTexts.Clear();
		
		pageActivate = pageIndex;
		
		aniGuide.SetAnimation(pageIndex);
		aniGuide.bEndAnimation = false;
		aniGuide.SetMaxLoopCnt(1);

		Animation_ targetAni = aniGuide.GetAnimation();
		
		// Each track whose name parses as a positive integer gets a centred text mesh built from
		// that number on the track's sprite; other tracks are skipped.
		for(int i = 0 ; i < targetAni.aniTracks.Length ; i++) {
			uint uiGuideResIndex = 0;
			if( uint.TryParse( targetAni.aniTracks[i].name , out uiGuideResIndex) == true ) {
				if(uiGuideResIndex > 0){
					 SETextMesh_Play txt = SETextMesh_Play.CreateTextMeshPlay( aniGuide.GetAniTrackSpritePlay(i) , uiGuideResIndex );
					txt.SetCenterAlignment();

					listGuideTexts.Add( txt );
				}
			}
		}
		
		sprLeft.gameObject.SetActive( true );
		sprRight.gameObject.SetActive( true );
		
		if(pageActivate == pageStart)		sprLeft.gameObject.SetActive( false );
		else if(pageActivate == pageEnd)		sprRight.gameObject.SetActive( false );
		
		// Example: simulation page 11 shows 3 of 8 (11-9+1, 16-9+1) and narration index 408030110
		// + 2*10 = 408030130.
		textPage.textMesh.SetAppendFormatInTable(0u, new object[]{pageActivate-pageStart+1 , pageEnd-pageStart+1});
		textToby.textMesh.SetTable(tobyTableIndex + (uint)((pageActivate-pageStart)*10));
		
		panel.gameObject.SetActive( true );
		panel.UpdateAnimationRecursively();		
	}
	
	public void ShowArcade(int pageIndex) {
		GUITutorialMain.shared.panel.gameObject.SetActive( false );
		
		playMode = enSTAGE_PLAY_MODE.ARCADE;
		
		tobyTableIndex = 408030030;
		
		pageStart = 1;
		pageEnd = 8;
		
		// Clamping turns the ShowArcade(0) calls into page 1.
		if(pageIndex < pageStart)	pageIndex = pageStart;
		if(pageIndex > pageEnd)		pageIndex = pageEnd;
		
		SetupPage( pageIndex );
	}
	
	public void ShowSimulation(int pageIndex) {
		GUITutorialMain.shared.panel.gameObject.SetActive( false );
		
		playMode = enSTAGE_PLAY_MODE.SIMULATION;
		
		tobyTableIndex = 408030110;
		
		pageStart = 9;
		pageEnd = 16;
		
		if(pageIndex < pageStart)	pageIndex = pageStart;
		if(pageIndex > pageEnd)		pageIndex = pageEnd;
		
		SetupPage( pageIndex );
	}
	
	void OnDestroy(){
		if(BF2Global.bOnApplicationQuit == true)					return;

		InputControl.shared.DEL_DelegateMethod(801);
		InputControl.shared.DEL_DelegateMethod_BackPressed(801);
	}
}
