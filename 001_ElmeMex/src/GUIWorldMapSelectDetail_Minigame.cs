/*
 * Shows a stage detail panel for minigame stages on the world map, with map name, mission text,
 * world and personal best scores, a character picker, a go-fishing button and a back button. Awake
 * builds every element once under a hidden panel and registers touch and back-key handlers on the
 * WORLDMAP_DETAIL_MINIGAME input layer. Show fills the panel from
 * WorldMapSelect.shared.tableSelectedStage and fades it in, and Hide fades it out and then
 * deactivates it. Input is accepted only while the panel is active and fully opaque. Starting a
 * game is free unless a cooldown is running, in which case coins must be spent first.
 */
using UnityEngine;

public class GUIWorldMapSelectDetail_Minigame : MonoBehaviour
{
	/// <summary>
	/// Set to the newest instance in Awake and cleared in OnDestroy, so other code can reach the
	/// panel without a reference.
	/// </summary>
	static public GUIWorldMapSelectDetail_Minigame shared = null;
	PlayObjectPanel panel;
	
	SETextMesh_Play textMapName;
	
	SETextMesh_Play textRemainTime;
	
	SETextMesh_Play textCharacter;
	
	SETextMesh_Play textMission;
	SETextMesh_Play textDescription;
	
	SETextMesh_Play textWorldBestScore;
	SETextMesh_Play textWorldBestScore_Desc;
	SETextMesh_Play textYourBestScore;
	SETextMesh_Play textYourBestScore_Desc;
	
	AnimationPlay aniGoFishing;
	
	SpritePlay sprBack;
	
	AnimationPlay aniSelectCharacter;
	/// <summary>
	/// Each index holds the button for the enANGLER value equal to it: TouchBegin casts the index
	/// to enANGLER, and SetCharacter indexes the array by (int)angler_. Index 2 is ARIEL and index
	/// 1 is BRANDEN.
	/// </summary>
	SpritePlay[] sprCharacters = new SpritePlay[3];
	/// <summary>
	/// One shared button for every angler outside the three base ones; SetCharacter changes its
	/// motion to match the chosen special angler.
	/// </summary>
	SpritePlay sprCharacters_special;
	AnimationPlay aniGrade;
		
	/// <summary>
	/// The angler that GoMinigame hands to StageManager; it changes only when SetCharacter accepts
	/// a choice.
	/// </summary>
	enANGLER angler = enANGLER.ARIEL;
	enANGLER trySelectAngler = enANGLER.ARIEL;
	
