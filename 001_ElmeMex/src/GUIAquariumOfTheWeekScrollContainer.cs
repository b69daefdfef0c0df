/*
 * Builds one scrollable row of a weekly aquarium ranking on its own panel. The row shows rank,
 * name, aquarium, charm and total points as backed text, a check button with a hidden mark, and a
 * profile picture. When bShowLevelNationalFlag is set, the constructor also adds a level animation
 * and a flag and stacks the picture on the level animation. Otherwise the picture takes the left
 * spot and the name moves over. Those two optional fields stay null in the second case, so
 * SetZTest and the cross-fade methods check them. As a ScrollData, the row is placed by
 * SetContainerPosition relative to the row before it.
 */
using UnityEngine;
 
public class GUIAquariumOfTheWeekScrollContainer : ScrollData
{
	public PlayObjectPanel parentObjectPanel;
	public SpritePlay		sprCheckButton;
	public SpritePlay		sprCheckButtonMark;
	public GUIGlobalProfilePicture			picture;		

	public SpritePlaySETextMesh_Play		sprTxtRankLevel;			
	/// <summary>
	/// Null unless the row was built with bShowLevelNationalFlag; the same holds for
	/// sprNationalFlag.
	/// </summary>
	public AnimationPlay					aniRankLevelImage;			
	public SpritePlay						sprNationalFlag;		
	public SpritePlaySETextMesh_Play		sprTxtUserName;			
	public SpritePlaySETextMesh_Play		sprTxtAquariumPoint;		
	public SpritePlaySETextMesh_Play		sprTxtCharmPoint;		
	public SpritePlaySETextMesh_Play		sprTxtTotalPoint;		
	
	public GUIAquariumOfTheWeekScrollContainer(PlayObjectBase parentBase, UserAquariumOfTheWeekData aquaOfTheWeekData, bool bUserInfoIsME, bool bShowLevelNationalFlag)
	{
		InitGUIAquariumOfTheWeekScrollContainer(parentBase, aquaOfTheWeekData, bUserInfoIsME, bShowLevelNationalFlag);	
	}
	
