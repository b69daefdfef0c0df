/*
 * Builds the tutorial menu: four icon buttons in a two-by-two grid, a highlight animation over the
 * chosen icon, a go button and a back button. A touch on an icon only selects it. The go button
 * then opens GUITutorialGuide for guide icons, or sets up stage 301010010 in StageManager and
 * loads the stage scene for tutorial icons. FixedUpdate lets other code open a guide through
 * static flags, with bReturnToStage set so leaving the guide goes back to the stage.
 */
using UnityEngine;

public class GUITutorialMain : MonoBehaviour {
	public static GUITutorialMain shared = null;
	
	/// <summary>
	/// Public so GUITutorialGuide can hide and reshow this menu.
	/// </summary>
	public PlayObjectPanel panel;
	
	AnimationPlay aniBG;
	
	SETextMesh_Play textTitle;
	SETextMesh_Play textGuide;
	SETextMesh_Play textTutorial;

	AnimationPlay aniSelectCharacter;
	/// <summary>
	/// TouchBegin casts the touched icon's index to this enum and SetActivate casts it back into
	/// sprIcons, so the enum values must be 0 to 3 in sprIcons order.
	/// </summary>
	enTutorial_Main_Icon selectedIcon;
	
	AnimationPlay aniGoFishing;

	SpritePlay sprBack;
	
	SpritePlay[] sprIcons = new SpritePlay[4];
	