	void Awake()
	{
		shared = this;
		// The panel starts inactive, so FixedUpdate and CheckInputEnable do nothing until Show
		// turns it on.
		panel = PlayObjectPanel.CreatePanel(GUIWorldMapCustum.shared);
		panel.gameObject.SetActive(false);
		
		// 맵 이름
		textMapName = SETextMesh_Play.CreateTextMeshPlay(panel, 0);
		textMapName.SetPosition(37, 17);
		Vector3[] pos = new Vector3[2];
		pos[0] = new Vector2(0,90);
		pos[1] = new Vector2(960,90);
		Color[] colors = new Color[2];
		colors[0] = new Color(1,1,1,1);
		colors[1] = new Color(1,1,1,0);
		// A horizontal line at y 90 that fades from opaque on the left to transparent at x 960,
		// separating the title from the body.
		LinePlay.CreateLinePlay(panel, pos, colors);
		
		// 미션
		textMission = SETextMesh_Play.CreateTextMeshPlay(panel, 409040010);
		textMission.SetPosition(37,120);
		// The description is parented to the mission text, so its position (0,38) is relative to
		// the mission heading.
		textDescription = SETextMesh_Play.CreateTextMeshPlay(textMission, 0);
		textDescription.SetPosition(0,38);
		
		// 기록
		textWorldBestScore = SETextMesh_Play.CreateTextMeshPlay(panel, 409040030);
		// Rows below the mission are placed from the mission text's measured height, so a taller
		// heading pushes the scores and character rows down instead of overlapping them.
		textWorldBestScore.SetPosition(37, textMission.GetSize().y + 355);
		textWorldBestScore_Desc = SETextMesh_Play.CreateTextMeshPlay(textWorldBestScore, 409040040);
		textWorldBestScore_Desc.SetPosition(0,38);
		
		textYourBestScore = SETextMesh_Play.CreateTextMeshPlay(panel, 409040050);
		textYourBestScore.SetPosition(37, textMission.GetSize().y + 457);
		textYourBestScore_Desc = SETextMesh_Play.CreateTextMeshPlay(textYourBestScore, 409040060);
		textYourBestScore_Desc.SetPosition(0,38);
		
		// 캐릭터
		textCharacter = SETextMesh_Play.CreateTextMeshPlay(panel, 402040120);
		textCharacter.SetPosition(37, textMission.GetSize().y + 206);
		sprCharacters[2] = SpritePlay.CreateSpritePlay(textCharacter, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/UI_LOCALMAP_INFO.ISP", 3);
		sprCharacters[1] = SpritePlay.CreateSpritePlay(textCharacter, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/UI_LOCALMAP_INFO.ISP", 1);
		sprCharacters[0] = SpritePlay.CreateSpritePlay(textCharacter, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/UI_LOCALMAP_INFO.ISP", 5);
		sprCharacters_special = SpritePlay.CreateSpritePlay(textCharacter, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/UI_LOCALMAP_INFO.ISP", 13);
		
		// Lock states must be set before the first selection, and the sprites must already exist,
		// because SetCharacter attaches the highlight to one of them.
		UpdateCharacters();
				
		sprCharacters[2].SetPosition(40,78);
		sprCharacters[1].SetPosition(124,78);
		sprCharacters[0].SetPosition(208,78);
		// The special button sits one 84-pixel step to the right of the JOE button at 208, giving
		// x 292.
		sprCharacters_special.SetPosition(208+84,78);
		
		
		// 시작
		if( BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.HANGUL )
			aniGoFishing = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.WORLDMAP_BUTTONS + "WORLDMAP_GOFISHING.ANI", 3);
		else if( BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.JAPANESE )
			aniGoFishing = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.WORLDMAP_BUTTONS + "WORLDMAP_GOFISHING.ANI", 5);
		else if( BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.CHINESE )
			aniGoFishing = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.WORLDMAP_BUTTONS + "WORLDMAP_GOFISHING.ANI", 7);
		else if( BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.CHINESE_TRADITIONAL )
			aniGoFishing = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.WORLDMAP_BUTTONS + "WORLDMAP_GOFISHING.ANI", 9);
		else
			aniGoFishing = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.WORLDMAP_BUTTONS + "WORLDMAP_GOFISHING.ANI", 1);
		
		aniGoFishing.bEndAnimation = true;
		aniGoFishing.SetPosition(860,573);
		
