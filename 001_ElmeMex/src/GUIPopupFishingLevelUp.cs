/*
 * Shows a level-up popup, but only when the player's level achievement check passes. SetupLevelUp
 * dims the screen and builds a base animation with a cup animation for the level type. It also
 * builds a text panel listing only the nonzero rewards, registers TouchBegin under input key 206
 * and switches the BGM to a one-shot clip. FixedUpdate counts display time only after the base
 * animation ends, attaches the level text once the cup's first track object exists, and fades the
 * text panel in from frame 6. A touch after 3 seconds of that time calls Hide, whose fade-out
 * callback destroys the objects, removes key 206, unloads unused assets and then runs the caller's
 * callback.
 */
using UnityEngine;

public class GUIPopupFishingLevelUp : MonoBehaviour {
	public static GUIPopupFishingLevelUp	shared;

	AnimationPlay			aniBase;
	AnimationPlay			aniCup;

	SETextMesh_Play			textLevelUpDescription;
	SETextMesh_Play			textRewardText;
	SETextMesh_Play			textRewardDescription;

	SpritePlay				sprEntireBG;

	PlayObjectPanel			panelText;
	PlayObjectPanel			panelText_Reward;

	/// <summary>
	/// Caller's callback, run after the popup has fully faded out, or at once when there is no
	/// level achievement to show.
	/// </summary>
	System.Action			actionHideEnd = null;
	
	/// <summary>
	/// Seconds since the base animation finished; it stays at 0 while the animation plays, so the
	/// 3-second touch gate counts from the end of the animation.
	/// </summary>
	public float			fShowTime;
	
	/// <summary>
	/// Makes FixedUpdate call CreateLevelText at most once per SetupLevelUp.
	/// </summary>
	bool					bCreatedLevelText;
	