	private void InitGUIAquariumOfTheWeekScrollContainer(PlayObjectBase parentBase, UserAquariumOfTheWeekData aquaOfTheWeekData, bool bUserInfoIsME, bool bShowLevelNationalFlag)
	{
		//-- Parent Panel 
		parentObjectPanel = PlayObjectPanel.CreatePanel(parentBase);
		
		// Selects the next frame for the user's own row: the rank backing uses 20 or 21, the name
		// backing 17 or 18, and the point backings 14 or 15.
		int	nAddIndex	= bUserInfoIsME ? 1 : 0;
		//-- infomation text
		// RankLevel
		sprTxtRankLevel =
		new SpritePlaySETextMesh_Play(
			SpritePlay.CreateSpritePlay(parentObjectPanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 20 + nAddIndex) // nAddIndex체크시 색이 달라지네;
			, SETextMesh_Play.CreateTextMeshPlay(parentObjectPanel, BF2Table.shared.GetElement_STRING(411050010))
		);
		sprTxtRankLevel.spr.SetPosition(18f, 19f);
		sprTxtRankLevel.txt.textMesh.SetText(aquaOfTheWeekData.rank.ToString());
		sprTxtRankLevel.txt.SetPosition(2f, 20f);
		
		// user name
		sprTxtUserName =
		new SpritePlaySETextMesh_Play(
			SpritePlay.CreateSpritePlay(parentObjectPanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 17 + nAddIndex)
			, SETextMesh_Play.CreateTextMeshPlay(parentObjectPanel, BF2Table.shared.GetElement_STRING(411050010))
		);
		// The text x set just below is replaced later by whichever branch runs: 213 with level and
		// flag, 201 without.
		sprTxtUserName.txt.textMesh.SetText(aquaOfTheWeekData.name);
		// 기본이 레벨이 나오는것이다 프로필 사진을 보여준다면 레벨표시는 없어지고 name 표시가 앞으로 온다.
		sprTxtUserName.spr.SetPosition(213f, 19f);
		sprTxtUserName.txt.SetPosition(183f, 18f);
		
		// aquarium point
		sprTxtAquariumPoint =
		new SpritePlaySETextMesh_Play(
			SpritePlay.CreateSpritePlay(parentObjectPanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 14 + nAddIndex)
			, SETextMesh_Play.CreateTextMeshPlay(parentObjectPanel, BF2Table.shared.GetElement_STRING(411050010))
		);
		sprTxtAquariumPoint.spr.SetPosition(376f, 19f);
		sprTxtAquariumPoint.txt.textMesh.SetText(aquaOfTheWeekData.aquariumScore.ToString());
		sprTxtAquariumPoint.txt.SetPosition(376f, 20f);
		
		// charm point
		sprTxtCharmPoint =
		new SpritePlaySETextMesh_Play(
			SpritePlay.CreateSpritePlay(parentObjectPanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 14 + nAddIndex)
			, SETextMesh_Play.CreateTextMeshPlay(parentObjectPanel, BF2Table.shared.GetElement_STRING(411050010))
		);
		sprTxtCharmPoint.spr.SetPosition(539f, 19f);
		sprTxtCharmPoint.txt.textMesh.SetText(aquaOfTheWeekData.charmScore.ToString());
		sprTxtCharmPoint.txt.SetPosition(539f, 20f);
		
		// total point
		sprTxtTotalPoint =
		new SpritePlaySETextMesh_Play(
			SpritePlay.CreateSpritePlay(parentObjectPanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 14 + nAddIndex),
			SETextMesh_Play.CreateTextMeshPlay(parentObjectPanel, BF2Table.shared.GetElement_STRING(411050010))
		);
		sprTxtTotalPoint.spr.SetPosition(702f, 19f);
		// The total is computed here from the two scores rather than read from the data, so
		// aquariumScore 120 and charmScore 30 display as 150.
		sprTxtTotalPoint.txt.textMesh.SetText((aquaOfTheWeekData.aquariumScore + aquaOfTheWeekData.charmScore).ToString());
		sprTxtTotalPoint.txt.SetPosition(702f, 20f);

		//-- Button
		sprCheckButton = SpritePlay.CreateSpritePlay(parentObjectPanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 3);
		sprCheckButton.SetPosition(41f, 18f);
		
		//-- CheckMark
		sprCheckButtonMark = SpritePlay.CreateSpritePlay(parentObjectPanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 2);
		sprCheckButtonMark.SetPosition(41f, 18f);
		// The mark shares the button's spot and starts hidden, so the row starts unchecked.
		sprCheckButtonMark.InActive();

		//------------------------------------------------------------------------
		//-- Level / NationalFlag -> Facebook PictureImage
		//------------------------------------------------------------------------
		if (bShowLevelNationalFlag)
		{
			// With level and flag shown, the name text moves right to 213, past the level icon at
			// 93 and the flag at 132.
			sprTxtUserName.txt.SetPosition(213f, 18f);
			
			//-- RankLevel
			aniRankLevelImage = 
				AnimationPlay.CreateAnimationPlay(
					parentObjectPanel, 
					BF2FilePath.BUILTIN + "UI/UI_MAIN_LEVEL_MESSAGE_ICON.ANI", 
					UserProfileInfo.GetLevelAniIndexByLevel(aquaOfTheWeekData.level)
				);
			aniRankLevelImage.SetPosition(93f, 19f);
			aniRankLevelImage.SetScale(0.4f);

			//--NationalFlag
			sprNationalFlag = SpritePlay.CreateSpritePlay(parentObjectPanel, BF2FilePath.BUILTIN_UI_SPLIT + "NATIONAL_FLAG/UI_NATIONAL_FLAG.ISP", (int)aquaOfTheWeekData.nationalFlag);
			sprNationalFlag.SetPosition(132f, 18f);
			sprNationalFlag.SetScale(0.6f);
			
			//--Facebook PictureImage
			picture = GUIGlobalProfilePicture.Create(
												aquaOfTheWeekData.userID,
												parentObjectPanel,
												false, 36, false);			
			// Placed exactly on the level animation at (93, 19), so the cross-fade methods swap
			// one for the other in place.
			picture.SetPosition(93f, 19f);
		}
		else
		{
			//-- Facebook PictureImage
			picture = GUIGlobalProfilePicture.Create(
												aquaOfTheWeekData.userID,
												parentObjectPanel,
												false, 36, true);			
			// Without level and flag, the picture moves to x 86 and the name text to (201, 19);
			// aniRankLevelImage stays null, which makes both view methods return at once.
			picture.SetPosition(86f, 19f);			
			sprTxtUserName.txt.SetPosition(201f, 19f);
		}

	}

	
	public void SetViewFacebookPicture()
	{
		// Returns early when there is no level animation to swap with or the picture has not
		// loaded. Otherwise it fades the level image out over 0.1 and the picture in with fDelay
		// 0.2.
		if (aniRankLevelImage == null || picture.bLoaded == false)
			return;
		
		PlayObjectTransitionColor.CreateTransitionFadeOut(aniRankLevelImage, 0.1f);
		PlayObjectTransitionColor.CreateTransitionFadeIn(picture, 0.1f ).fDelay = 0.2f;
	}
	
