/*
 * Builds the scrollable column of the user-info screen and handles taps on its social login icon.
 * Awake lays rows out top to bottom with a running y: the level section from y 180, a 30 gap, the
 * icon with its account-type label, another 30 gap, then the detail stats. Each section builder
 * returns the height it used. GUIUserInfo moves this panel vertically and clamps it by its size,
 * so this class only fills it. TouchBegin on the USERINFO_SCROLL layer starts the login flow when
 * the icon is hit.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;


public class GUIUserInfo_Scroll : MonoBehaviour {
	public static GUIUserInfo_Scroll shared;
	protected internal PlayObjectPanel		panel;
	protected internal PlayObjectPanel		panel_Detail;
	protected internal PlayObjectPanel		panel_LevelAchievement;
	
	//페이스북 아이콘
	SpritePlay	sprFacebook;
	
	void Awake(){
		shared = this;
		
		panel = PlayObjectPanel.CreatePanel();
		panel.name = "GUIUserInfo_Scroll";
		
		// x 290 is the column's left edge, and y 0 is the top position that GUIUserInfo's
		// scrolling clamps to.
		panel.SetPosition(290, 0);

		float	fProgressY = 180;
		// Example: a level section 150 high puts y at 330, so after the 30 gap the icon's top
		// lands at 360.
		fProgressY += CreateLevelAchievement(fProgressY);
				
		/**
		 * @brief	설명 부분.
		 */
		sprFacebook = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN+ "UI/SOCIAL_FACEBOOK.ISP", 0);
		
		fProgressY += 30;
		 
		 // Sprite positions are centres, so half the size is added to put the icon's left edge at
		 // 0 and its top at fProgressY.
		 sprFacebook.SetPosition(sprFacebook.GetSize().x/2f, fProgressY + sprFacebook.GetSize().y/2f );
		 
		 SETextMesh_Play	text;
		// The label text depends on the account type: a social account, a guest, or anything else.
		if(AccountInfo.shared.AccountType == enACCOUNT_TYPE.FACEBOOK){
			 text = SETextMesh_Play.CreateTextMeshPlay(panel, (int)TID.UI_FACEBOOK_001 );
		}else if(AccountInfo.shared.AccountType == enACCOUNT_TYPE.GUEST){
			 text = SETextMesh_Play.CreateTextMeshPlay(panel, (int)TID.UI_FACEBOOK_GUEST );
		}else{
			 text = SETextMesh_Play.CreateTextMeshPlay(panel, (int)TID.UI_FACEBOOK_ETC );
		}
		 text.SetLeftCenterAlignment();
		 text.SetPosition(sprFacebook.GetPosition() + new Vector2(45, 0) );
		 
		 fProgressY += sprFacebook.GetSize().y;
		 
		 fProgressY += 30;
		 
		 fProgressY += CreateDetail(fProgressY);
		 

		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, (int)(enINPUT_LAYER.USERINFO_SCROLL));

	}
	
	/// <summary>
	/// Adds the stats block as a child panel at y fHeight and returns its height. Each row starts
	/// at the running y and advances it by the row's height plus 5.
	/// </summary>
	float CreateDetail(float fHeight){
		panel_Detail = PlayObjectPanel.CreatePanel(panel);
		panel_Detail.name = "Detail";
		panel_Detail.SetPosition(0, fHeight);
		
		float	fProgressY = 0;
		
		//상세 정보.
		SETextMesh_Play	text;
		
		text = SETextMesh_Play.CreateTextMeshPlay(panel_Detail, (int)TID.UI_USER_DETAIL_0024);
		text.SetLeftUpAlignment();
		text.SetPosition( 0,0);
		fProgressY += text.GetSize().y + 5 ;
		
		//코인
		text = SETextMesh_Play.CreateTextMeshPlay(panel_Detail, (int)TID.UI_USER_DETAIL_0018 );
		text.SetLeftUpAlignment();
		text.SetPosition( 0, fProgressY );
		
		text.textMesh.SetAppendFormatInTable(0 , UserProfileInfo.shared.coin.ToString("n0") );
		
		fProgressY += text.GetSize().y + 5 ;
		

		text = SETextMesh_Play.CreateTextMeshPlay(panel_Detail, (int)TID.UI_USER_DETAIL_0025 );
		text.SetLeftUpAlignment();
		text.SetPosition( 0, fProgressY );
		text.textMesh.SetAppendFormatInTable(0 , UserProfileInfo.shared.singlePoint.ToString("n0") );
		
		fProgressY += text.GetSize().y + 5 ;
		
		text = SETextMesh_Play.CreateTextMeshPlay(panel_Detail, (int)TID.UI_USER_DETAIL_0026 );
		text.SetLeftUpAlignment();
		text.SetPosition( 0, fProgressY );
		
		// A rank of 0 shows dashes in place of both the rank and the total.
		if( UserProfileInfo.shared.singleRank == 0 ){
			text.textMesh.SetAppendFormatInTable(0 , "-----" , "---------" );
		}else{
			text.textMesh.SetAppendFormatInTable(0 , UserProfileInfo.shared.singleRank , UserProfileInfo.shared.totalUser );
		}
		
		fProgressY += text.GetSize().y + 5 ;
		
		text = SETextMesh_Play.CreateTextMeshPlay(panel_Detail, (int)TID.UI_USER_DETAIL_0027);
		text.SetLeftUpAlignment();
		text.SetPosition( 0, fProgressY );
		text.textMesh.SetAppendFormatInTable(0 , UserProfileInfo.shared.multiPoint.ToString("n0"));
		
		fProgressY += text.GetSize().y + 5 ;
		
		text = SETextMesh_Play.CreateTextMeshPlay(panel_Detail, (int)TID.UI_USER_DETAIL_0028);
		text.SetLeftUpAlignment();
		text.SetPosition( 0, fProgressY );
		if( UserProfileInfo.shared.multiRank == 0 ){
			text.textMesh.SetAppendFormatInTable(0 , "----" , "----" );
		}else{
			text.textMesh.SetAppendFormatInTable(0 , UserProfileInfo.shared.multiRank , UserProfileInfo.shared.totalMultiUser);
		}
		
		fProgressY += text.GetSize().y + 5 ;
		
		text = SETextMesh_Play.CreateTextMeshPlay(panel_Detail, (int)TID.UI_USER_DETAIL_0029);
		text.SetLeftUpAlignment();
		text.SetPosition( 0, fProgressY );
		text.textMesh.SetAppendFormatInTable(0 , UserAchievement.shared.GetfProgressComplete());
		
		fProgressY += text.GetSize().y + 5 ;
		
		
		
		text = SETextMesh_Play.CreateTextMeshPlay(panel_Detail, (int)TID.UI_USER_DETAIL_0030);
		text.SetLeftUpAlignment();
		text.SetPosition( 0, fProgressY );
		text.textMesh.SetAppendFormatInTable(0, UserFishRecord.shared.FishRecord.GetCatchTotalCount().ToString("n0") );
		
		fProgressY += text.GetSize().y + 5 ;
		
		// GetBestFishInfo's result is dereferenced right away, so it must return an entry with
		// maxFishInfo set.
		UserFishCatchInfo	fishRecordInfo = UserFishRecord.shared.FishRecord.GetBestFishInfo();
		
		text = SETextMesh_Play.CreateTextMeshPlay(panel_Detail, (int)TID.UI_USER_DETAIL_0031);
		text.SetLeftUpAlignment();
		text.SetPosition( 0, fProgressY );
		text.textMesh.SetAppendFormatInTable(0,fishRecordInfo.maxFishInfo.GetTable().GetElementStrName().GetString() ,  fishRecordInfo.maxFishInfo.GetLocalizeWeight() , fishRecordInfo.maxFishInfo.GetLocalizeLength() );
		
		fProgressY += text.GetSize().y + 5 ;
		
		// perfectMovements is read at indexes 0 through 4, so it needs at least five entries.
		text = SETextMesh_Play.CreateTextMeshPlay(panel_Detail, (int)TID.UI_USER_DETAIL_0032);
		text.SetLeftUpAlignment();
		text.SetPosition( 0, fProgressY );
		//강제 록온을 영어로
		text.textMesh.SetAppendFormatInTable(0, UserProfileInfo.shared.perfectMovements[0].ToString("n0"), UserProfileInfo.shared.perfectMovements[1].ToString("n0"), UserProfileInfo.shared.perfectMovements[2].ToString("n0"), UserProfileInfo.shared.perfectMovements[3].ToString("n0"), UserProfileInfo.shared.perfectMovements[4].ToString("n0") );
		
		fProgressY += text.GetSize().y + 5 ;
		
		
		//낚시 실패
		text = SETextMesh_Play.CreateTextMeshPlay(panel_Detail, (int)TID.UI_USER_DETAIL_0033);
		text.SetLeftUpAlignment();
		text.SetPosition( 0, fProgressY );
		text.textMesh.SetAppendFormatInTable(0, UserProfileInfo.shared.fishingFailed.ToString("n0") );
		
		fProgressY += text.GetSize().y + 5 ;
		
		
		 return fProgressY;
	}
	
	/// <summary>
	/// Adds the level section as a child panel at (10, fHeight) and returns its height. The section
	/// holds a heading, a 25 gap, the experience bar, a 30 gap, then one row for each equipment
	/// bonus above zero.
	/// </summary>
	float	CreateLevelAchievement(float fHeight){
		 
		panel_LevelAchievement = PlayObjectPanel.CreatePanel(panel);
		panel_LevelAchievement.name = "LevelAchievement";
		panel_LevelAchievement.SetPosition(10, fHeight);
		
		float	fProgressY = 0;

		SETextMesh_Play	text;
		
		
		// 레벨 달성
		text = SETextMesh_Play.CreateTextMeshPlay(panel_LevelAchievement, (int)TID.UI_USER_DETAIL_0014);
		text.SetLeftUpAlignment();
		text.SetPosition(0,fProgressY);
		
		fProgressY += text.GetSize().y + 25 ;
		
		//레벨업 바
		// 한단계 업 하기 위한 경험치 테이블.

		int	nLevelUpNeedExp = UserProfileInfo.GetLevelUpNeedExpByLevelType(UserProfileInfo.shared.LevelType);

		// Bar fill is current exp over the exp needed for the level, capped at 1: 450 of 600 gives
		// 0.75, and 700 of 600 gives 1.
		float	fLevelRate = UserProfileInfo.shared.currentLevelExp / (float)nLevelUpNeedExp;
		
		if(fLevelRate >= 1.0f){
			fLevelRate = 1.0f;
		}
		
		// Setup runs on the component just added, and the next lines reach that bar through
		// GUIGlobalLevelExpBar.shared.
		gameObject.AddComponent<GUIGlobalLevelExpBar>().Setup(panel_LevelAchievement, fLevelRate);
		
		
		GUIGlobalLevelExpBar.shared.Show();
		GUIGlobalLevelExpBar.shared.SetPosition( new Vector2(263, fProgressY ));

		fProgressY += 30;
		
		// Bonus rows appear in the order exp, item upgrade, upgrade mastery, golden fish. A zero
		// or negative value adds no row and no height.
		BF2TableElementEquip equipValue = UserProfileInfo.shared.GetBonusEquipValueByLevel();
		
		float	fBonus = equipValue.ExpUP;
		
		if(fBonus > 0)
		{
			//경험치 업
			text = SETextMesh_Play.CreateTextMeshPlay(panel_LevelAchievement, (int)TID.UI_USER_DETAIL_0034);
			text.textMesh.SetAppendFormatInTable(0, fBonus);
			
			text.SetLeftUpAlignment();
			text.SetPosition(0,fProgressY);
			
			fProgressY += text.GetSize().y + 5 ;
		}
		
		fBonus = equipValue.ItemUpgrade;
		
		if(fBonus > 0)
		{
			//낚시대 업그레이드 향상
			text = SETextMesh_Play.CreateTextMeshPlay(panel_LevelAchievement, (int)TID.UI_USER_DETAIL_0036);
			text.textMesh.SetAppendFormatInTable(0, fBonus);
			
			text.SetLeftUpAlignment();
			text.SetPosition(0,fProgressY);
			
			fProgressY += text.GetSize().y + 5 ;
		}
		
		fBonus = equipValue.UpgradeMastery;
		
		if(fBonus > 0)
		{
			//낚시도구 적정 사용
			
			text = SETextMesh_Play.CreateTextMeshPlay(panel_LevelAchievement, (int)TID.UI_USER_DETAIL_0035);
			text.textMesh.SetAppendFormatInTable(0, fBonus);
			
			text.SetLeftUpAlignment();
			text.SetPosition(0,fProgressY);
			
			fProgressY += text.GetSize().y + 5 ;
		}

		fBonus = equipValue.GoldenFish;
		
		if(fBonus > 0)
		{
			//황금물고기 출현 레벨
			
			text = SETextMesh_Play.CreateTextMeshPlay(panel_LevelAchievement, (int)TID.UI_USER_DETAIL_0037);
			text.textMesh.SetAppendFormatInTable(0, fBonus);
			
			text.SetLeftUpAlignment();
			text.SetPosition(0, fProgressY);
			
			fProgressY += text.GetSize().y + 5 ;
		}
	    
		
	    return fProgressY;
	    
	}
	 

	void	LoginResult(bool bSuccess )
	{
	}
	/// <summary>
	/// A hit on the social icon plays the button sound, starts GUIGlobalLoginStateChange.Login with
	/// LoginResult as the callback, and claims the touch. Any other touch returns false.
	/// </summary>
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch){
		
		//로그인, 로그아웃 상태 일때
		if(sprFacebook.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate())){
			
			BF2Sound.PlayButtonPush();
			
			//상태를 확인하고, 설정한다.
			GUIGlobalLoginStateChange.Login(LoginResult);
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Clears shared and unregisters the USERINFO_SCROLL layer. Unlike the sibling classes, this
	/// runs even while the application quits.
	/// </summary>
	void OnDestroy()
	{
		shared = null;
		InputControl.shared.DEL_DelegateMethod(((int)enINPUT_LAYER.USERINFO_SCROLL));
	}


}