	void Awake() {
		shared = this;

		// Created on the stage root rather than on panel, so it stays visible while the guide
		// hides this panel.
		aniBG = AnimationPlay.CreateAnimationPlay(GUITutorialCustum.shared , BF2FilePath.BUILTIN + "UI/UI_CREDIT_TUTORIAL.ANI" , 0);
		
		panel = PlayObjectPanel.CreatePanel(GUITutorialCustum.shared);
		
		textTitle = SETextMesh_Play.CreateTextMeshPlay(panel , 408040090);		textTitle.SetCenterAlignment();
		textTitle.SetPosition(480,80);

		textGuide = SETextMesh_Play.CreateTextMeshPlay(panel , 408040100);		textGuide.SetCenterAlignment();
		textGuide.SetPosition(200,230);
		
		textTutorial = SETextMesh_Play.CreateTextMeshPlay(panel , 408040110);		textTutorial.SetCenterAlignment();
		textTutorial.SetPosition(200,400);
		
		sprIcons[0] = SpritePlay.CreateSpritePlay(panel , BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/UI_LOCALMAP_INFO.ISP" , 1);
		sprIcons[0].SetPosition(500,230);		sprIcons[0].SetScale(1.5f);

		SETextMesh_Play textArcade = SETextMesh_Play.CreateTextMeshPlay(sprIcons[0] , 408040120);		textArcade.SetCenterAlignment();
		// Text on an icon is its child; scaling by 1/1.5 (about 0.667) cancels the icon's 1.5
		// scale so labels keep normal size.
		textArcade.SetPosition(0,50);			textArcade.SetScale(1.0f / sprIcons[0].GetScale().x);
		
		sprIcons[1] = SpritePlay.CreateSpritePlay(panel , BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/UI_LOCALMAP_INFO.ISP" , 3);
		sprIcons[1].SetPosition(700,230);		sprIcons[1].SetScale(1.5f);
		
		SETextMesh_Play textSimulation = SETextMesh_Play.CreateTextMeshPlay(sprIcons[1] , 408040130);
		textSimulation.SetCenterAlignment();		textSimulation.SetPosition(0,50);		textSimulation.SetScale(1.0f / sprIcons[1].GetScale().x);
		
		// A horizontal divider at y 332: alpha ramps from 0 to 1 over x 0 to 200, stays opaque to
		// 760, then fades to 0 at 960.
		Vector3[] vPos = new Vector3[4];	vPos[0] = new Vector2(0 , 332);				vPos[1] = new Vector2(200 , 332); 						vPos[2] = new Vector2(760 , 332); 	vPos[3] = new Vector2(960 , 332);
		Color[] colors = new Color[4]; 		colors[0] = new Color(0 , 0 , 0 , 0.0f);	colors[1] = new Color(0 , 0 , 0 , 1.0f);	colors[2] = new Color(0 , 0 , 0 , 1.0f);	colors[3] = new Color(0 , 0 , 0 , 0.0f);
		
		LinePlay.CreateLinePlay(panel , vPos , colors);
		
		
		sprIcons[2] = SpritePlay.CreateSpritePlay(panel , BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/UI_LOCALMAP_INFO.ISP" , 5);
		sprIcons[2].SetPosition(500,400);		sprIcons[2].SetScale(1.5f);

		SETextMesh_Play textTutorialArcade = SETextMesh_Play.CreateTextMeshPlay(sprIcons[2] , 408040120);		textTutorialArcade.SetCenterAlignment();
		textTutorialArcade.SetPosition(0,50);			textTutorialArcade.SetScale(1.0f / sprIcons[2].GetScale().x);
		
		sprIcons[3] = SpritePlay.CreateSpritePlay(panel , BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/UI_LOCALMAP_INFO.ISP" , 9);
		sprIcons[3].SetPosition(700,400);		sprIcons[3].SetScale(1.5f);
		
		SETextMesh_Play textTutorialSimulation = SETextMesh_Play.CreateTextMeshPlay(sprIcons[3] , 408040130);
		textTutorialSimulation.SetCenterAlignment();		textTutorialSimulation.SetPosition(0,50);		textTutorialSimulation.SetScale(1.0f / sprIcons[3].GetScale().x);
		
		
		
		aniSelectCharacter = AnimationPlay.CreateAnimationPlay(panel , BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/UI_LOCALMAP_INFO.ANI" , 11);
		aniSelectCharacter.SetScale(1.5f);
		
		// Starts with the arcade guide icon selected.
		SetActivate(enTutorial_Main_Icon.GUIDE_ARCADE);
		
		
		// Picks the go button's language variant by animation index: 1 Hangul, 2 Japanese, 3
		// Chinese, 4 traditional Chinese, 0 otherwise.
		if(BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.HANGUL)				
			aniGoFishing = AnimationPlay.CreateAnimationPlay(panel , BF2FilePath.UI + "CARTOON_MENUAL/CARTOON_MENUAL_GO.ANI" , 1);
		else if(BF2TableElementString.CurrentLanguage ==  STRING_LANGUAGE.JAPANESE)	
			aniGoFishing = AnimationPlay.CreateAnimationPlay(panel , BF2FilePath.UI + "CARTOON_MENUAL/CARTOON_MENUAL_GO.ANI" , 2);
		else if(BF2TableElementString.CurrentLanguage ==  STRING_LANGUAGE.CHINESE)			
			aniGoFishing = AnimationPlay.CreateAnimationPlay(panel , BF2FilePath.UI + "CARTOON_MENUAL/CARTOON_MENUAL_GO.ANI" , 3);
		else if(BF2TableElementString.CurrentLanguage ==  STRING_LANGUAGE.CHINESE_TRADITIONAL)	
			aniGoFishing = AnimationPlay.CreateAnimationPlay(panel , BF2FilePath.UI + "CARTOON_MENUAL/CARTOON_MENUAL_GO.ANI" , 4);
		else
			aniGoFishing = AnimationPlay.CreateAnimationPlay(panel , BF2FilePath.UI + "CARTOON_MENUAL/CARTOON_MENUAL_GO.ANI" , 0);
		
		aniGoFishing.bEndAnimation = true;
		aniGoFishing.SetPosition(860,573);
		
		sprBack = SpritePlay.CreateSpritePlay(panel , BF2FilePath.BUILTIN + "UI/UI_BACK_BUTTON.ISP" , 0);
		sprBack.SetPosition(905,45);
		
		
		InputControl.shared.ADD_DelegateMethod(this.TouchBegin , null , null , 802);
		InputControl.shared.ADD_DelegateMethod_BackPressed(this.BackPressed, 802);
	}
	
	/// <summary>
	/// Always reports the back key as handled, even when BackEvent does nothing.
	/// </summary>
	bool BackPressed() {
		BackEvent();

		return true;
	}
	
	void BackEvent() {
		// Does nothing while PlayObjectRoot.prevShared is set; otherwise goes to the main title
		// scene opening at the option menu.
		if (PlayObjectRoot.prevShared != null) {
			return;
		}

		MainMenuManager.initMenuLevel = enMAINMENU_LEVEL.OPTION;
		BF2SceneLevel.shared.GotoNextScene(SCENE_LEVEL_NAME.MAIN_TITLE);
	}
	
	/// <summary>
	/// Set by other code to open a guide on the next FixedUpdate.
	/// </summary>
	public static bool bGuideToArcade;
	public static bool bGuideToSimulation;
	
	
	public bool TouchBegin(Vector2 vLTPos , BF2Touch touch) {
		// Icons are hit-tested by their boundary rectangles; the first hit selects that icon and
		// ends handling without checking the go or back buttons.
		for(int i = 0 ; i < sprIcons.Length ; i++) {
			SERect rt;	sprIcons[i].GetBoundaryRect(out rt);
			if(rt.PtInRect(touch.GetLTScreenPositionRate()) == true) {
				BF2Sound.PlayButtonPush();
				
				SetActivate((enTutorial_Main_Icon)i);
				
				return true;
			} else continue;
		}		

		if(aniGoFishing.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != (int)enPLAYOBJECT_INDEX.NONE){
			
			BF2Sound.PlayButtonPush();
				
			if( selectedIcon == enTutorial_Main_Icon.GUIDE_ARCADE ) {
				GUITutorialGuide.shared.ShowArcade(0);
			} else if( selectedIcon == enTutorial_Main_Icon.GUIDE_SIMUL){	
				// The simulation guide needs a star record for stage 301010010 in arcade or
				// one-touch mode; with neither, a confirm dialog is shown instead.
				if( UserStageInfo.shared.GetStageInfo(301010010).GetStarRecord(enSTAGE_PLAY_MODE.ARCADE) == 0 && 
					UserStageInfo.shared.GetStageInfo(301010010).GetStarRecord(enSTAGE_PLAY_MODE.ONE_TOUCH) == 0 ) {
					
					GUIGlobalDialog.Create_Confirm(null).Show(402060050);
				} else {
					GUITutorialGuide.shared.ShowSimulation(0);
				}
			} else if( selectedIcon == enTutorial_Main_Icon.TUTORIAL_ARCADE ) {
				// Both tutorial entries replay stage 301010010 with bReTutorial set and tournament
				// mode off, differing only in play mode (ONE_TOUCH or SIMULATION).
				UserStagePlayingData.shared.Init(301010010 , false , false , false);
				
				StageManager.s_playMode = enSTAGE_PLAY_MODE.ONE_TOUCH;
				StageManager.stageID = 301010010;
				StageManager.bReTutorial = true;
				StageManager.bTournamentMode = false;
				
				BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload( SCENE_LEVEL_NAME.STAGE );
			} else if( selectedIcon == enTutorial_Main_Icon.TUTORIAL_SIMUL ) {
				UserStagePlayingData.shared.Init(301010010 , false , false , false);
				
				StageManager.s_playMode = enSTAGE_PLAY_MODE.SIMULATION;
				StageManager.stageID = 301010010;
				StageManager.bReTutorial = true;
				StageManager.bTournamentMode = false;
				
				BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload( SCENE_LEVEL_NAME.STAGE );
			}
			return true;
		}

		if(sprBack.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != (int)enPLAYOBJECT_INDEX.NONE){
			BackEvent();
			
			return true;
		}		
			
		// False means no button of this menu was touched.
		return false;
	}
	void FixedUpdate() {
		// Arcade wins if both flags are set; both are cleared so the guide opens once.
		if( bGuideToArcade == true ) {
			GUITutorialGuide.shared.bReturnToStage = true;
			GUITutorialGuide.shared.ShowArcade(0);
			
			bGuideToSimulation = false;
			bGuideToArcade = false;
		} else if( bGuideToSimulation == true ) {
			GUITutorialGuide.shared.bReturnToStage = true;
			GUITutorialGuide.shared.ShowSimulation(0);
			
			bGuideToSimulation = false;
			bGuideToArcade = false;
		}
	}
	
	// private ---------
	void SetActivate( enTutorial_Main_Icon icon) {
		selectedIcon = icon;
		
		aniSelectCharacter.SetPosition( sprIcons[(int)icon].GetPosition() );
	}
	
	void OnDestroy(){
		if(BF2Global.bOnApplicationQuit == true)					return;

		shared = null;
		
		InputControl.shared.DEL_DelegateMethod(802);
		InputControl.shared.DEL_DelegateMethod_BackPressed(802);
	}
}
