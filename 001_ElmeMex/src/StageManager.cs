/*
 * Sets up and runs one fishing stage. Awake reads the static choices (stageID, s_angler,
 * s_assistant, s_playMode) set before the scene loads, then applies the tutorial, minigame and
 * assistant rules. It loads the map file, creates the angler and fish or shark objects, and adds
 * the stage components for the current mode. It also computes the clear experience and the active
 * water depth, and seeds the saved playing data for a new run. Each FixedPlay step offsets the
 * panel for wave and shake effects, then advances its child play objects. The static shared
 * reference is set in Awake and cleared in OnDestroy, which also saves progress and stamps play
 * times.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StageManager : PlayObjectPanel
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; StageMinigameSharkTalk reads tableStage through it.
	/// </summary>
	public static StageManager shared = null;

	public bool bRightHand = true;             // 오른손낚시
	public bool bMinigame = false;             // 미니게임 맵
	public enMINIGAME_TYPE minigameType;       // 미니게임 타입
	
	public enANGLER angler;                    // 프로낚시꾼
	public enASSISTANT assistant;              // 프로조력자
	
	public string testStageFile;               // 테스트생성맵
	
	public BF2TableElementStage tableStage;
	
	public enSTAGE_PLAY_MODE playMode;         // 플레이모드
	
	public ProAngler proAngler = null;         // 프로낚시꾼
	
	public SmartFish smartFish = null;         // 스마트 물고기
	
	/// <summary>
	/// Kept in 0..2 by the wrap-around in Awake.
	/// </summary>
	public int activeWaterDepth;               // 현재 낚시하는 수심
	
	/// <summary>
	/// Seconds left for the fixed ±2 shake in FixedPlay; the wave effect takes priority while both
	/// run.
	/// </summary>
	protected float fShakingWaveEffectTime = 0.0f;       // 물흔들림효과
	protected float fShakingWaveSeqTime = 0.0f;          // 물흔들림효과순서
	protected int iShakingWaveSeq = 0;
	
	/// <summary>
	/// Seconds left for the wave offset; SetWaveEffect only raises it, and OffWaveEffect clears it.
	/// </summary>
	protected float fWaveEffectTime;                     // StageEffect_WaterWave
	protected float fWaveSeqTime = 0.0f;
	protected int iWaveSeq = 0;
	protected float fWaveStrenth;
	
	/// <summary>
	/// Clear experience after the tournament and mastery bonuses, filled in Awake and read by
	/// GetClearExp and GetfExpValueBy100Per.
	/// </summary>
	protected float fClearExp;
	
	/// <summary>
	/// Child animations whose current clip name contained "FIGHTING_P_" during Awake;
	/// PlayFightingAni and PauseFightingAni switch them between the two clip families.
	/// </summary>
	private List<AnimationPlay> listContainFightingAni = new List<AnimationPlay>();
	
	/// <summary>
	/// These statics must be written before the stage scene loads, because Awake copies them into
	/// the instance fields.
	/// </summary>
	public static uint stageID = 301010080;
	public static enANGLER s_angler;
	public static enASSISTANT s_assistant;
	public static enSTAGE_PLAY_MODE s_playMode = enSTAGE_PLAY_MODE.SIMULATION;
	
	/// <summary>
	/// Forces tutorial mode for one stage; OnDestroy sets it back to false.
	/// </summary>
	public static bool bReTutorial = false;
	public bool bTutorialMode = false;
	
	public static bool bTournamentMode = false;
	
	
	protected float fStageRatio = 1.0f;                  // 맵 이미지 비율
	
	protected override void Awake()
	{
		base.Awake();
		
		// NONE becomes ONE_TOUCH, so the rest of Awake always works with a concrete mode.
		if(s_playMode == enSTAGE_PLAY_MODE.NONE)
			s_playMode = enSTAGE_PLAY_MODE.ONE_TOUCH;
		
		//화면 회전 종료.
		BF2Screen.AutoRotateOff();
		
		shared = this;
		
		// Map 비율
		if ((stageID % 100000000 / 1000000) == 2)
		{
			// Chosen when the millions digit of stageID is 2. For the default 301010080: 301010080
			// % 100000000 = 1010080, and 1010080 / 1000000 = 1, so the 1.0 branch runs instead.
			SetfStageRatio(0.7f);
		}
		else
		{
			SetfStageRatio(1.0f);
		}
		
		//둘이서 회담 시 토너먼트 모드 비활성
		if(MultiplayData.shared.MultiplayActive)
		{
			bTournamentMode = false;
		}
		
		UnityEngine.Resources.UnloadUnusedAssets();
		
		// The copied values are only defaults; the tutorial, minigame and multiplayer checks below
		// may still override assistant, bRightHand and playMode.
		angler = s_angler;
		assistant = s_assistant;
		bRightHand = SettingInfo.shared.bRightHand;
		playMode = s_playMode;
		tableStage = BF2Table.shared.GetElement_STAGE(stageID);
		
		minigameType = tableStage.GetMinigameType();
		bMinigame = tableStage.isMinigameMap();
		
		// Tutorial mode is possible only outside multiplayer and minigame maps. bReTutorial forces
		// it; otherwise it needs SIMULATION mode, the greeting not yet done, and achievement
		// 701010020 not complete.
		if(MultiplayData.shared.MultiplayActive == false && bMinigame == false)
		{
			if(bReTutorial)
			{
				bTutorialMode = true;
			}
			else
			{
				if(playMode == enSTAGE_PLAY_MODE.SIMULATION && 
				   UserProfileInfo.shared.bSimulationGreeting_Done == false && 
				   UserAchievement.shared.GetAchievementState(701010020) != enACHIEVEMENT_STATE.COMPLETE)
				{
					bTutorialMode = true;
				}
			}
		}
		
		if(bTutorialMode)
		{
			// Tutorial mode always uses the right hand and the AL assistant.
			bRightHand = true;
			assistant = enASSISTANT.AL;
		}
		
		if(bMinigame)
		{
			// 보물상자인 경우
			if(minigameType == enMINIGAME_TYPE.TREASURE)
				playMode = enSTAGE_PLAY_MODE.ARCADE;
			else
				playMode = enSTAGE_PLAY_MODE.SIMULATION;
			
			// Minigames never have an assistant; treasure maps play in ARCADE and every other
			// minigame in SIMULATION.
			assistant = enASSISTANT.NONE;
		}
		
		//2013-07-10
		if(tableStage.UIID == 301010091 ||
		   MultiplayData.shared.MultiplayActive)
		{
			// This check runs after the tutorial block, so on stage 301010091 it removes the AL
			// assistant set there.
			assistant = enASSISTANT.NONE;
		}
		
		// 왼쪽하단 모드 패널
		PlayObjectPanel stageLeftMode = CreatePanel_Template<StageLeftMode>(
				PlayObjectRoot.shared, "StageLeftMode");
		// Registers this manager at the front of the mode panel's play object list.
		stageLeftMode.playObjectManager.InsertToFront(this);
		
		// 2013-04-17 추가
		if(tableStage.isLocalMap() && MultiplayData.shared.MultiplayActive == false)
		{
			// Only local maps played outside multiplayer update the last played stage.
			UserProfileInfo.shared.lastPlayedStageID = stageID;
		}
		
		
		// 깊이에 맞는 맵 로딩		
		UserStagePlayInfo stageInfo = UserStageInfo.shared.GetStageInfo(tableStage.UIID);
		// Maps the star record to a map file level: 0 stars gives 0, 1–2 give 1, 3–4 give 2, and 5
		// or more give 3. For example, 4 stars loads STAGE_<id>_2.BFS.
		int starCount = stageInfo.GetStarRecord(playMode); // star count
		int iLevel = 0;
		
		if(starCount >= 1 && starCount <= 2)
		{
			iLevel = 1;
		}
		else if(starCount >= 3 && starCount <= 4)
		{
			iLevel = 2;
		}
		else if(starCount >= 5)
		{
			iLevel = 3;
		}
		
		
		// 배경
		BF2Stage mapObject = null;
		if (bMinigame == true)
		{
			mapObject = BF2Stage.SetInitStage("Maps/MINI_" + stageID.ToString() + ".BFS");
		}
		else if (bTournamentMode == true)
		{
			// Tournament play always loads the _10 map, whatever the star record.
			mapObject = BF2Stage.SetInitStage("Maps/STAGE_" + stageID.ToString() + "_10.BFS");
		}
		else
		{
			mapObject = BF2Stage.SetInitStage("Maps/STAGE_" + stageID.ToString() + "_" + iLevel + ".BFS");
			// If the star-level file does not load, the level 0 file is tried instead.
			if(mapObject == null)
			{
				mapObject = BF2Stage.SetInitStage("Maps/STAGE_" + stageID.ToString() + "_" + 0 + ".BFS");
			}
		}
		
		testStageFile = string.Empty;
		
		// Read through BF2Stage.shared, which SetInitStage has just filled; this cell data
		// supplies the default active depth.
		BF2Stage_Cell gameDataCell = (BF2Stage.shared.GetCurrentMap().GetGameData() as BF2Stage_GameData).GetCell();
		
		// to playobject
		BF2Stage.shared.GetCurrentMap().stageTransform.Detach();
		// Moves the map transform under this panel, so playObjectManager.FixedPlay at the end of
		// FixedPlay also advances the map.
		playObjectManager.InsertToLast(BF2Stage.shared.GetCurrentMap().stageTransform);
		
		// Half the time the depth is the cell's activeLevel. Otherwise the field's current value
		// is stepped by ±1 and wrapped into 0..2, so 2+1 becomes 0 and 0−1 becomes 2.
		if (UnityEngine.Random.Range(0, 100) < 50)
		{
			activeWaterDepth = gameDataCell.activeLevel;
		}
		else
		{
			if (UnityEngine.Random.Range(0, 100) < 50)
			{
				activeWaterDepth--;
			}
			else
			{
				activeWaterDepth++;
			}
			
			if (activeWaterDepth >= 3)
			{
				activeWaterDepth = 0;
			}
			
			if (activeWaterDepth < 0)
			{
				activeWaterDepth = 2;
			}
		}
		
		
		// The shark minigame uses a SharkAngler instead of the SmartFish and ProAngler pair, so
		// smartFish and proAngler stay null there.
		if (minigameType == enMINIGAME_TYPE.SHARK)
		{
			GameObject obj_sharkAngler = new GameObject("SharkAngler");
			obj_sharkAngler.AddComponent<SharkAngler>();
		}
		else
		{
			GameObject smartFishObj = new GameObject("SmartFish");
			smartFish = smartFishObj.AddComponent<SmartFish>();
			
			GameObject proAnglerObj = new GameObject("ProAngler");
			proAngler = proAnglerObj.AddComponent<ProAngler>();
		}
		
		
		if (assistant != enASSISTANT.NONE)
		{
			CreateAssistant();
		}
		
		
		// Cell touch input is not added for the LONGCAST and SHARK minigames.
		if(minigameType != enMINIGAME_TYPE.LONGCAST && minigameType != enMINIGAME_TYPE.SHARK)
		{
			gameObject.AddComponent<StageCellTouch>();
		}
		
		// item
		if(minigameType != enMINIGAME_TYPE.SHARK)
		{
			gameObject.AddComponent<StageInvenItem>();
			// Runs one update at once; the playing-data block at the end of Awake reads
			// StageInvenItem.shared for the stamina total.
			StageInvenItem.shared.FixedUpdate();
		}
		
		
		if(minigameType == enMINIGAME_TYPE.SHARK)
		{
			// Its Awake runs during AddComponent and inserts the shark animation into the map
			// loaded above.
			gameObject.AddComponent<StageMinigameSharkTalk>();
		}
		
		
		// Example: UIClearExp 100 in a tournament gives 160. Each caught fish with mastery 2 then
		// adds (int)(100 × 3 × 0.05) = 15, computed from the unscaled table value.
		fClearExp = (float)tableStage.UIClearExp;
		if(bTournamentMode)
			fClearExp *= 1.6f;
		
		// 멀티플레이는 보스물고기 경험치 없음
		if(MultiplayData.shared.MultiplayActive == false)
		{
			// Every entry of listFish counts, so a repeated fishID adds its bonus again; fish
			// missing from the fish table or never caught add nothing.
			foreach (var item in BF2Stage.shared.GetCellInfo().cellTotalFish.listFish)
			{
				BF2TableElementFish tableFish = BF2Table.shared.GetElement_FISH(item.fishID);
				if(tableFish == null)
					continue;
				
				UserFishCatchInfo cInfo = UserFishRecord.shared.FishRecord.GetFishCatchInfo(item.fishID);
				if(cInfo.catchCount > 0)
					fClearExp += (int)(tableStage.UIClearExp * (((int)cInfo.GetMastery()) + 1) * 0.05f);
			}
		}
		
		
		// 탭스크린 추가
		gameObject.AddComponent<StageFingerZoomInOut>();
		
		// 멀티
		if(MultiplayData.shared.MultiplayActive)
		{
			gameObject.AddComponent<StageMultiItem>();
		}
		
		//보물상자
		if(minigameType == enMINIGAME_TYPE.TREASURE)
		{
			gameObject.AddComponent<StageMinigameTreasureBox>();
		}
		
		// smarfish 보스 전투기.
		if(tableStage.UIID == 301010090 ||
		   tableStage.UIID == 301010091) // 맨손버전
		{
			gameObject.AddComponent<StageBossFishEvent>();
		}
		
		List<IPlayObjectManager> mapStageObj = new List<IPlayObjectManager>();
		BF2Stage.shared.GetCurrentMap().stageTransform.GetPlayObjectManager().CollectChildren(mapStageObj, false);
		
		// Searches two levels down, the map's children and their children, for animations whose
		// current clip is a FIGHTING_P_ clip.
		foreach(PlayObjectBase stageObj in mapStageObj)
		{
			List<IPlayObjectManager> mapStageChildObj = new List<IPlayObjectManager>();
			stageObj.playObjectManager.CollectChildren(mapStageChildObj, false);
			
			foreach(PlayObjectBase item in mapStageChildObj)
			{
				AnimationPlay aniPlay = item as AnimationPlay;
				if(aniPlay == null)
					continue;
				
				Animation_ aniInfo = aniPlay.GetAnimation(aniPlay.CurrAniIdx);
				if(aniInfo == null)
					continue;
				
				if(aniInfo.name.Contains("FIGHTING_P_"))
				{
					listContainFightingAni.Add(aniPlay);
				}
			}
		}
		
		
		// Without a confirmed continue, this seeds the playing data with the stage's mode,
		// assistant, angler and full stamina, then saves it.
		if(UserStagePlayingData.shared.bConfirmContinue == false)
		{
			if(UserStagePlayingData.shared != null && 
				ProAngler.shared != null)
			{
				UserStagePlayingDataByMap map = UserStagePlayingData.shared.GetPlayingData();
				
				// playmode
				map.playMode = playMode;
				
				// assistant
				map.assistant = assistant;
				
				// angler
				map.angler = angler;
				
				// 무기의 아이템의 최대 스태미나, 스태미나
				map.staminaMax = map.stamina = 
						StageInvenItem.shared.GetTableEquipFeatureMerge().TotalStamina;
				
				UserStagePlayingData.shared.SaveToLocal();
			}
		}
		
		//2015-10-29 이어하기 제거.
		UserStagePlayingData.shared.bConfirmContinue = false;
	}
	
	/// <summary>
	/// Switches each collected animation from its FIGHTING_P_ clip to the FIGHTING_ clip with the
	/// same suffix; for example, "FIGHTING_P_A" gives suffix "A" and selects "FIGHTING_A". A name
	/// already without "P_" is split on "FIGHTING_" to get the same suffix. If no clip matches, -1
	/// is passed to SetAnimation.
	/// </summary>
	public void PlayFightingAni()
	{
		foreach (AnimationPlay itemAni in listContainFightingAni)
		{
			Animation_ aniInfo = itemAni.GetAnimation(itemAni.CurrAniIdx);
			if(aniInfo == null)
				continue;
			
			string[] str = aniInfo.name.Split(new string[]{"FIGHTING_P_"},
			                                  StringSplitOptions.None);
			if(str.Length < 2)
			{
				str = aniInfo.name.Split(new string[]{"FIGHTING_"},
				                                  StringSplitOptions.None);
			}
			string itemName = str[1];
			
			string changeAniName = "FIGHTING_" + itemName;
			
			int aniIdx = -1;
			AnimationData aniData = itemAni.GetAnimationData();
			for(int i = 0; i < aniData.aniInfos.Length; i++)
			{
				if(aniData.aniInfos[i].name.Equals(changeAniName))
				{
					aniIdx = i;
					break;
				}
			}
			
			itemAni.SetAnimation(aniIdx);
		}
	}
	
	/// <summary>
	/// The reverse of PlayFightingAni: the suffix is found the same way, and the FIGHTING_P_ clip
	/// with that suffix is selected.
	/// </summary>
	public void PauseFightingAni()
	{
		foreach (AnimationPlay itemAni in listContainFightingAni)
		{
			Animation_ aniInfo = itemAni.GetAnimation(itemAni.CurrAniIdx);
			if(aniInfo == null)
				continue;
			
			string[] str = aniInfo.name.Split(new string[]{"FIGHTING_P_"}, 
			                                  StringSplitOptions.None);
			
			if(str.Length < 2)
			{
				str = aniInfo.name.Split(new string[]{"FIGHTING_"}, 
				                                  StringSplitOptions.None);
			}
			
			string itemName = str[1];
			
			string changeAniName = "FIGHTING_P_" + itemName;
			
			int aniIdx = -1;
			AnimationData aniData = itemAni.GetAnimationData();
			for(int i = 0; i < aniData.aniInfos.Length; i++)
			{
				if(aniData.aniInfos[i].name.Equals(changeAniName))
				{
					aniIdx = i;
					break;
				}
			}
			
			itemAni.SetAnimation(aniIdx); // P 버전
		}
	}
	
	/// <summary>
	/// Awake calls this only when the assistant is not NONE; the new component is kept in
	/// proAssistant.
	/// </summary>
	public void CreateAssistant()
	{
		GameObject proAssistantObj = new GameObject("ProAssistant");
		proAssistant = proAssistantObj.AddComponent<ProAssistant>();
	}
	
	public ProAssistant proAssistant;
	
	/// <summary>
	/// Returns a percentage of the table's base clear experience, without the tournament and
	/// mastery bonuses; a base of 100 with 30 gives 30.
	/// </summary>
	public float GetfExpValueBy100Per_Original(float f100Per)
	{
		return (float)tableStage.UIClearExp * (f100Per / 100.0f);
	}
	
	/// <summary>
	/// Returns a percentage of the bonus-adjusted fClearExp; with fClearExp 160, an input of 50
	/// gives 80.
	/// </summary>
	public float GetfExpValueBy100Per(float f100Per)
	{
		return fClearExp * (f100Per / 100.0f);
	}
	
	public float GetClearExp()
	{
		return fClearExp;
	}
	
	public void SetShakingWaveEffect(float fShakingWaveEffectTime_)
	{
		fShakingWaveEffectTime = fShakingWaveEffectTime_;
	}
	
	public void SetWaveEffect(float fWaveEffectTime_)
	{
		// Uses a default strength of 15.
		SetWaveEffect(fWaveEffectTime_, 15.0f);
	}
	
	/// <summary>
	/// A new wave replaces the current one only if its time is at least the time left. With 0.5 s
	/// left, a 0.3 s request is ignored and the strength stays the same.
	/// </summary>
	public void SetWaveEffect(float fWaveEffectTime_, float fWaveStrenth_)
	{
		// 현재 파형보다 같거나 큰 파형이 아니면 갱신 안함
		if(fWaveEffectTime > fWaveEffectTime_)
		{
			return;
		}
		
		fWaveEffectTime = fWaveEffectTime_;
		fWaveStrenth = fWaveStrenth_;
	}
	
	/// <summary>
	/// Zeroing the time lets the next SetWaveEffect call of any length take effect.
	/// </summary>
	public void OffWaveEffect()
	{
		fWaveEffectTime = 0.0f;
	}
	
	/// <summary>
	/// The wave offset wins over the shake. Each one cycles through three offsets, moving to the
	/// next once 0.010 s has built up.
	/// </summary>
	public override void FixedPlay()
	{
		if (fShakingWaveEffectTime > 0.0f)
		{
			// The shake timer keeps counting down even while a wave overrides it.
			fShakingWaveEffectTime -= Time.deltaTime;
		}
		
		// StageEffect_WaterWave
		if (fWaveEffectTime > 0.0f)
		{
			fWaveEffectTime -= Time.deltaTime;
			fWaveSeqTime += Time.deltaTime;
			if (fWaveSeqTime >= 0.010f)
			{
				fWaveSeqTime = 0.0f;
				// With strength s, the cycle is (0, −s), (−s, s), (s, s), then back to the first.
				iWaveSeq++;
				if (iWaveSeq >= 3)
				{
					iWaveSeq = 0;
				}
				
				if (iWaveSeq <= 0)
				{
					iWaveSeq = 0;
				}
			}
			
			if (iWaveSeq == 0)
			{
				SetPosition(0, -fWaveStrenth);
			}
			else if (iWaveSeq == 1)
			{
				SetPosition(-fWaveStrenth, fWaveStrenth);
			}
			else if (iWaveSeq == 2)
			{
				SetPosition(fWaveStrenth, fWaveStrenth);
			}
		}
		else if (fShakingWaveEffectTime > 0.0f)
		{
			fShakingWaveSeqTime += Time.deltaTime;
			if (fShakingWaveSeqTime >= 0.010f)
			{
				fShakingWaveSeqTime = 0.0f;
				iShakingWaveSeq++;
				if (iShakingWaveSeq >= 3)
				{
					iShakingWaveSeq = 0;
				}
				
				if (iShakingWaveSeq <= 0)
				{
					iShakingWaveSeq = 0;
				}
			}
			
			if (iShakingWaveSeq == 0)
			{
				SetPosition(0, -2);
			}
			else if (iShakingWaveSeq == 1)
			{
				SetPosition(-2, 2);
			}
			else if (iShakingWaveSeq == 2)
			{
				SetPosition(2, 2);
			}
		}
		else
		{
			// With neither effect active, the panel returns to its rest position.
			SetPosition(0, 0);
		}
		
		
		// Children are played after the offset has been applied.
		UpdateAniMatrix();
		playObjectManager.FixedPlay();
	}	
	
#region (state setting)
	
	public enSTAGE_STATE state;
	
	public void SetState(enSTAGE_STATE newState)
	{
	}
	
	public void SetToDefaultState()
	{
	}
	
	/// <summary>
	/// Returns false in tutorial mode; otherwise true only when the user's level step equals step.
	/// </summary>
	public bool GetbEnable_SpecialSpeech(enPLAYER_LEVEL_STEP step)
	{
		//튜토리얼 모드 일때 오른손
		if(bTutorialMode)
			return false;
		
		if (UserProfileInfo.shared.UserLevelStep == step)
		{
			return true;
		}
		
		return false;
	}

	
#endregion
	
#region (ALARM STATE)
	
	protected UnityEngine.Color alertColor = UnityEngine.Color.white;
	protected float fAlertDirection = -1;
	protected float fAlertTime = 0.0f;
	protected float fAlertDelay = 0.0f;
	protected bool bFastAlert = false;
#endregion
	
	
#region (기존 StageScreen - PreBattle)
	/// <summary>
	/// Set in Awake to 0.7 or 1.0 from the digit of stageID.
	/// </summary>
	public float GetfStageRatio()
	{
		return fStageRatio;
	}
	
	public void SetfStageRatio(float fStageRatio_)
	{
		fStageRatio = fStageRatio_;
	}


#endregion
	
	/// <summary>
	/// Flushes the playing data when the app is paused.
	/// </summary>
	private void OnApplicationPause(bool bPause)
	{
		if(bPause)
		{
			// 일시중지 상태에서 갱신
			if(UserStagePlayingData.shared != null)
				UserStagePlayingData.shared.SaveToLocal_Real();
		}
	}
	
	protected override void OnDestroy()
	{
		// Skips all saving while the application quits.
		if(BF2Global.bOnApplicationQuit)
			return;
		
		// 낚시시작화면에서 토너먼트 월드맵 진입시 초기화
		if(bTournamentMode && BF2SceneLevel.shared.NextScene.Equals(SCENE_LEVEL_NAME.WORLD_MAP))
			UserStagePlayingData.shared.Init(0, true, false, false);
		
		
		if (UserStagePlayingData.shared != null)
		{
			// Saves the playing data on every normal destroy, after the optional tournament reset
			// above.
			UserStagePlayingData.shared.SaveToLocal_Real();
		}
		
		// 미니게임 경우 수락 관련 업적 시간 갱신
		if(tableStage != null && UserStageInfo.shared != null)
		{
			if(tableStage.isMinigameMap())
			{
				UserStagePlayInfo stageInfo = UserStageInfo.shared.GetStageInfo(tableStage.UIID);
				// StageMinigameSharkTalk checks this time (Ticks == 0) to decide whether to show
				// the first-entry dialog.
				stageInfo.timeLastPlay = SEDateTime.UtcNow;
				UserStageInfo.shared.SaveToLocal();
			}
			
			// 어시스턴트 튜토리얼에서 맨손스테이지 플레이 시
			// 이후 어시스턴트 튜토리얼 표시위해 초기화
			bool isSmartFishHand = false;
			// Resets bAL_Opening for stage 301010091, or for 301010090 when the smart fish table
			// is 201010440, and stamps the play time.
			if(SmartFish.table != null && SmartFish.table.UIID == 201010440)
				isSmartFishHand = true;
			
			if(tableStage.UIID == 301010091 || // 2013-07-26 : 맨손 콘도 경우
				(tableStage.UIID == 301010090 && isSmartFishHand))
			{
				UserStageInfo.shared.theme1_CustumInfo.bAL_Opening = false;
				
				UserStagePlayInfo stageInfo = UserStageInfo.shared.GetStageInfo(tableStage.UIID);
				stageInfo.timeLastPlay = SEDateTime.UtcNow;
				UserStageInfo.shared.SaveToLocal();
			}
		}
		
		// Clears the one-stage re-tutorial flag and the singleton before the base cleanup.
		bReTutorial = false;
		shared = null;
		
		base.OnDestroy();
	}
}