	//----------------------------------------------------------
	void Awake(){
		shared = this;
		// Disabled until SetupLevelUp, so FixedUpdate never reads aniBase before it exists.
		enabled = false;
	}
	//-----------------------------------------------------------
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch){
		if(fShowTime >= 3.0f){
			// While a transition on aniBase is still registered, such as the fade-out Hide already
			// started, the touch does nothing.
			if(PlayObjectTransitionManager.shared.IsContain(aniBase) == false){
				Hide();
			}
		}
		// Returns true whether or not the popup was hidden.
		return true;
	}
	//-----------------------------------------------------------
	public void SetupLevelUp(System.Action actionHideEnd_){
		// When the check fails, nothing is built and the callback runs immediately, so callers can
		// chain their next step the same way in both cases.
		if(UserProfileInfo.shared.checkLevelAchievementComplete() == false){
			if(actionHideEnd_ != null){
				actionHideEnd_();
			}
			return;
		}

		actionHideEnd = actionHideEnd_;
		
		sprEntireBG = SpritePlay.CreateEntireImage(GUIStageCustum.shared);		
		sprEntireBG.SetColor(new Color(0, 0, 0, 0));		
		PlayObjectTransitionColor.CreateTransition(sprEntireBG, new Color(0, 0, 0, 0.5f), 0.5f);
		
		aniBase = AnimationPlay.CreateAnimationPlay(GUIStageCustum.shared, BF2FilePath.EFFECT+"UI_LEVEL_UP.ANI");
		aniBase.SetPosition(480, 227);
		aniBase.SetMaxLoopCnt(1);
		
		panelText = PlayObjectPanel.CreatePanel(aniBase, "panelText");
		panelText.linkTrackIndex = -1;
		
		panelText.SetColor(new Color(1, 1, 1, 0));
		panelText.SetPosition(0, 85);
		
		// The cup comes from the same animation file, with the level type's numeric value as the
		// animation index.
		aniCup = AnimationPlay.CreateAnimationPlay(BF2FilePath.EFFECT+"UI_LEVEL_UP.ANI", (int)UserProfileInfo.shared.LevelType);
		aniCup.linkTrackIndex = -1;
		aniCup.SetMaxLoopCnt(1);
		aniBase.playObjectManager.Insert(99999, aniCup);
		
		bCreatedLevelText = false;
		
		////////////////////////
		// Level Up Text
		textLevelUpDescription = SETextMesh_Play.CreateTextMeshPlay(panelText,
											402040381);
		textLevelUpDescription.textMesh.SetAnchor(TextAnchor.UpperCenter);
		textLevelUpDescription.textMesh.SetAlignment(TextAlignment.Center);
		textLevelUpDescription.textMesh.SetAppendFormatInTable(0, new object[]{UserProfileInfo.shared.Level});
		textLevelUpDescription.SetPosition(0, -10);
		
		////////////////////////
		// Reward Text
		panelText_Reward = PlayObjectPanel.CreatePanel(panelText, "panelText");
		panelText_Reward.SetPosition(0, 60);
		
		textRewardText = SETextMesh_Play.CreateTextMeshPlay(panelText_Reward,
											402040390);
		textRewardText.textMesh.SetAnchor(TextAnchor.UpperCenter);
		textRewardText.textMesh.SetAlignment(TextAlignment.Center);

		// Running vertical offset inside panelText_Reward; each reward line shown is placed here
		// and then advances it by its height plus 5, e.g. two 20-high lines sit at 30 and 55 and
		// leave 80.
		float	fUseSizeY = 30;
		enPLAYER_LEVEL_TYPE	levelType = UserProfileInfo.shared.LevelType;
		float	fValue = UserProfileInfo.GetExpUpValueByLevelType(levelType);
		// A reward line appears only when its value is above 0.
		if(fValue > 0){
			SETextMesh_Play textReward = SETextMesh_Play.CreateTextMeshPlay(panelText_Reward,
											402040382);
			textReward.textMesh.SetAppendFormatInTable(0, new object[]{fValue});
			textReward.SetCenterUpAlignment();
			textReward.SetPosition(0,fUseSizeY);
			fUseSizeY += textReward.GetSize().y + 5;
		}
		fValue = UserProfileInfo.GetFishUpgradeProbValueByLevelType(levelType);
		if(fValue > 0){
			SETextMesh_Play textReward = SETextMesh_Play.CreateTextMeshPlay(panelText_Reward,
											402040383);
			textReward.textMesh.SetAppendFormatInTable(0, new object[]{fValue});
			textReward.SetCenterUpAlignment();
			textReward.SetPosition(0,fUseSizeY);
			fUseSizeY += textReward.GetSize().y + 5;
		}
		fValue = UserProfileInfo.GetItemUpgradeProbValueByLevelType(levelType);
		if(fValue > 0){
			SETextMesh_Play textReward = SETextMesh_Play.CreateTextMeshPlay(panelText_Reward,
											402040384);
			textReward.textMesh.SetAppendFormatInTable(0, new object[]{fValue});
			textReward.SetCenterUpAlignment();
			textReward.SetPosition(0,fUseSizeY);
			fUseSizeY += textReward.GetSize().y + 5;
		}
		
		fValue = UserProfileInfo.GetGoldenFishProbValueByLevelType(levelType);
		if(fValue > 0){
			SETextMesh_Play textReward = SETextMesh_Play.CreateTextMeshPlay(panelText_Reward,
											402040386);
			textReward.textMesh.SetAppendFormatInTable(0, new object[]{fValue});
			textReward.SetCenterUpAlignment();
			textReward.SetPosition(0,fUseSizeY);
			fUseSizeY += textReward.GetSize().y + 5;
		}
		
		// Descrition text
		float fDeltaPosY=0.0f;
		// Level 1 and every multiple of 10 get the achievement description; any other level
		// instead switches aniBase to animation 11.
		if( UserProfileInfo.shared.Level == 1 || UserProfileInfo.shared.Level % 10 == 0 ){
			textRewardDescription = SETextMesh_Play.CreateTextMeshPlay(panelText_Reward,
									402040385);
			textRewardDescription.textMesh.SetAnchor(TextAnchor.UpperCenter);
			textRewardDescription.textMesh.SetAlignment(TextAlignment.Center);
			textRewardDescription.SetPosition(0, fUseSizeY);
			
			// Achievement key built from the level type: for type 2, (70300 + 2) * 10000 + 10 =
			// 703020010.
			BF2TableElementAchievement element = BF2Table.shared.GetElement_ACHIEVEMENT((70300 + (uint)UserProfileInfo.shared.LevelType)*10000 + 10);
			string	strText = textRewardDescription.textMesh.GetTable().AppendFormat(0
																, element.point, element.coin);
			if( UserProfileInfo.shared.Level == 1 ){
				strText += "\n"+ ( BF2Table.shared.GetElement_STRING(402040387).GetString() );
			}
			// Appends one line per reward item that has item info with name strings, formatted
			// with the item name and count.
			for(int i=0; i<element.rewardItems.Length; i++){
				BF2TableElementItemInfo elementItemInfo = BF2Table.shared.GetItemInfo(element.rewardItems[i].id);
				if( elementItemInfo != null && elementItemInfo.EleStrName.Strings != null ){
					strText += "\n"+
					BF2Table.shared.GetElement_STRING(410040050)
							.AppendFormat(0, elementItemInfo.EleStrName.GetString(), element.rewardItems[i].count);
				}
			}
			
			textRewardDescription.textMesh.SetText(strText);
			fUseSizeY += textRewardDescription.GetSize().y;
			// Refreshes the panel so GetSize includes the new text before the block is centered.
			panelText_Reward.UpdateAnimationRecursively();
			// Centers the reward block in a 195-high area (145 in the other branch): a 135-high
			// block is shifted by (195 - 135) / 2 = 30.
			fDeltaPosY = (195 - panelText_Reward.GetSize().y)/2;

		}	else {
			aniBase.SetAnimation(11);
			panelText_Reward.UpdateAnimationRecursively();
			fDeltaPosY = (145 - panelText_Reward.GetSize().y)/2;
		}
		panelText_Reward.SetPosition(0, panelText_Reward.GetPosition().y + fDeltaPosY);

		fShowTime = 0;
		enabled = true;

		// Key 206 is removed again in PlayObjectTransitionEndDelegate and OnDestroy.
		InputControl.shared.ADD_DelegateMethod(new DelegateMethod_TouchBegin(TouchBegin), null, null, 206);

		BGMScript.shared.audio.clip = Resources.Load("DATA-BUILTIN/BGM/LEVEL_UP") as AudioClip;
		BGMScript.shared.SetFadeIn();
		BGMScript.shared.audio.loop = false;
	}
	//-----------------------------------------------------------
	//-----------------------------------------------------------
	void FixedUpdate () {
		// Display time accumulates only after the base animation reports its end.
		if(aniBase.bEndAnimation){
			fShowTime += Time.deltaTime;
		}
		if(aniCup != null && bCreatedLevelText == false && aniCup.GetAniTrackPlayObjectBase(0) != null){
			bCreatedLevelText = true;
			UserProfileInfo.shared.CreateLevelText( aniCup.GetAniTrackPlayObjectBase(0) );
		}
		// From frame 6 on, the panel alpha rises by 0.1 per fixed step, reaching full opacity in
		// 10 steps.
		if(aniBase.CurrentFrame >= 6){
			Color	color = panelText.GetColor();
			color.a = Mathf.MoveTowards(color.a, 1.0f, 0.1f);
			panelText.SetColor(color);
		}
	}
	//--------------------------------------------------------
	public void PlayObjectTransitionEndDelegate(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase){

		// Runs when Hide's fade-out ends; only sprEntireBG and aniBase are destroyed, and the
		// objects built under them just have their references dropped.
		sprEntireBG.Destroy(); sprEntireBG = null;
		aniBase.Destroy(); aniBase = null;
		panelText = null;
		aniCup = null;
		textLevelUpDescription = null;
		textRewardText = null;
		textRewardDescription = null;

		InputControl.shared.DEL_DelegateMethod(206);

		BF2SceneLevel.shared.UnLoadUnUsedAssets();
		
		if(actionHideEnd != null){
			actionHideEnd();
		}
	}
	//-----------------------------------------------------------
	public void Hide() {
		GUIGlobalLevelExpBar.shared.SetfGaugeValue(0.0f, true, null);
		// Stops FixedUpdate before the fade, because the end callback destroys aniBase and sets it
		// to null.
		enabled = false;
		PlayObjectTransitionColor.CreateTransitionFadeOut(aniBase, 0.5f, PlayObjectTransitionEndDelegate);
	}
	//-----------------------------------------------------------
	public bool isShow(){
		return enabled;
	}
	//-----------------------------------------------------------
	void OnDestroy() {
		// Cleanup is skipped while the application is quitting.
		if(BF2Global.bOnApplicationQuit)return;
		shared = null;

		InputControl.shared.DEL_DelegateMethod(206);
	}
}
//-----------------------------------------------------------