	public void SetViewLevelImage()
	{
		// Reverse of SetViewFacebookPicture under the same two checks.
		if (aniRankLevelImage == null || picture.bLoaded == false)
			return;
		
		PlayObjectTransitionColor.CreateTransitionFadeOut(picture, 0.1f);
		PlayObjectTransitionColor.CreateTransitionFadeIn(aniRankLevelImage, 0.1f ).fDelay = 0.2f;
	}
	
	public override PlayObjectPanel GetParentObjectPanel()
	{
		return parentObjectPanel;
	}

	public override void SetZTest()
	{
		sprCheckButton.SetZTest();
		sprCheckButtonMark.SetZTest();
		sprTxtRankLevel.SetZTest();
		
		// picture is created in both constructor branches, but aniRankLevelImage and
		// sprNationalFlag are created only in the branch with level and flag, so the checks keep
		// the other case from failing.
		if(picture != null)
			picture.SetZTest();
		
		if(aniRankLevelImage != null)
			aniRankLevelImage.SetZTest();
		
		if(sprNationalFlag != null)
			sprNationalFlag.SetZTest();

		sprTxtUserName.SetZTest();
		sprTxtAquariumPoint.SetZTest();
		sprTxtCharmPoint.SetZTest();
		sprTxtTotalPoint.SetZTest();
	}	
	
	public override void SetPositionUpdateRecursively(float fx, float fy)
	{
		// Only refreshes the panel's children; fx and fy are not applied in this override.
		parentObjectPanel.UpdateAnimationRecursively();		
	}

	public override void SetContainerPosition(float fPrevPositionY, float fPrevHeight, int intervalHeightValue, bool bReverse)
	{
		// Places this row after or before the previous one: y = fPrevPositionY + (fPrevHeight +
		// intervalHeightValue) times 1, or times -1 when bReverse. For example, a previous y of
		// 100, height of 40 and interval of 5 give 145, or 55 reversed; x is always 0.
		float fMuliplyFlag = bReverse ? -1.0f : 1.0f;
		
		parentObjectPanel.SetPosition(0.0f, fPrevPositionY + (fPrevHeight + intervalHeightValue) * fMuliplyFlag );	
		
		// Runs after SetPosition so the recursive update sees the new panel position.
		parentObjectPanel.UpdateAnimationRecursively();
	}

	/// <summary>
	/// Returns true on the first hit among the grown button rect, the button itself and each text
	/// backing sprite. The picture, level animation and flag are not tested.
	/// </summary>
	public bool CheckBoundaryRectListItemAll(Vector2 vLTScreenRate)
	{
		SERect		boundaryRect;
		// The button rect is tested grown by 6 per side, so a left of 30 and a right of 50 become
		// 24 and 56, and likewise for top and bottom.
		sprCheckButton.GetBoundaryRect(out boundaryRect);
		//-- 버튼만 크기 약간 키워준다
		boundaryRect.SetRect(boundaryRect.left-6, boundaryRect.top-6, boundaryRect.right+ 6, boundaryRect.bottom + 6);
		
		//-- Touch Button
		if (boundaryRect.PtInRect(vLTScreenRate))		return	true;

		if (sprCheckButton.checkBoundaryRectWithPoint(vLTScreenRate))		return	true;
		
		//-- sprTxtRankLevel
		if (sprTxtRankLevel.spr.checkBoundaryRectWithPoint(vLTScreenRate))		return	true;
		
		//-- sprTxtUserName
		if (sprTxtUserName.spr.checkBoundaryRectWithPoint(vLTScreenRate))		return	true;
		
		// 수족관 획득 점수
		if (sprTxtAquariumPoint.spr.checkBoundaryRectWithPoint(vLTScreenRate))		return	true;
		
		// 친밀도 점수
		if (sprTxtCharmPoint.spr.checkBoundaryRectWithPoint(vLTScreenRate))		return	true;
		// 총점
		if (sprTxtTotalPoint.spr.checkBoundaryRectWithPoint(vLTScreenRate))		return	true;
		
		// Reached only when none of the tested areas contains the point.
		return false;
	}
}
