/*
 * Builds one row of a friend list on its own panel under a given parent object. The constructor
 * lays out the row's elements at fixed coordinates inside that panel: backed text for the name and
 * three scores, an online-state icon, a check button with a hidden check mark, a level animation,
 * a profile picture and a flag. The level animation and the picture share one spot.
 * SetViewFacebookPicture and SetViewLevelImage cross-fade between them once the picture has
 * loaded. SetZTest forwards to every created element, and CheckBoundaryRectListItemAll hit-tests a
 * point against the button and the row's backing sprites.
 */
using UnityEngine;

public class FriendListContainer 
{
	public PlayObjectPanel parentObjectPanel;
	public GUIGlobalProfilePicture			picture;		

	public SpritePlay									sprCheckButton;
	public SpritePlay									sprCheckButtonMark;
	public AnimationPlay								aniRankLevelImage;			
	public SpritePlay									sprNationalFlag;		

	public SpritePlaySETextMesh_Play					sprTxtFriendName;			
	public SpritePlaySETextMesh_Play					sprTxtSingleScore;		
	public SpritePlaySETextMesh_Play					sprTxtMultiRank;		
	public SpritePlaySETextMesh_Play					sprTxtAquariumPoint;		
	
	private SpritePlay									sprOnlineStateBackImage;
	public SpritePlay									sprOnlineState;		
	
	/// <summary>
	/// Copied from the data at the end of the constructor; nothing else in this class reads it.
	/// </summary>
	public	uint	userSN;

	
	/// <summary>
	/// Every element is created on parentObjectPanel rather than on parentObject, so each one
	/// belongs to this row's panel.
	/// </summary>
	public FriendListContainer(PlayObjectBase parentObject, UserFriendListData datas, bool bUserInfoIsME)
	{
		
		//-- Parent Panel 
		parentObjectPanel = PlayObjectPanel.CreatePanel(parentObject);
		
		// Selects the next frame of the sheet for the user's own row. The name backing uses frame
		// 17 for a friend and 18 for the user, the score backings 14 or 15, and the online backing
		// 20 or 21.
		int	nAddIndex	= bUserInfoIsME ? 1 : 0;
		//-- user name
		sprTxtFriendName =
		new SpritePlaySETextMesh_Play(
			SpritePlay.CreateSpritePlay(parentObjectPanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 17 + nAddIndex),
			SETextMesh_Play.CreateTextMeshPlay(parentObjectPanel, BF2Table.shared.GetElement_STRING(411050010))
		);
		sprTxtFriendName.spr.SetPosition(161f, 19f);
		// The text mesh is first created from a string-table entry and is then overwritten here
		// with the friend's name.
		sprTxtFriendName.txt.textMesh.SetText(datas.name);
		sprTxtFriendName.txt.SetPosition(226f, 21f);
		
		//-- one score
		sprTxtSingleScore =
		new SpritePlaySETextMesh_Play(
			SpritePlay.CreateSpritePlay(parentObjectPanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 14 + nAddIndex),
			SETextMesh_Play.CreateTextMeshPlay(parentObjectPanel, BF2Table.shared.GetElement_STRING(411050010))
		);
		sprTxtSingleScore.spr.SetPosition(389f, 19f);
		// Scores are shown as plain ToString output with no digit grouping, so 12500 displays as
		// 12500.
		sprTxtSingleScore.txt.textMesh.SetText(datas.singleScore.ToString());
		sprTxtSingleScore.txt.SetPosition(387f, 21f);
		
		//-- multi rank
		sprTxtMultiRank =
		new SpritePlaySETextMesh_Play(
			SpritePlay.CreateSpritePlay(parentObjectPanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 14 + nAddIndex),
			SETextMesh_Play.CreateTextMeshPlay(parentObjectPanel, BF2Table.shared.GetElement_STRING(411050010))
		);
		sprTxtMultiRank.spr.SetPosition(552f, 19f);
		sprTxtMultiRank.txt.textMesh.SetText(datas.multiScore.ToString());
		sprTxtMultiRank.txt.SetPosition(550f, 21f);
		
		//-- aquarium point
		sprTxtAquariumPoint =
		new SpritePlaySETextMesh_Play(
			SpritePlay.CreateSpritePlay(parentObjectPanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 14 + nAddIndex),
			SETextMesh_Play.CreateTextMeshPlay(parentObjectPanel, BF2Table.shared.GetElement_STRING(411050010))
		);
		sprTxtAquariumPoint.spr.SetPosition(715f, 19f);
		sprTxtAquariumPoint.txt.textMesh.SetText(datas.aquariumScore.ToString());
		sprTxtAquariumPoint.txt.SetPosition(715f, 21f);
		
		sprOnlineStateBackImage = SpritePlay.CreateSpritePlay(parentObjectPanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 20 + nAddIndex);
		sprOnlineStateBackImage.SetPosition(845f, 19f);
		
		// Frame 22 is used when the friend is online and 23 otherwise; either way sprOnlineState
		// ends up non-null, which SetZTest relies on.
		if (datas.bOnlineState)
		{
			sprOnlineState = SpritePlay.CreateSpritePlay(parentObjectPanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 22);
			
		}
		else
		{
			sprOnlineState = SpritePlay.CreateSpritePlay(parentObjectPanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 23);
		}
		// Uses the same coordinates as sprOnlineStateBackImage.
		sprOnlineState.SetPosition(845f, 19f);

		//-- Button
		sprCheckButton = SpritePlay.CreateSpritePlay(parentObjectPanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 3);
		sprCheckButton.SetPosition(41f, 18f);
		
		//-- CheckMark
		sprCheckButtonMark = SpritePlay.CreateSpritePlay(parentObjectPanel, BF2FilePath.BUILTIN_UI_SPLIT + "MESSENGER/MESSENGER.ISP", 2);
		sprCheckButtonMark.SetPosition(41f, 18f);
		// The mark sits on the button's spot and starts hidden, so each row starts unchecked;
		// nothing in this class shows it again.
		sprCheckButtonMark.InActive();

		//-- RankLevel
		aniRankLevelImage = 
			AnimationPlay.CreateAnimationPlay(
				parentObjectPanel, 
				BF2FilePath.BUILTIN + "UI/UI_MAIN_LEVEL_MESSAGE_ICON.ANI", 
				UserProfileInfo.GetLevelAniIndexByLevel(datas.level)
			);
		aniRankLevelImage.SetPosition(87f, 18f);
		aniRankLevelImage.SetScale(0.4f);

		//-- Facebook PictureImage
		picture = GUIGlobalProfilePicture.Create(
											datas.facebookID,
											parentObjectPanel,
											false, 37, false);			
		// The picture uses the level animation's x of 87 and a y one higher, so the two overlap;
		// this is why the view methods fade one out while the other fades in.
		picture.SetPosition(87f, 19f);

		//--NationalFlag
		sprNationalFlag = SpritePlay.CreateSpritePlay(parentObjectPanel, BF2FilePath.BUILTIN_UI_SPLIT + "NATIONAL_FLAG/UI_NATIONAL_FLAG.ISP", (int)datas.nationalFlag);
		// The frame index used above is the raw nationalFlag value cast to int; the flag is then
		// placed at (132, 18) and scaled to 0.6.
		sprNationalFlag.SetPosition(132f, 18f);
		sprNationalFlag.SetScale(0.6f);
		
		userSN = datas.userSN;
	}
	
