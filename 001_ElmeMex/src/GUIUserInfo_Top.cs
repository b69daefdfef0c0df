/*
 * Builds the header of the user-info screen: country flag, name, level, level icon and back
 * button, on a panel under GUIUserInfo's panel. The (-480, -320) offset cancels the parent's (480,
 * 320) placement, so x 480 centres items in the 960-wide layout used here. Touches and back
 * presses arrive on the USERINFO_TOP layer. Back returns to the main title, and a flag tap opens a
 * country dialog whose pick is saved through Select_NationalFlag.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIUserInfo_Top : MonoBehaviour {
	public static GUIUserInfo_Top	shared = null;

	PlayObjectPanel	panel;
	SpritePlay	sprNationalFlag;
	
	SETextMesh_Play textName;
	SETextMesh_Play textLevel;
	
	AnimationPlay aniLevel;
	
	SpritePlay sprBack;
	//---------------------------
	void Awake(){
		shared = this;
		
		panel = PlayObjectPanel.CreatePanel( GUIUserInfo.shared.panel );
		panel.name = "GUIUserInfo_Top";
		panel.SetPosition(-480f, -320f);
		
		// The flag's frame index is the nationalflag enum value, and Select_NationalFlag switches
		// frames the same way.
		sprNationalFlag = SpritePlay.CreateSpritePlay(panel , BF2FilePath.BUILTIN_UI_SPLIT + "NATIONAL_FLAG/UI_NATIONAL_FLAG.ISP" , (int)UserProfileInfo.shared.nationalflag );
		sprNationalFlag.SetPosition( 960 - 200, 90);
		
		textName = SETextMesh_Play.CreateTextMeshPlay(panel , (int)TID.UI_USER_NAME_000301 );
		textName.SetCenterAlignment();
		textName.textMesh.SetText( UserProfileInfo.shared.GetUserNameForFont() );
		textName.SetPosition(480f, 70f );
		
		textLevel = SETextMesh_Play.CreateTextMeshPlay(panel , (int)TID.UI_USER_NAME_0011 );
		textLevel.textMesh.SetAppendFormatInTable(0, UserProfileInfo.shared.Level.ToString() );
		textLevel.SetCenterAlignment();
		textLevel.SetPosition(480f, 110f );
		
		
		aniLevel = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN + "UI/UI_MAIN_LEVEL_MESSAGE_ICON.ANI", GUIMainMenuUserInfo.GetLevelIconIndexWithAccountState() );
		aniLevel.SetPosition(200, 90 );

		//GUEST가 아닐때만 업데이트한다.
		if(AccountInfo.shared.AccountType != enACCOUNT_TYPE.GUEST)
		{
			// Level text is added to the level icon only for non-guest accounts.
			UserProfileInfo.shared.CreateLevelText(aniLevel);
		}

		sprBack = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN + "UI/UI_BACK_BUTTON.ISP", 0);
		sprBack.SetPosition(960-55, 45);
		
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, (int)(enINPUT_LAYER.USERINFO_TOP));
		InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed, (int)(enINPUT_LAYER.USERINFO_TOP));
	}
	
	//------------------------------
	void Select_NationalFlag(enNATIONAL_FLAG flag){
		// Stores the chosen flag in the profile, marks it as changed, saves the profile locally,
		// and switches the sprite frame to match.
		UserProfileInfo.shared.nationalflag = flag;
		UserProfileInfo.shared.bChangedNationalFlag = true;
		UserProfileInfo.shared.SaveToLocal();
		sprNationalFlag.SetMotion( (int)flag );
 	}
	bool BackPressed()
	{		
		// When PlayObjectRoot.prevShared is set, the press is declined with false and the screen
		// stays.
		if(PlayObjectRoot.prevShared != null)
		{
			return false;
		}

		BF2Sound.PlayButtonPush();
		
		BF2SceneLevel.shared.GotoNextScene( SCENE_LEVEL_NAME.MAIN_TITLE );
		
		return true;
	}
	
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch){
		
		// The back button claims the touch whatever BackPressed returns. A flag tap opens the
		// dialog but still returns false.
		if( sprBack.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1 )
		{
			BackPressed();	
			return true;
		}

		//위치 검색.
		
		//국기 눌린거 체크.
		if( sprNationalFlag.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()) ){
			
			BF2Sound.PlayButtonPush();
			GUIUserCountry_Dialog.Open(Select_NationalFlag );
		}
		
		return false;
	}

	//---------------------------
	void OnDestroy(){
		
		// Skipped while quitting. Otherwise clears shared and removes both USERINFO_TOP handlers.
		if(BF2Global.bOnApplicationQuit)
			return ;
		
		shared = null;
		
		InputControl.shared.DEL_DelegateMethod( ((int)enINPUT_LAYER.USERINFO_TOP) );
		InputControl.shared.DEL_DelegateMethod_BackPressed( ((int)enINPUT_LAYER.USERINFO_TOP) );
		
	}
}
