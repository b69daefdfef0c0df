/*
 * Toggles the right-hand setting and also owns the back button and back key of the settings
 * screen. Awake creates the hand icon, the back sprite and a language-specific hint animation,
 * registers handlers under key 604 and shows the stored setting. A tap on region 104 flips
 * bRightHand and saves it. The back button and the back key both lead to BackEvent, which goes to
 * the stage, the world map or the main title depending on where the settings were opened from.
 */
using UnityEngine;

public class GUISettingRightHand : MonoBehaviour {
	AnimationPlay aniIcon;
	SpritePlay sprBack;
	SpritePlay sprSpeech;
	AnimationPlay aniIm;
	
	void Awake () {
        
		aniIcon = AnimationPlay.CreateAnimationPlay(GUISettingCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "OPTION_SETTING/OPTION_SETTING_OBJ.ANI", 6);
		aniIcon.SetPosition(BF2Screen.center);
		
		sprBack = SpritePlay.CreateSpritePlay(GUISettingCustum.shared, BF2FilePath.BUILTIN +"UI/UI_BACK_BUTTON.ISP");
		sprBack.SetPosition(905, 45);
		
		aniIm = AnimationPlay.CreateAnimationPlay(GUISettingCustum.shared, BF2FilePath.BUILTIN_UI_SPLIT + "OPTION_SETTING/OPTION_SETTING_OBJ.ANI", 20);
		aniIm.SetPosition(BF2Screen.center);
		
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, 604);
		InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed, 604);
		
		SetbRightHand(SettingInfo.shared.bRightHand);
		aniIm.bEndAnimation = false;
	}
	
	bool BackPressed() {
        BackEvent();
		return true;
	}
	
	void BackEvent()
	{
		// While PlayObjectRoot.prevShared is set, back does nothing, not even the click sound.
		if(PlayObjectRoot.prevShared != null)
            return;
        
        SESoundInfo esInfo = SESoundTable.shared.GetPublicSound(enSoundPublicType.UI_BTN_CLICK);
		SESoundManager.shared.PlayClip(esInfo);
        
		// Settings opened from the pause menu go back to play: to the world map when leaving a
		// minigame, otherwise to the stage. Each move waits for its asset bundle check to call
		// back.
		if(GUIStagePause.selectedMenu == enSTAGE_PAUSE_MENU.OPTION) {
            if(GUIStagePause.bExitFromMinigame) {
				BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(GotoWorldMap, SCENE_LEVEL_NAME.WORLD_MAP);
            }
            else { // Stage Pause        
				BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(GotoStage, SCENE_LEVEL_NAME.STAGE);
            }            
        }
		else {
			// Otherwise the main title opens at its option menu level.
			MainMenuManager.initMenuLevel = enMAINMENU_LEVEL.OPTION;   
			BF2SceneLevel.shared.GotoNextScene(SCENE_LEVEL_NAME.MAIN_TITLE);
		}
	}
    
    void GotoWorldMap(bool bPermit)
	{
		// When the bundle check does not permit it, the scene stays as it is.
		if(!bPermit) return;
		
		GUIStagePause.selectedMenu = enSTAGE_PAUSE_MENU.NONE;
		BF2SceneLevel.shared.GotoNextScene(SCENE_LEVEL_NAME.WORLD_MAP);
	}
    
    void GotoStage(bool bPermit)
	{
		if(!bPermit) return;
		
		GUIStagePause.selectedMenu = enSTAGE_PAUSE_MENU.NONE;
		// The stage environment is restored from StageManager.stageID before the stage scene
		// loads.
		UserStagePlayingData.shared.SetStageManagerEnviroment(StageManager.stageID);
		BF2SceneLevel.shared.GotoNextScene(SCENE_LEVEL_NAME.STAGE);		
	}
	
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch) {
		if(GUISettingCustum.shared.aniOptionSetting.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) == 104) {
			SESoundInfo esInfo = SESoundTable.shared.GetPublicSound(enSoundPublicType.UI_BTN_CLICK);
			SESoundManager.shared.PlayClip(esInfo);
			
			SettingInfo.shared.bRightHand = !SettingInfo.shared.bRightHand;
			SettingInfo.shared.SaveToLocal();
			
			SetbRightHand(SettingInfo.shared.bRightHand);
			
			return true;
		}
		// Any region of the back sprite counts, because only -1 means no hit.
		if( sprBack.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1 ) {
			BackEvent();			
			return true;
		}
		return false;
	}

	void SetbRightHand(bool bRightHand) {
		if(bRightHand) {
			aniIcon.SetAnimation(6);
			
			// Chinese shares the English hint, and a language without a case keeps the hint
			// already shown.
			switch(SettingInfo.shared.nLanguage) {
			case STRING_LANGUAGE.ENGLISH:
			case STRING_LANGUAGE.CHINESE:
				aniIm.SetAnimation(17);
				break;
			case STRING_LANGUAGE.HANGUL:
				aniIm.SetAnimation(18);
				break;
			case STRING_LANGUAGE.JAPANESE:
				aniIm.SetAnimation(19);
				break;
			}
		}
		else {
			aniIcon.SetAnimation(7);
			
			switch(SettingInfo.shared.nLanguage) {
			case STRING_LANGUAGE.ENGLISH:
			case STRING_LANGUAGE.CHINESE:
				aniIm.SetAnimation(20);
				break;
			case STRING_LANGUAGE.HANGUL:
				aniIm.SetAnimation(21);
				break;
			case STRING_LANGUAGE.JAPANESE:
				aniIm.SetAnimation(22);
				break;
			}
		}
		// Both animations are restarted with the same loop settings after every change.
		aniIm.bEndAnimation = false;
		aniIm.bLoopEndToFirstFrame = true;
		aniIm.SetMaxLoopCnt(0);
		aniIcon.bEndAnimation = false;
		aniIcon.SetMaxLoopCnt(0);
	}
	
	void OnDestroy() {
		if(BF2Global.bOnApplicationQuit) return;
		InputControl.shared.DEL_DelegateMethod(604);
		InputControl.shared.DEL_DelegateMethod_BackPressed(604);
	}
}