	/// <summary>
	/// Calls into every element the constructor created, all of which are non-null once
	/// construction has finished.
	/// </summary>
	public void SetZTest()
	{
		sprCheckButton.SetZTest();
		sprCheckButtonMark.SetZTest();
		aniRankLevelImage.SetZTest();
		sprNationalFlag.SetZTest();

		sprTxtFriendName.SetZTest();
		sprTxtSingleScore.SetZTest();
		sprTxtMultiRank.SetZTest();
		sprTxtAquariumPoint.SetZTest();
		
		sprOnlineStateBackImage.SetZTest();
		sprOnlineState.SetZTest();
		
		picture.SetZTest();
	}
	
	public void SetViewFacebookPicture()
	{
		// Does nothing until the picture reports bLoaded, so the level image stays visible when no
		// picture is available. The fade-in gets fDelay 0.2, twice the 0.1 fade length.
		if (picture.bLoaded == false)
			return;
		
		PlayObjectTransitionColor.CreateTransitionFadeOut(aniRankLevelImage, 0.1f);
		PlayObjectTransitionColor.CreateTransitionFadeIn(picture, 0.1f).fDelay = 0.2f;
	}
	
	public void SetViewLevelImage()
	{
		// Mirror of SetViewFacebookPicture with the roles swapped, under the same loaded check.
		if ( picture.bLoaded == false)
			return;
		
		PlayObjectTransitionColor.CreateTransitionFadeOut(picture, 0.1f);
		PlayObjectTransitionColor.CreateTransitionFadeIn(aniRankLevelImage, 0.1f).fDelay = 0.2f;
	}	
	
	/// <summary>
	/// Returns true on the first tested area that contains the point, in the order below. Only the
	/// button and the backing sprites are tested, not the picture, level animation, flag or
	/// online-state icon.
	/// </summary>
	public bool CheckBoundaryRectListItemAll(Vector2 vLTScreenRate)
	{
		SERect		boundaryRect;
		// The button's rect is grown by 6 on every side before testing, so a rect with left 30 and
		// right 50 is tested from 24 to 56, and likewise for top and bottom.
		sprCheckButton.GetBoundaryRect(out boundaryRect);
		//-- 버튼만 크기 약간 키워준다
		boundaryRect.SetRect(boundaryRect.left-6, boundaryRect.top-6, boundaryRect.right+ 6, boundaryRect.bottom + 6);
		
		//-- Touch Button
		if (boundaryRect.PtInRect(vLTScreenRate))		return	true;
		
		//-- sprTxtFriendName
		if (sprTxtFriendName.spr.checkBoundaryRectWithPoint(vLTScreenRate))		return	true;
		
		//-- sprTxtSingleScore
		if (sprTxtSingleScore.spr.checkBoundaryRectWithPoint(vLTScreenRate))		return	true;
		
		//-- sprTxtMultiRank
		if (sprTxtMultiRank.spr.checkBoundaryRectWithPoint(vLTScreenRate))		return	true;
		
		//-- sprTxtAquariumPoint
		if (sprTxtAquariumPoint.spr.checkBoundaryRectWithPoint(vLTScreenRate))		return	true;
		
		//-- sprOnlineStateBackImage
		if (sprOnlineStateBackImage.checkBoundaryRectWithPoint(vLTScreenRate))		return	true;
		
		// Reached only when no tested area contains the point.
		return false;
	}
}