		// 뒤로가기 버튼.
		sprBack = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN + "UI/UI_BACK_BUTTON.ISP", 0);
		sprBack.SetPosition(885,48);
		
		aniSelectCharacter = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.BUILTIN_UI_SPLIT + "CHARACTER_BUTTON/UI_LOCALMAP_INFO.ANI", 11);
		
		// Restores the last played angler, and falls back to the starting angler when SetCharacter
		// refuses it because it is neither owned nor the starting one.
		if( SetCharacter(UserProfileInfo.shared.lastPlayedAngler) == false )
			SetCharacter(UserProfileInfo.shared.startAngler);
		
		aniGrade = AnimationPlay.CreateAnimationPlay(panel, BF2FilePath.WORLDMAP_BUTTONS + "WORLDMAP_MINI_GRADE.ANI", 0);
		aniGrade.gameObject.SetActive(false);
			
		textRemainTime = SETextMesh_Play.CreateTextMeshPlay(panel, 409040021);
		// Right-aligned and anchored on the right, so the text grows leftward from x 835 and stays
		// clear of the back button at 885.
		textRemainTime.textMesh.SetAlignment(TextAlignment.Right);
		textRemainTime.textMesh.SetAnchor(TextAnchor.MiddleRight);
		textRemainTime.SetPosition(835,46);
			
		textRemainTime.gameObject.SetActive(false);
		
		// Handlers are tied to this panel's own input layer, and OnDestroy removes that same
		// layer.
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, (int)enINPUT_LAYER.WORLDMAP_DETAIL_MINIGAME);
		InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed, (int)enINPUT_LAYER.WORLDMAP_DETAIL_MINIGAME);
	}
	
	/// <summary>
	/// For each base angler, picks the unlocked motion when the character is owned or is the
	/// starting angler, and the locked motion otherwise: 3/2 for ARIEL, 1/0 for BRANDEN and 5/4 for
	/// JOE.
	/// </summary>
	public void UpdateCharacters()
	{
		if( UserInventoryInfo.shared.isHasCharacter(UserInventoryItemID.GetCharacterTableIDByAnglerType(enANGLER.ARIEL)) ||
			UserProfileInfo.shared.startAngler == enANGLER.ARIEL )
			sprCharacters[2].SetMotion(3);
		else
			sprCharacters[2].SetMotion(2);
		
		if( UserInventoryInfo.shared.isHasCharacter(UserInventoryItemID.GetCharacterTableIDByAnglerType(enANGLER.BRANDEN)) ||
			UserProfileInfo.shared.startAngler == enANGLER.BRANDEN )
			sprCharacters[1].SetMotion(1);
		else
			sprCharacters[1].SetMotion(0);
		
		if( UserInventoryInfo.shared.isHasCharacter(UserInventoryItemID.GetCharacterTableIDByAnglerType(enANGLER.JOE)) ||
			UserProfileInfo.shared.startAngler == 0 )
			sprCharacters[0].SetMotion(5);
		else
			sprCharacters[0].SetMotion(4);
	}
	
	/// <summary>
	/// Callback from the coin charge notice; after a successful purchase it reopens the spend
	/// dialog so the player can retry.
	/// </summary>
	void IAPResult_MinigameUseCoin(bool buyItem)
	{
		if(buyItem)
			ShowCoinUseDialog();
	}
	
	/// <summary>
	/// Answer to the Yes button of the spend dialog. If the stage's minigame coin cost cannot be
	/// deducted, the charge notice opens instead and no game starts.
	/// </summary>
	bool UseCoin()
	{
		if(!UserProfileInfo.shared.UseCoin(WorldMapSelect.shared.tableSelectedStage.GetMinigameNeedCoin()))
		{
			GUIGlobalCoinChargeNotice.DoNotice(IAPResult_MinigameUseCoin, enGUIGlobalCoinChargeNotice_Type.COIN);
			return true;
		}
		
		GoMinigame();
		return true;
	}
	
	/// <summary>
	/// Sets the StageManager statics for a simulation run with the chosen angler, no assistant and
	/// no tournament mode. It then lets the asset bundle check decide, through GotoStage, whether
	/// the stage scene loads.
	/// </summary>
	void GoMinigame()
	{
		aniGoFishing.bEndAnimation = false;
		aniGoFishing.SetMaxLoopCnt(1);
		
		BF2Sound.PlayButtonPush();
		StageManager.s_playMode = enSTAGE_PLAY_MODE.SIMULATION;
		StageManager.s_angler = angler;
		StageManager.s_assistant = enASSISTANT.NONE;
		StageManager.stageID = WorldMapSelect.shared.tableSelectedStage.UIID;
		StageManager.bTournamentMode = false;
		
		BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(GotoStage,SCENE_LEVEL_NAME.STAGE);
	}
	
	/// <summary>
	/// The scene changes only when the asset bundle check reports the stage content as available.
	/// </summary>
	void GotoStage(bool bPermit)
	{
		if(bPermit)
			BF2SceneLevel.shared.GotoNextScene(SCENE_LEVEL_NAME.STAGE);
	}
	
	void ShowCoinUseDialog()
	{
		BF2TableElementString elementForm = BF2Table.shared.GetElement_STRING(409070040);
		GUIGlobalDialog dialog = GUIGlobalDialog.Create_YesNo((DelegateMethod_Dialog_Btn)UseCoin, null);
		// Argument 0 of the table string is filled with the coin cost, so the player sees the
		// price before agreeing.
		dialog.Show(elementForm.UIID, elementForm.AppendFormat(0, WorldMapSelect.shared.tableSelectedStage.GetMinigameNeedCoin()));
	}

	bool BackPressed()
	{
		if(!CheckInputEnable())
			return false;
		
		BF2Sound.PlayButtonPush();
		Hide();
		WorldMapSelect.shared.UnSelect();
		return true;
	}
	
	/// <summary>
	/// Blocks input while hidden and during either fade, because the panel's alpha is below 1 for
	/// the whole 0.5 s transition.
	/// </summary>
	bool CheckInputEnable()
	{
		if(!panel.gameObject.activeSelf)
			return false;
		
		if(panel.aniColor.a < 1)
			return false;
		
		return true;
	}
	
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		if(!CheckInputEnable())
			return false;
		
		// Buttons are tested in this order and the first hit returns, so back takes priority over
		// go-fishing, and go-fishing over the character buttons.
		if(sprBack.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1)
		{
			BackPressed();
			return true;
		}
		
		if(aniGoFishing.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1)
		{
			// A visible remaining-time label means a cooldown is running (CheckPlayPossible sets
			// it every fixed step), so playing costs coins; otherwise the game starts for free.
			if(textRemainTime.gameObject.activeSelf)
				ShowCoinUseDialog();
			else
				GoMinigame();
			
			return true;
		}
		
		for( int i = 0; i < sprCharacters.Length; ++i)
		{
			if(sprCharacters[i].checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1)
			{
				BF2Sound.PlayButtonPush();
				// SetCharacter may refuse a locked angler; the touch is still consumed and the
				// button sound still plays.
				SetCharacter((enANGLER)i);
				return true;
			}
		}
		
		if(sprCharacters_special.checkCollisionWithPoint(touch.GetLTScreenPositionRate()) != -1)
		{
			BF2Sound.PlayButtonPush();
			GUIGlobalExtendCharacterSelect.Select(ExtendCharacterSelect);
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Result of the extended selector; a cancelled selection leaves the current angler unchanged.
	/// </summary>
	void ExtendCharacterSelect(enANGLER angler, bool bSelect)
	{
		if(!bSelect)
			return;
		
		SetCharacter(angler);
	}
	
	bool SetCharacter(enANGLER angler_)
	{
		// Only the starting angler or an owned character can be chosen; any other request returns
		// false without changing anything.
		if( angler_ != UserProfileInfo.shared.startAngler &&
			false==UserInventoryInfo.shared.isHasCharacter(UserInventoryItemID.GetCharacterTableIDByAnglerType(angler_)) )
			return false;
			
		// The highlight animation is detached from its old parent first, so exactly one button
		// carries it after the move.
		aniSelectCharacter.Detach();
		if( angler_ == enANGLER.ARIEL || angler_ == enANGLER.BRANDEN || angler_ == 0 )
			sprCharacters[((int)angler_)].playObjectManager.InsertToLast(aniSelectCharacter);
		else
		{
			sprCharacters_special.playObjectManager.InsertToLast(aniSelectCharacter);
			if( angler_ == enANGLER.ARIEL_HALLOWEEN )
				sprCharacters_special.SetMotion(17);
			else if( angler_ == enANGLER.BRANDEN_HALLOWEEN )
				sprCharacters_special.SetMotion(15);
			else if( angler_ == enANGLER.JOE_HALLOWEEN )
				sprCharacters_special.SetMotion(19);
		}
		
		// The choice is kept both in this panel and in the profile, and is saved at once, so the
		// next Show and the next Awake restore it.
		UserProfileInfo.shared.lastPlayedAngler = angler = angler_;
		UserProfileInfo.shared.SaveToLocal();
		
		return true;
	}
	
	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		// Runs when Hide's fade to alpha 0 finishes, leaving the panel invisible and inactive.
		panel.gameObject.SetActive(false);
	}
	
	public void Hide()
	{
		PlayObjectTransitionColor.CreateTransition(panel, new Color(1,1,1,0), 0.5f, 0, PlayObjectTransitionEndDelegate);
	}
	
	/// <summary>
	/// Refreshes the cooldown label every fixed step while visible, so it counts down and
	/// disappears once the time runs out.
	/// </summary>
	void FixedUpdate()
	{
		if(!panel.gameObject.activeSelf)
			return;
		
		CheckPlayPossible();
	}
	
	void CheckPlayPossible()
	{
		UserStagePlayInfo stageInfo = UserStageInfo.shared.GetStageInfo(WorldMapSelect.shared.tableSelectedStage.UIID);
		// Sent to the label as whole hours and leftover minutes, treating the value as seconds:
		// 5000 gives 5000/3600 = 1 and (5000%3600)/60 = 23.
		int remainTime = stageInfo.GetMinigameRemainingTime();
		
		if(remainTime > 0)
		{
			textRemainTime.gameObject.SetActive(true);
			textRemainTime.textMesh.SetAppendFormatInTable(0, remainTime/3600, (remainTime%3600)/60);
		}
		else
		{
			textRemainTime.gameObject.SetActive(false);
		}
	}
	public void Show()
	{
		UserStagePlayInfo stageInfo = UserStageInfo.shared.GetStageInfo(WorldMapSelect.shared.tableSelectedStage.UIID);
		enMINIGAME_TYPE type = WorldMapSelect.shared.tableSelectedStage.GetMinigameType();
		
		BF2SceneLevel.shared.UnLoadUnUsedAssets("GUIWorldMapSelectDetail");
		// A best grade shows a badge at (45,45) and moves the map name from x 37 to 90 to make
		// room. Bronze uses animation 8, silver 7, and any other grade 6.
		enMINIGAME_GRADE grade = stageInfo.GetMinigameBestGrade();
		if( grade == enMINIGAME_GRADE.NONE )
		{
			aniGrade.gameObject.SetActive(false);
			textMapName.SetPosition(37,22);
		}
		else
		{
			if( grade == enMINIGAME_GRADE.BRONZE )
				aniGrade.SetAnimation(8);
			else if( grade == enMINIGAME_GRADE.SILVER )
				aniGrade.SetAnimation(7);
			else
				aniGrade.SetAnimation(6);
			
			aniGrade.gameObject.SetActive(true);
			aniGrade.SetPosition(45,45);
			
			textMapName.SetPosition(90,22);
		}
		
		BF2TableElementStage element = WorldMapSelect.shared.tableSelectedStage;
		textMapName.textMesh.SetTable(element.GetStringName());
		textDescription.textMesh.SetTable(element.GetElementStringExplain());
		// Long-cast records are distances, formatted through LocalizeLengthForFeet; every other
		// minigame type shows its scores truncated to integers.
		if(type == enMINIGAME_TYPE.LONGCAST)
		{
			// 월드 기록.
			textWorldBestScore_Desc.textMesh.SetTable(409040220);
			textWorldBestScore_Desc.textMesh.SetAppendFormatInTable(0, NickName.MakeUserNameForFont(stageInfo.minigame_world_bestUser), BF2Math.LocalizeLengthForFeet(stageInfo.minigame_world_bestScore));
			// 내 기록.
			textYourBestScore_Desc.textMesh.SetTable(409040200);
			textYourBestScore_Desc.textMesh.SetAppendFormatInTable(0, BF2Math.LocalizeLengthForFeet(stageInfo.minigame_bestScore));
		}
		else
		{
			// 월드 기록.
			textWorldBestScore_Desc.textMesh.SetTable(409040040);
			textWorldBestScore_Desc.textMesh.SetAppendFormatInTable(0, NickName.MakeUserNameForFont(stageInfo.minigame_world_bestUser), (int)stageInfo.minigame_world_bestScore);
			// 내 기록.
			textYourBestScore_Desc.textMesh.SetTable(409040060);
			textYourBestScore_Desc.textMesh.SetAppendFormatInTable(0, (int)stageInfo.minigame_bestScore);
		}
		textMapName.UpdateAniMatrix();
		
		SERect boundaryMyBrandName;
		textMapName.GetBoundaryRect(out boundaryMyBrandName);
		
		// Alpha is reset to 0 before fading in, so input stays blocked until the fade ends even if
		// the panel was already visible.
		panel.SetColor(new Color(1,1,1,0));
		PlayObjectTransitionColor.CreateTransition(panel, new Color(1,1,1,1), 0.5f, 0, PlayObjectTransitionEndDelegate_Show);
		
		// Updates the cooldown label before the panel turns on, so the first frame shows the right
		// state.
		CheckPlayPossible();
		SetCharacter(UserProfileInfo.shared.lastPlayedAngler);
		panel.gameObject.SetActive(true);
	}
	
	void PlayObjectTransitionEndDelegate_Show(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		// The first time a minigame panel finishes fading in, a one-time notice is shown and the
		// flag is saved so it does not show again.
		if(UserProfileInfo.shared.bMinigameEntered == false)
		{
			GUIGlobalDialog.Create_Confirm().Show(402060090);
			UserProfileInfo.shared.bMinigameEntered = true;
			UserProfileInfo.shared.SaveToLocal();
		}
	}
	
	void SetStarRecord()
	{
		// star
		if(WorldMapSelect.shared == null)
			return;
		
		if(WorldMapSelect.shared.tableSelectedStage == null)
			return;
		
		UserStagePlayInfo stageInfo = UserStageInfo.shared.GetStageInfo(WorldMapSelect.shared.tableSelectedStage.UIID);
	}

	void OnDestroy()
	{
		// Skipped during application quit; otherwise the shared reference and this layer's input
		// handlers are removed.
		if(BF2Global.bOnApplicationQuit)
			return;
		
		shared = null;
		
		InputControl.shared.DEL_DelegateMethod((int)enINPUT_LAYER.WORLDMAP_DETAIL_MINIGAME);
		InputControl.shared.DEL_DelegateMethod_BackPressed((int)enINPUT_LAYER.WORLDMAP_DETAIL_MINIGAME);
	}
}
