/*
 * Holds the local player's profile as a singleton that survives scene changes: level and
 * experience, coin and titanium, last-played choices, multiplayer points, ranks and records, and
 * tutorial and help-dialog flags. Awake decrypts and reads the per-account profile file, and most
 * changes call SaveToLocal to write a fresh encrypted, versioned snapshot through Save. Save and
 * Load must keep the same field order, and Load reads each later field only when the stored
 * version is high enough, so older files still load. After a successful LOGIN event,
 * LoadFromServer overwrites most fields from the server's user object. Later server notifications
 * go through ServerEventHandler into the Update*FromServer methods, which also refresh any open UI
 * singletons.
 */
using UnityEngine;
using System;
using System.IO;
using ElmeMex.Game.BigFish2;

public class UserProfileInfo : BFPacketHandler
{
	/// <summary>
	/// Levels 50 and above map to CHAMPION in GetLevelTypeByLevel, and
	/// checkLevelAchievementComplete stops raising the level once it reaches this value.
	/// </summary>
	public const int MAX_LEVEL = 50;
	//----------------------------------------------
	
	//=== play info ====================================
	protected internal enANGLER lastPlayedAngler;
	protected internal enASSISTANT lastPlayedAssistant;
	protected internal enSTAGE_PLAY_MODE lastPlayedMode;
	protected internal enMULTI_LEAGUE lastPlayedLeague;
	protected internal int iShakingSuccess_Aracde_Count; //NGUI디자인상 성공,실패횟수 보이기로함
	protected internal int iShakingSuccess_Simulation_Count;
	protected internal int iHeadShakingSuccess_Aracde_Count; //머리흔들기 성공 횟수 파악하기 위해
	protected internal int launchCount; //몇번 실행했나
	/// <summary>
	/// Both greeting flags are cleared by Init and written to the profile file. They have no
	/// PlayerPrefs copy in the web save path.
	/// </summary>
	protected internal bool bAracdeGreeting_Done;
	protected internal bool bSimulationGreeting_Done;
	protected internal enNATIONAL_FLAG nationalflag;
	/// <summary>
	/// Set while a locally chosen country has not yet been confirmed by the server. It stops
	/// LoadFromServer from overwriting nationalflag, and the CHANGE_COUNTRY_CODE reply clears it.
	/// </summary>
	protected internal bool bChangedNationalFlag;
	protected internal enANGLER startAngler;
	protected internal int coin;
	protected internal int titanium;

	//=== multi game info ================================
	protected internal ulong singlePoint;
	/// <summary>
	/// The point fields are copied from the server user by LoadFromServer and the point-update
	/// handlers, and are kept in the file between sessions.
	/// </summary>
	protected internal ulong multiPoint;
	protected internal ulong aquaPoint;
	protected internal ulong popularityPoint;
	
	/// <summary>
	/// The multiplayer record counters are replaced from the server record by LoadRecordFromServer,
	/// and three of them also when a game closes.
	/// </summary>
	protected internal int multiWinCount;
	protected internal int multiLoseCount;
	protected internal int multiDrawCount;
	protected internal int multiDrawContinuesCount;
	protected internal int multiTotalPlayingCount;
	
	protected internal int fishingFailed;
	/// <summary>
	/// The cached paid flags are used by IsPaid only while no server session is available.
	/// </summary>
	protected bool bIsPaidByProduct;
	protected bool bIsPaidByGoods;
	
	/// <summary>
	/// Becomes true only at the end of LoadFromServer, and is forced back to false whenever
	/// LoadFromLocal fails to read a file.
	/// </summary>
	protected bool bLoadedFromServer;
	
    protected internal bool bMinigameEntered = false;
	protected internal bool bIsForeverJURASSICMap = false;
	
	protected internal bool bIsTutorialComplete_STRENGTHEN = false;
	protected internal bool bIsTutorialComplete_GACHA = false;
	protected internal bool bIsTutorialComplete_TIMEMACHINE = false;
	protected internal bool bIsTutorialComplete_ANCIENT_MAKEBAIT = false;
	
	/// <summary>
	/// Not saved anywhere and not reset by Init. It only flips through
	/// SwitchShowTutorialStrengthen.
	/// </summary>
	protected internal bool bShowTutorialStrengthen;
	
	//=== help for beginner info
	protected internal bool bNeedHelpDialog_Good = true;
	/// <summary>
	/// Help-dialog flags start true and are written both to the binary file and, through
	/// SaveToLocal_ForWeb, to PlayerPrefs under keys equal to the field names.
	/// </summary>
	protected internal bool bNeedHelpDialog_Bad = true;
	protected internal bool bNeedHelpDialog_HighTension = true;
	protected internal bool bNeedHelpDialog_LowTension = true;
	protected internal bool bNeedHelpDialog_Angry = true;
	protected internal bool bNeedHelpDialog_Fury = true;
	protected internal bool bNeedHelpDialog_Rampage = true;
	protected internal bool bNeedHelpDialog_Groggy = true;
	protected internal bool bNeedHelpDialog_RepeatedlyTouchReel = true;
	protected internal bool bNeedHelpDialog_CastingGauge = true;
	
	//------------------------------------------------ LEVEL
	protected string UserName = string.Empty; // 유저 이름
	/// <summary>
	/// The local level is zero-based: the server's Level is one higher, as LoadFromServer,
	/// SyncToServer and checkLevelAchievementComplete all add or subtract 1 when converting.
	/// </summary>
	protected int level;
	protected internal int currentLevelExp;
	/// <summary>
	/// The field initializer and Init use the same starting stage ID. theme is set only here, by
	/// Load and by LoadFromServer; Init does not touch it.
	/// </summary>
	protected internal uint lastPlayedStageID = 301010010;
	protected internal uint theme = 301;
	/// <summary>
	/// Ranks start at 1 of 10000000 until a file load or UpdateRankFromServer replaces them.
	/// </summary>
	protected internal int singleRank = 1;
	protected internal int totalUser = 10000000;
	protected internal int multiRank = 1;
	protected internal int totalMultiUser = 10000000;
	// 캐릭터 성향
	protected internal int[] perfectMovements = new int[5];
	public BF2TableElementString GetLevelNameString()
	{
		return GetLevelNameString(LevelType);
	}
	/// <summary>
	/// Maps a tier to its display-name entry in the shared string table. NOVICE and any other value
	/// not listed fall to the default entry.
	/// </summary>
	public BF2TableElementString GetLevelNameString(enPLAYER_LEVEL_TYPE level_)
	{
		switch(level_)
		{
		case enPLAYER_LEVEL_TYPE.BRONZE:
		{
			return BF2Table.shared.GetElement_STRING(402040400);
		}
		case enPLAYER_LEVEL_TYPE.SILVER:
		{			
			return BF2Table.shared.GetElement_STRING(402040410);
		}
		case enPLAYER_LEVEL_TYPE.GOLD:
		{			
			return BF2Table.shared.GetElement_STRING(402040420);
		}
		case enPLAYER_LEVEL_TYPE.PLATINUM:
		{			
			return BF2Table.shared.GetElement_STRING(402040430);
		}
		case enPLAYER_LEVEL_TYPE.CROWN:
		{			
			return BF2Table.shared.GetElement_STRING(402040440);
		}
		case enPLAYER_LEVEL_TYPE.CHAMPION:
		{			
			return BF2Table.shared.GetElement_STRING(402040445);
		}
		default:
		{
			return BF2Table.shared.GetElement_STRING(402040450);
		}
		}
	}
	
	/// <summary>
	/// Uses the tier's underlying enum integer directly as an animation index, so it depends on the
	/// enum's numeric order.
	/// </summary>
	public static int GetLevelAniIndexByLevel(int level)
	{		
		enPLAYER_LEVEL_TYPE levelType = GetLevelTypeByLevel(level);
		return (int)levelType;
	}
	/// <summary>
	/// Tiers by level: 0 is NOVICE, 1–9 BRONZE, 10–19 SILVER, 20–29 GOLD, 30–39 PLATINUM, 40–49
	/// CROWN, 50 and above CHAMPION. A negative level is not 0 and is below 10, so it gives BRONZE.
	/// </summary>
	public static enPLAYER_LEVEL_TYPE GetLevelTypeByLevel(int level)
	{
		if(level==0)
		{
			return enPLAYER_LEVEL_TYPE.NOVICE;
		}
		if(level < 10)
		{
			return enPLAYER_LEVEL_TYPE.BRONZE;
		}
		else if (level < 20)
		{
			return enPLAYER_LEVEL_TYPE.SILVER;
		}
		else if (level < 30 )
		{
			return enPLAYER_LEVEL_TYPE.GOLD;
		}
		else if (level < 40)
		{
			return enPLAYER_LEVEL_TYPE.PLATINUM;
		}
		else if (level < MAX_LEVEL)
		{
			return enPLAYER_LEVEL_TYPE.CROWN;
		}
		else
		{
			return enPLAYER_LEVEL_TYPE.CHAMPION;
		}
	}
	
	public enPLAYER_LEVEL_TYPE LevelType
	{
		get
		{
			return GetLevelTypeByLevel(level);
		}
	}
	
	/// <summary>
	/// Groups tiers in pairs: NOVICE/BRONZE give STEP_1, SILVER/GOLD STEP_2, PLATINUM/CROWN STEP_3.
	/// CHAMPION reaches the final else and also gives STEP_1.
	/// </summary>
	public enPLAYER_LEVEL_STEP UserLevelStep
	{
		get
		{
			if(LevelType == enPLAYER_LEVEL_TYPE.NOVICE || LevelType == enPLAYER_LEVEL_TYPE.BRONZE)
			{
				return enPLAYER_LEVEL_STEP.STEP_1;
			}
			else if(LevelType == enPLAYER_LEVEL_TYPE.SILVER || LevelType == enPLAYER_LEVEL_TYPE.GOLD)
			{
				return enPLAYER_LEVEL_STEP.STEP_2;
			}
			else if(LevelType == enPLAYER_LEVEL_TYPE.PLATINUM || LevelType == enPLAYER_LEVEL_TYPE.CROWN)
			{
				return enPLAYER_LEVEL_STEP.STEP_3;
			}
			else
			{
				return enPLAYER_LEVEL_STEP.STEP_1;
			}
		}
	}
	public bool SwitchShowTutorialStrengthen() {
		bShowTutorialStrengthen = !bShowTutorialStrengthen;
		return bShowTutorialStrengthen;
	}
	public int Level
	{
		get
		{
			return level;
		}
	}
	
	/// <summary>
	/// While logged in with a server user object, the live server flags decide. Otherwise the flags
	/// cached from the last server load or file are used.
	/// </summary>
	public bool IsPaid
	{
		get
		{
			if(BFProxyServer.shared.Server.IsLogin && BFProxyServer.shared.Server.Me != null)
			{
				return (BFProxyServer.shared.Server.Me.IsPaidByProduct || BFProxyServer.shared.Server.Me.IsPaidByGoods);
			}
			{
				return (bIsPaidByProduct || bIsPaidByGoods);
			}
		}
	}
	//------------------------------------------------
	public void Init()
	{
		// Resets play choices, level, experience, help and tutorial flags, and perfectMovements.
		// It leaves titanium, theme, points, ranks, multiplayer counts, shake counts, paid flags
		// and launchCount as they are.
		UserName = string.Empty;
		// A fresh profile starts with 10000 coins; Init itself does not save.
		coin = 10000;

		lastPlayedStageID = 301010010;
		lastPlayedAngler = enANGLER.JOE;
		lastPlayedAssistant = enASSISTANT.AL;
		lastPlayedMode = enSTAGE_PLAY_MODE.ARCADE;
		
		bAracdeGreeting_Done = false;
		bSimulationGreeting_Done = false;
		
		//======  level init ==============================
		level = 0;
		currentLevelExp = 0;
				
		// 국가
		
		nationalflag = enNATIONAL_FLAG.USA;
		startAngler = enANGLER.NONE;
		
		bMinigameEntered = false;
		bIsForeverJURASSICMap = false;
		
		bNeedHelpDialog_Good = true;
		bNeedHelpDialog_Bad = true;
		bNeedHelpDialog_HighTension = true;
		bNeedHelpDialog_LowTension = true;
		bNeedHelpDialog_Angry = true;
		bNeedHelpDialog_Fury = true;
		bNeedHelpDialog_Rampage = true;
		bNeedHelpDialog_Groggy = true;
		bNeedHelpDialog_RepeatedlyTouchReel = true;
		bNeedHelpDialog_CastingGauge = true;
		
		bIsTutorialComplete_STRENGTHEN = false;
		bIsTutorialComplete_GACHA = false;
		bIsTutorialComplete_TIMEMACHINE = false;
		bIsTutorialComplete_ANCIENT_MAKEBAIT = false;
		
		// 캐릭터 성향 초기화
		Array.Clear(perfectMovements, 0, perfectMovements.Length);
	}
	//------------------------------------------------
	
	// 암호화 하기 위한 랜덤값은 각각 User별로 계속 늘릴 것.
	int encryptSeed = 32982;
	
	public static UserProfileInfo shared = null; //HighLight : 자신
	
	//------------------------------------------------ awake
	protected override void Awake()
	{
		// shared is assigned before LoadFromLocal, so anything reached during loading can already
		// use the singleton.
		base.Awake();
		shared = this;
		
		LoadFromLocal(); // 로컬에서 로드
				
		// Increments after loading, so the stored count carries forward. When no file loads, it
		// counts from the in-memory value. The new value is only persisted by the next
		// SaveToLocal.
		launchCount++;
		DontDestroyOnLoad( gameObject );
	}
	
//------------------------------------ User Name Info
	public void SetUserName(string name)
	{
		UserName = name;
	}
	public string GetUserName()
	{
		return this.UserName;
	}
	public string GetUserNameForFont()
	{
		return NickName.MakeUserNameForFont(UserName);
	}
	//----------------------------------------- get
	
	public int GetCoin()
	{
		return coin;
	}
	
	public int GetTitanium()
	{
		return titanium;
	}
	
	//----------------------------------------- use/inc
	public bool UseCoin(int useCoin)
	{
		// Spending fails without changing anything when the balance is short. A successful spend
		// is written to the encrypted file at once; for example, coin 100 with useCoin 30 leaves
		// 70 and saves.
		if(coin < useCoin) return false;
		
		coin -= useCoin;
		SaveToLocal();
		return true;
	}
	/// <summary>
	/// Same rule as UseCoin, applied to titanium.
	/// </summary>
	public bool UseTitanium(int useTitanium)
	{
		if(titanium < useTitanium) return false;
		
		titanium -= useTitanium;
		SaveToLocal();
		return true;
	}
	
	/// <summary>
	/// Adds without any bound check and saves immediately. LoadFromServer and coin notifications
	/// later overwrite coin with the server value.
	/// </summary>
	public void IncCoin(int incCoin)
	{
		coin += incCoin;
		SaveToLocal();
	}
	//------------------------------------------------ save / load
	public bool Save( BinaryWriter binaryWriter )
	{
		//-------- version
		int version = 29;
		
		// Format version 29 is written first so Load can choose which fields exist. Any new field
		// must be appended at the end, with a matching version-gated read in Load and a higher
		// version number here.
		binaryWriter.Write( version );
		// The account identity block is written with encryptSeed right after the version, and Load
		// checks it with the same seed before reading anything else.
		AccountInfo.shared.SaveEncryptID_PreventDataVerify(encryptSeed, binaryWriter);
		//-------- level
		binaryWriter.Write(level);
		binaryWriter.Write(currentLevelExp);
		//-------- user info
		binaryWriter.Write(UserName);
		//login id, , token, user sn는 따로 저장하고 token은 시간이 지나면 지워준다.
		binaryWriter.Write(coin);
		binaryWriter.Write(titanium);
		
		//-------- play info
		binaryWriter.Write(lastPlayedStageID);
		binaryWriter.Write((int)lastPlayedAngler);
		binaryWriter.Write((int)lastPlayedAssistant);
		binaryWriter.Write((int)lastPlayedMode);
		binaryWriter.Write((int)lastPlayedLeague);
		
		binaryWriter.Write(iShakingSuccess_Aracde_Count);
		binaryWriter.Write(iShakingSuccess_Simulation_Count);
		binaryWriter.Write(iHeadShakingSuccess_Aracde_Count);
		
		binaryWriter.Write(bAracdeGreeting_Done);
		binaryWriter.Write(bSimulationGreeting_Done);
		binaryWriter.Write((int)nationalflag);
		binaryWriter.Write(bChangedNationalFlag);
		binaryWriter.Write((int)startAngler);
		
		//-------- multi game info
		binaryWriter.Write(singlePoint);
		binaryWriter.Write(multiPoint);
		binaryWriter.Write(aquaPoint);
		binaryWriter.Write(popularityPoint);
		binaryWriter.Write(singleRank);
		binaryWriter.Write(totalUser);
		binaryWriter.Write(multiRank);
		binaryWriter.Write(totalMultiUser);
		
		binaryWriter.Write(multiWinCount);
		binaryWriter.Write(multiLoseCount);
		binaryWriter.Write(multiDrawCount);
		binaryWriter.Write(multiDrawContinuesCount);
		
		binaryWriter.Write(multiTotalPlayingCount);
		binaryWriter.Write(fishingFailed);
		// The array length is written before its items, so Load can read a different stored count.
		binaryWriter.Write(perfectMovements.Length);
		foreach( int info in perfectMovements )
		{
			binaryWriter.Write( info );
		}
		
		binaryWriter.Write( bIsPaidByProduct );
		binaryWriter.Write( bIsPaidByGoods );
		binaryWriter.Write( bLoadedFromServer );
        binaryWriter.Write( bMinigameEntered );
        
        // version 21 - 모바일 런치카운트
        binaryWriter.Write( launchCount );
        
        // version 23 - 강화 튜토리얼
        binaryWriter.Write(bNeedHelpDialog_Good);
		binaryWriter.Write(bNeedHelpDialog_Bad);
		binaryWriter.Write(bNeedHelpDialog_HighTension);
		binaryWriter.Write(bNeedHelpDialog_LowTension);
		binaryWriter.Write(bNeedHelpDialog_Angry);
		binaryWriter.Write(bNeedHelpDialog_Fury);
		binaryWriter.Write(bNeedHelpDialog_Rampage);
		binaryWriter.Write(bNeedHelpDialog_Groggy);
		binaryWriter.Write(bNeedHelpDialog_RepeatedlyTouchReel);
		binaryWriter.Write(bNeedHelpDialog_CastingGauge);
		
		binaryWriter.Write(bIsForeverJURASSICMap);
		
		// 맵 테마 추가
		binaryWriter.Write(theme);
		
		binaryWriter.Write(bIsTutorialComplete_STRENGTHEN);
		binaryWriter.Write(bIsTutorialComplete_GACHA);
		binaryWriter.Write(bIsTutorialComplete_TIMEMACHINE);
		binaryWriter.Write(bIsTutorialComplete_ANCIENT_MAKEBAIT);

		return true;
	}
	
	/// <summary>
	/// Returns false for versions 13 and below, or when the account identity check fails. In either
	/// case nothing after the version has been read yet.
	/// </summary>
	public bool Load(SEBinaryReader binaryReader)
	{
		int version = binaryReader.ReadInt32();
		if(version <= 13)
		{
			return false;
		}
	if(!AccountInfo.shared.LoadEncryptID_PreventDataVerify(encryptSeed, binaryReader))
		{
			return false;
		}
		
		//-------- level
		level = binaryReader.ReadInt32();
		// Files older than version 25 do not store experience, so their stored level is discarded
		// as well and the player restarts at level 0.
		if(version < 25)
		{
			level = 0;
		}
		if(version >= 25)
		{
			currentLevelExp = binaryReader.ReadInt32();
		}
		
		//-------- user info
		
		if(version < 18)
		{
			// Versions before 18 had an extra boolean here, which is skipped so that UserName is
			// read from the right offset.
			binaryReader.SeekBoolean();		// was IsPolicyAgreed
		}
		
		UserName = binaryReader.ReadString();

		coin = binaryReader.ReadInt32();
		if(version >= 29)
		{// 굴삭기업그레이드에서 티타늄을 기존 Random값에서 PC서버에서 받아오게끔 바꾸기 위한 부분
			titanium = binaryReader.ReadInt32();
		}
		//-------- play info
		lastPlayedStageID = binaryReader.ReadUInt32();
		lastPlayedAngler = (enANGLER)binaryReader.ReadInt32();
		lastPlayedAssistant = (enASSISTANT)binaryReader.ReadInt32();
		lastPlayedMode = (enSTAGE_PLAY_MODE)binaryReader.ReadInt32();
		if(version >= 16)
		{
			lastPlayedLeague = (enMULTI_LEAGUE)binaryReader.ReadInt32();
		}
		
		// Versions 15 and 16 stored a single success flag, which becomes a count of 1 for both
		// modes. Version 14 stores neither, so both counts keep their in-memory values.
		if(version >= 15 && version <= 16)
		{
			bool b = binaryReader.ReadBoolean();
			if(b == true)
			{
				iShakingSuccess_Aracde_Count = 1;
				iShakingSuccess_Simulation_Count = 1;
			}
		}
		else if (version >=17)
		{
			iShakingSuccess_Aracde_Count = binaryReader.ReadInt32();
			iShakingSuccess_Simulation_Count = binaryReader.ReadInt32();
		}
		
		if(version >= 22)
		{
			iHeadShakingSuccess_Aracde_Count = binaryReader.ReadInt32();
		}
		
		bAracdeGreeting_Done = binaryReader.ReadBoolean();
		bSimulationGreeting_Done = binaryReader.ReadBoolean();
		nationalflag = (enNATIONAL_FLAG)binaryReader.ReadInt32();
		bChangedNationalFlag = binaryReader.ReadBoolean();
		startAngler = (enANGLER)binaryReader.ReadInt32();
		
		//-------- multi game info
		singlePoint = binaryReader.ReadUInt64();
		multiPoint = binaryReader.ReadUInt64();
		aquaPoint = binaryReader.ReadUInt64();
		if(version >= 20)
		{
			popularityPoint = binaryReader.ReadUInt64();
		}
		
		singleRank = binaryReader.ReadInt32();
		totalUser = binaryReader.ReadInt32();
		multiRank = binaryReader.ReadInt32();
		totalMultiUser = binaryReader.ReadInt32();
		
		multiWinCount = binaryReader.ReadInt32();
		multiLoseCount = binaryReader.ReadInt32();
		multiDrawCount = binaryReader.ReadInt32();
		multiDrawContinuesCount = binaryReader.ReadInt32();
		
		multiTotalPlayingCount = binaryReader.ReadInt32();
		fishingFailed = binaryReader.ReadInt32();
		// Reads at most perfectMovements.Length stored items and skips the rest. For example, a
		// stored count of 7 reads 5 and skips 2. A stored count of 3 fills entries 0–2 and leaves
		// 3–4 unchanged.
		int arByteLength = binaryReader.ReadInt32();
		int i = 0;
		for(; i < perfectMovements.Length && i < arByteLength; i++)
		{
			perfectMovements[i] = binaryReader.ReadInt32();
		}
		for(; i < arByteLength; i++)
		{
			binaryReader.SeekInt32();
		}
		bIsPaidByProduct = binaryReader.ReadBoolean();
		bIsPaidByGoods = binaryReader.ReadBoolean();
		
		bLoadedFromServer = binaryReader.ReadBoolean();
		
		if(version >= 19)
		{
			bMinigameEntered = binaryReader.ReadBoolean();
		}
		
		if(version >= 21)
		{
			launchCount = binaryReader.ReadInt32();
		}
		// The help flags, the Jurassic map flag and the later additions below must stay in exactly
		// the order Save writes them. Inner version checks cover flags that were inserted inside
		// this block.
		if(version >= 23)
		{
			bNeedHelpDialog_Good = binaryReader.ReadBoolean();
			bNeedHelpDialog_Bad = binaryReader.ReadBoolean();
			bNeedHelpDialog_HighTension = binaryReader.ReadBoolean();
			bNeedHelpDialog_LowTension = binaryReader.ReadBoolean();
			bNeedHelpDialog_Angry = binaryReader.ReadBoolean();
			bNeedHelpDialog_Fury = binaryReader.ReadBoolean();
			bNeedHelpDialog_Rampage = binaryReader.ReadBoolean();
			bNeedHelpDialog_Groggy = binaryReader.ReadBoolean();
			if(version >= 26)
			{
				bNeedHelpDialog_RepeatedlyTouchReel = binaryReader.ReadBoolean();
			}
			if(version >= 28)
			{
				bNeedHelpDialog_CastingGauge = binaryReader.ReadBoolean();
			}
			bIsForeverJURASSICMap = binaryReader.ReadBoolean();
		}
		
		// 맵 테마 추가
		if(version >= 24)
		{
			theme = binaryReader.ReadUInt32();
		}
		
		if(version >= 27)
		{
			bIsTutorialComplete_STRENGTHEN = binaryReader.ReadBoolean();
			bIsTutorialComplete_GACHA = binaryReader.ReadBoolean();
			bIsTutorialComplete_TIMEMACHINE = binaryReader.ReadBoolean();
			bIsTutorialComplete_ANCIENT_MAKEBAIT = binaryReader.ReadBoolean();
		}
		
		return true;
	}

	/// <summary>
	/// Stores only the help-dialog, minigame, Jurassic-map and tutorial flags in PlayerPrefs.
	/// Everything else lives only in the encrypted file. PlayerPrefs.Save flushes them to storage.
	/// </summary>
	public void SaveToLocal_ForWeb()
	{
		SEPlayerPrefs.SetBoolean("bNeedHelpDialog_Good", bNeedHelpDialog_Good);
		SEPlayerPrefs.SetBoolean("bNeedHelpDialog_Bad", bNeedHelpDialog_Bad);
		SEPlayerPrefs.SetBoolean("bNeedHelpDialog_HighTension", bNeedHelpDialog_HighTension);
		SEPlayerPrefs.SetBoolean("bNeedHelpDialog_LowTension", bNeedHelpDialog_LowTension);
		SEPlayerPrefs.SetBoolean("bNeedHelpDialog_Angry", bNeedHelpDialog_Angry);
		SEPlayerPrefs.SetBoolean("bNeedHelpDialog_Fury", bNeedHelpDialog_Fury);
		SEPlayerPrefs.SetBoolean("bNeedHelpDialog_Rampage", bNeedHelpDialog_Rampage);
		SEPlayerPrefs.SetBoolean("bNeedHelpDialog_Groggy", bNeedHelpDialog_Groggy);
		SEPlayerPrefs.SetBoolean("bNeedHelpDialog_RepeatedlyTouchReel", bNeedHelpDialog_RepeatedlyTouchReel);
		SEPlayerPrefs.SetBoolean("bNeedHelpDialog_CastingGauge", bNeedHelpDialog_CastingGauge);
		SEPlayerPrefs.SetBoolean("bMinigameEntered", bMinigameEntered);
		SEPlayerPrefs.SetBoolean("bIsForeverJURASSICMap", bIsForeverJURASSICMap);
		
		SEPlayerPrefs.SetBoolean("bIsTutorialComplete_STRENGTHEN", bIsTutorialComplete_STRENGTHEN);
		SEPlayerPrefs.SetBoolean("bIsTutorialComplete_GACHA", bIsTutorialComplete_GACHA);
		SEPlayerPrefs.SetBoolean("bIsTutorialComplete_TIMEMACHINE", bIsTutorialComplete_TIMEMACHINE);
		SEPlayerPrefs.SetBoolean("bIsTutorialComplete_ANCIENT_MAKEBAIT", bIsTutorialComplete_ANCIENT_MAKEBAIT);

		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Does nothing until an account type is set, because the file path is derived from the
	/// account's file ID. Save is passed as the writer callback, and a failed write is only logged.
	/// </summary>
	public void SaveToLocal()
	{
		if(AccountInfo.shared.AccountType == enACCOUNT_TYPE.NONE)
		{
			return;
		}
		if(Cryptography.EncryptAndWrite(Save, BF2FilePath.GetUserProfileInfoPath(AccountInfo.shared.GetAccountFileID())))
		{
		}
		else
		{
			Debug.LogError("UserProfileInfo Write Failed!");
		}
	}
	
	/// <summary>
	/// The defaults match Init's: help dialogs true, minigame, map and tutorial flags false. This
	/// applies when a key has never been saved.
	/// </summary>
	public void LoadFromLocal_ForWeb()
	{
		bNeedHelpDialog_Good = SEPlayerPrefs.GetBoolean("bNeedHelpDialog_Good", true);
		bNeedHelpDialog_Bad = SEPlayerPrefs.GetBoolean("bNeedHelpDialog_Bad", true);
		bNeedHelpDialog_HighTension = SEPlayerPrefs.GetBoolean("bNeedHelpDialog_HighTension", true);
		bNeedHelpDialog_LowTension = SEPlayerPrefs.GetBoolean("bNeedHelpDialog_LowTension", true);
		bNeedHelpDialog_Angry = SEPlayerPrefs.GetBoolean("bNeedHelpDialog_Angry", true);
		bNeedHelpDialog_Fury = SEPlayerPrefs.GetBoolean("bNeedHelpDialog_Fury", true);
		bNeedHelpDialog_Rampage = SEPlayerPrefs.GetBoolean("bNeedHelpDialog_Rampage", true);
		bNeedHelpDialog_Groggy = SEPlayerPrefs.GetBoolean("bNeedHelpDialog_Groggy", true);
		bNeedHelpDialog_RepeatedlyTouchReel = SEPlayerPrefs.GetBoolean("bNeedHelpDialog_RepeatedlyTouchReel", true);
		bNeedHelpDialog_CastingGauge = SEPlayerPrefs.GetBoolean("bNeedHelpDialog_CastingGauge", true);
		bMinigameEntered = SEPlayerPrefs.GetBoolean("bMinigameEntered", false);
		bIsForeverJURASSICMap = SEPlayerPrefs.GetBoolean("bIsForeverJURASSICMap", false);
		
		bIsTutorialComplete_STRENGTHEN = SEPlayerPrefs.GetBoolean("bIsTutorialComplete_STRENGTHEN", false);
		bIsTutorialComplete_GACHA = SEPlayerPrefs.GetBoolean("bIsTutorialComplete_GACHA", false);
		bIsTutorialComplete_TIMEMACHINE = SEPlayerPrefs.GetBoolean("bIsTutorialComplete_TIMEMACHINE", false);
		bIsTutorialComplete_ANCIENT_MAKEBAIT = SEPlayerPrefs.GetBoolean("bIsTutorialComplete_ANCIENT_MAKEBAIT", false);
	}
	
	/// <summary>
	/// Succeeds only when the file exists, decrypts and passes Load. The reader is closed only when
	/// decryption succeeded. Any failure leaves the in-memory values and marks the profile as not
	/// loaded from the server.
	/// </summary>
	public bool LoadFromLocal()
	{
		bool bLoadSuccess = false;
		if(System.IO.File.Exists(BF2FilePath.GetUserProfileInfoPath(AccountInfo.shared.GetAccountFileID())))
		{
			SEBinaryReader reader;
			if(Cryptography.DecryptFile(out reader, BF2FilePath.GetUserProfileInfoPath(AccountInfo.shared.GetAccountFileID())))
			{
				if(Load(reader))
				{
					Debug.Log("UserProfileInfo LoadFromLocal Success");
					bLoadSuccess = true;
				}
				reader.Close();
			}
			else
			{
				Debug.LogError("UserProfileInfo LoadFromLocal Failed!");
			}
		}
		else
		{
			Debug.Log("There is not UserProfileInfo");
		}
		
		if(!bLoadSuccess)
		{
			bLoadedFromServer = false;
		}
		
		return bLoadSuccess;
	}
		
	//------------------------------------------------ level
	private void UpdateLevelAchievementState()
	{
	}
	
	/// <summary>
	/// Needs experience of at least GetLevelUpNeedExpByLevelType for the current tier. For example,
	/// level 12 (SILVER) needs 50. Leftover experience is discarded on level-up. A logged-in server
	/// is then sent the new one-based level, and the result is saved.
	/// </summary>
	public bool checkLevelAchievementComplete()
	{
		if(level >= MAX_LEVEL) return false;
		
		if(currentLevelExp < GetLevelUpNeedExpByLevelType(LevelType)) return false;
		
		currentLevelExp = 0;
		level++;
		
		if(BFProxyServer.shared.Server.IsLogin && BFProxyServer.shared.Server.Me.Level != shared.Level + 1)
		{
			BFProxyServer.shared.Server.Me.UpdateLevel((byte)(shared.Level + 1), (uint)shared.currentLevelExp);
		}
		
		SaveToLocal();
		
		return true;
	}	
	
	/// <summary>
	/// Runs after a successful login. It expects a non-null server user, copies identity, currency,
	/// points, paid flags, map theme and record, then refreshes ranks and saves.
	/// </summary>
	void LoadFromServer()
	{
		Debug.Log("UserProlfile - LoadFromServer");
		User me = BFProxyServer.shared.Server.Me;
		
		// UserSN
		AccountInfo.shared.userSN = me.UserSN;
		// 기본 파이터
		if(BFProxyServer.shared.Server.Me.ChrCodePlayers[0] == UserInventoryItemID.CHAR_ARIEL)
		{
			startAngler = enANGLER.ARIEL;
		}
		else if(BFProxyServer.shared.Server.Me.ChrCodePlayers[0] == UserInventoryItemID.CHAR_BRENDAN)
		{
			startAngler = enANGLER.BRANDEN;
		}
		else
		{	
			startAngler = enANGLER.JOE;
		}
		
		// 최종 사용한 fighter가 보유 리스트에 존재하지 않는 경우 기본 파이터로 교체
		if(!(BFProxyServer.shared.Server.Me.ChrCodePlayers.Contains(UserInventoryItemID.GetCharacterTableIDByAnglerType(lastPlayedAngler))))
		{
			lastPlayedAngler = startAngler;
		}
		
		// Nickname
		UserName = me.Nickname;
		// Coin
		UpdateCoinFromServer();
		// MultiPoint;
		UpdateMultiPointFromServer();
		// SinglePoint;
		UpdateSinglePointFromServer();
		// Aqua
		UpdateAquaFromServer();
		aquaPoint = me.PointAqua;
		popularityPoint = me.Popularity;
		bIsPaidByProduct = me.IsPaidByProduct;
		bIsPaidByGoods = me.IsPaidByGoods;
		theme = me.WorldMap;
		// 자기 국가가 이미 변경되어있다면, 로컬 정보는 건드리지 않는다.
		if ( ! bChangedNationalFlag )
		{
			nationalflag = (enNATIONAL_FLAG) me.CountryCode;
		}
		
		// Level
		if(level <= me.Level - 1)
		{
			level = me.Level - 1;
		}
		// Record
		LoadRecordFromServer();
		
		bLoadedFromServer = true;
		
		UpdateRankFromServer();
		
		SaveToLocal();
	}
	//----------------------------------------------------- record
	void LoadRecordFromServer()
	{
		// Casts the server record counters to int and fills all five perfectMovements entries. The
		// multiplayer info panel is refreshed if it is open.
		Debug.Log("UserProlfile - LoadRecordFromServer");
		User me = BFProxyServer.shared.Server.Me;
		// Record
		multiWinCount = (int)me.Record.Win;
		multiLoseCount = (int)me.Record.Lose;
		multiDrawCount = (int)me.Record.DrawTotal;
		multiDrawContinuesCount = me.Record.DrawStreak;
		multiTotalPlayingCount = (int)me.Record.PlayedTotal;
		fishingFailed = (int)me.Record.LineBreak;		
		perfectMovements[0] =  (int)me.Record.PerfectMov1;
		perfectMovements[1] =  (int)me.Record.PerfectMov2;
		perfectMovements[2] =  (int)me.Record.PerfectMov3;
		perfectMovements[3] =  (int)me.Record.PerfectMov4;
		perfectMovements[4] =  (int)me.Record.PerfectMov5;
		if(GUIMainMenuMultiInfos.shared != null)
			GUIMainMenuMultiInfos.shared.UpdateMultiInfos();
	}

	//----------------------------------------------------- sync
	System.Action<bool> actionSyncToServerResult;
	/// <summary>
	/// Counts UPDATE_LEVEL requests still waiting for a reply. The UPDATE_LEVEL handler saves once
	/// this drops to zero.
	/// </summary>
	int requested_UpdateLevel_Count = 0;
	/// <summary>
	/// The callback receives true as soon as requests are issued while logged in, before any server
	/// reply, and false when not logged in.
	/// </summary>
	public void SyncToServer(System.Action<bool> actionSyncToServerResult_)
	{
		actionSyncToServerResult = actionSyncToServerResult_;
		if(BFProxyServer.shared.Server.IsLogin)
		{
			// A pending country change is sent only if it still differs from the server's code,
			// and a waiting indicator is shown for its reply.
			if(bChangedNationalFlag && (int)nationalflag != BFProxyServer.shared.Server.Me.CountryCode)
			{
				GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.CHANGE_COUNTRY_CODE);
				BFProxyServer.shared.Server.Me.ChangeCountryCode((ushort)(int)nationalflag);
			}
			
			// Sends the local values when the local level is ahead of the server or the experience
			// differs. For example, local 5/10 against server Level 6, Star 10 matches, so the
			// else branch adopts the server values instead.
			if( (level > (BFProxyServer.shared.Server.Me.Level-1)) || currentLevelExp != BFProxyServer.shared.Server.Me.Star)
			{
				requested_UpdateLevel_Count = 0;
				
				GUIGlobalWaitingServerResponse.Shared().PushResponse(NOTIFY_EVENT_CODE.UPDATE_LEVEL);
				requested_UpdateLevel_Count++;
				BFProxyServer.shared.Server.Me.UpdateLevel((byte)(level+1), (uint)currentLevelExp);
			}
			else
			{
				level = BFProxyServer.shared.Server.Me.Level-1;
				currentLevelExp = (int)BFProxyServer.shared.Server.Me.Star;
			}
			
			if(actionSyncToServerResult != null)
			{
				actionSyncToServerResult(true);
			}
		}
		else
		{
			if(actionSyncToServerResult != null)
			{
				actionSyncToServerResult(false);
			}
		}
	}
	
	//------------------------------------Server Update
	void UpdatePopularityFromServer()
	{
		// Like the other Update*FromServer helpers, it leaves the field untouched when no server
		// user object exists.
		Debug.Log("UpdateAquaFromServer");
		if (BFProxyServer.shared.Server.Me == null) return;
		
		popularityPoint = BFProxyServer.shared.Server.Me.Popularity;
	}
	
	void UpdateAquaFromServer()
	{
		Debug.Log("UpdateAquaFromServer");
		if (BFProxyServer.shared.Server.Me == null) return;
		
		aquaPoint = BFProxyServer.shared.Server.Me.PointAqua;
	}
	
	void UpdateSinglePointFromServer()
	{
		Debug.Log("UpdateSinglePointFromServer");
		if (BFProxyServer.shared.Server.Me == null) return;
		
		singlePoint = BFProxyServer.shared.Server.Me.PointSingle;
	}
	
	void UpdateMultiPointFromServer()
	{
		Debug.Log("UpdateMultiPointFromServer");
		if (BFProxyServer.shared.Server.Me == null) return;
		
		multiPoint = BFProxyServer.shared.Server.Me.PointMulti;
	}
	
	/// <summary>
	/// Copies both coin and titanium, because a single notification type covers either, then
	/// refreshes every currency display that currently exists. It does not save to file.
	/// </summary>
	void UpdateCoinFromServer()
	{
		Debug.Log("UpdateCoinFromServer");
		if (BFProxyServer.shared.Server.Me == null) return;
		
		coin = (int)BFProxyServer.shared.Server.Me.Coin;
		titanium = (int)BFProxyServer.shared.Server.Me.Material;
		if(GUIStrengthenMainFrame.shared != null)
		{
			GUIStrengthenMainFrame.shared.SetRefreshInventoryCoin();
			GUIStrengthenMainFrame.shared.SetRefreshInventoryTitanium();
			GUIStrengthenMainFrame.shared.RefreshStrengthenItems();
		}
		if(GUIGachaMachine.shared != null)
			GUIGachaMachine.shared.UpdateCoin();
		if(GUIWorldMapWholeViewBtns.shared != null)
			GUIWorldMapWholeViewBtns.shared.UpdateCoin();
		
		if(GUIMainMenuSingleInfos.shared != null)
		{
			GUIMainMenuSingleInfos.shared.UpdateCoin();
		}
		
		if(MainShopCategoryUI.shared != null)
		{
			MainShopCategoryUI.shared.RefreshCategoryMoneys();
		}
		
		if(AquariumEditorUI.shared != null)
		{
			AquariumEditorUI.shared.SetMyCoin(GetCoin());
		}
		
		if(GUIInventory.shared != null)
		{
			GUIInventory.shared.SetRefreshInventoryCoin();
			GUIInventory.shared.SetRefreshInventoryTitanium();
		}
		
		if(GUIWorldMapWholeViewBtns.shared != null)
			GUIWorldMapWholeViewBtns.shared.UpdateTitanium();
	}
	
	/// <summary>
	/// Copies single and multiplayer rank and totals, refreshes the main-menu panels that are open,
	/// then also pulls the multiplayer point.
	/// </summary>
	void UpdateRankFromServer()
	{
		Debug.Log("UpdateRankFromServer");
		if (BFProxyServer.shared.Server.Me == null) return;
		
		singleRank = (int)BFProxyServer.shared.Server.Me.RankMySingle;
		totalUser = (int)BFProxyServer.shared.Server.Me.RankTotalSingle;
		if(GUIMainMenuSingleInfos.shared != null)
		{
			GUIMainMenuSingleInfos.shared.UpdateRank();
		}
		
		multiRank = (int)BFProxyServer.shared.Server.Me.RankMyMulti;
		totalMultiUser = (int)BFProxyServer.shared.Server.Me.RankTotalMulti;
		if(GUIMainMenuMultiInfos.shared != null)
		{
			GUIMainMenuMultiInfos.shared.UpdateRank();
		}
		UpdateMultiPointFromServer();
	}
	//----------------------------------------------------
	
	public static float GetExpUpValueByLevelType(enPLAYER_LEVEL_TYPE levelType)
	{
		// The per-level experience bonus rate for each tier. NOVICE and unknown values give 0, and
		// CHAMPION gives a flat 1.
		if(levelType == enPLAYER_LEVEL_TYPE.BRONZE) return 0.1f;
		else if(levelType == enPLAYER_LEVEL_TYPE.SILVER) return 0.2f;
		else if(levelType == enPLAYER_LEVEL_TYPE.GOLD) return 0.3f;
		else if(levelType == enPLAYER_LEVEL_TYPE.PLATINUM) return 0.4f;
		else if(levelType == enPLAYER_LEVEL_TYPE.CROWN) return 0.5f;
		else if(levelType == enPLAYER_LEVEL_TYPE.CHAMPION) return 1;
		else return 0;
	}
	
	/// <summary>
	/// The item-upgrade rate is 0 for NOVICE and BRONZE, so bonuses from it only start at SILVER.
	/// </summary>
	public static float GetItemUpgradeProbValueByLevelType(enPLAYER_LEVEL_TYPE levelType)
	{
		if(levelType == enPLAYER_LEVEL_TYPE.SILVER) return 0.1f;
		else if(levelType == enPLAYER_LEVEL_TYPE.GOLD) return 0.2f;
		else if(levelType == enPLAYER_LEVEL_TYPE.PLATINUM) return 0.3f;
		else if(levelType == enPLAYER_LEVEL_TYPE.CROWN) return 0.4f;
		else if(levelType == enPLAYER_LEVEL_TYPE.CHAMPION) return 1;
		else return 0;
	}
	
	/// <summary>
	/// PLATINUM and CROWN give 0 here, while BRONZE and SILVER share 0.1.
	/// </summary>
	public static float GetFishUpgradeProbValueByLevelType(enPLAYER_LEVEL_TYPE levelType)
	{
		if(levelType == enPLAYER_LEVEL_TYPE.BRONZE || levelType == enPLAYER_LEVEL_TYPE.SILVER) return 0.1f;
		else if(levelType == enPLAYER_LEVEL_TYPE.GOLD) return 0.2f;
		else if(levelType == enPLAYER_LEVEL_TYPE.CHAMPION) return 1;
		else return 0;
	}
	
	/// <summary>
	/// Only PLATINUM and above give a golden-fish rate.
	/// </summary>
	public static float GetGoldenFishProbValueByLevelType(enPLAYER_LEVEL_TYPE levelType)
	{
		if(levelType == enPLAYER_LEVEL_TYPE.PLATINUM) return 0.1f;
		else if(levelType == enPLAYER_LEVEL_TYPE.CROWN) return 0.2f;
		else if(levelType == enPLAYER_LEVEL_TYPE.CHAMPION) return 1;
		else return 0;
	}
	
	/// <summary>
	/// NOVICE and CHAMPION both fall to the default 10. CHAMPION's value is never reached by
	/// checkLevelAchievementComplete, because it stops at MAX_LEVEL first.
	/// </summary>
	public static int GetLevelUpNeedExpByLevelType(enPLAYER_LEVEL_TYPE levelType)
	{
		if(levelType == enPLAYER_LEVEL_TYPE.BRONZE) return 20;
		else if(levelType == enPLAYER_LEVEL_TYPE.SILVER) return 50;
		else if(levelType == enPLAYER_LEVEL_TYPE.GOLD) return 100;
		else if(levelType == enPLAYER_LEVEL_TYPE.PLATINUM) return 200;
		else if(levelType == enPLAYER_LEVEL_TYPE.CROWN) return 400;
		else return 10;
	}
	
	/// <summary>
	/// Adds the full rates of every lower tier, then the current tier's rate times the levels
	/// reached within it. For example, level 23 (GOLD) gets ExpUP from the tiers below plus 0.3 ×
	/// (23 % 10 + 1) = 1.2.
	/// </summary>
	public BF2TableElementEquip GetBonusEquipValueByLevel()
	{
		BF2TableElementEquip bonusData = new BF2TableElementEquip();
		
		for(int i=0; i<(int)LevelType; ++i)
		{
			// The tier at integer index 1 is counted as BRONZE nine times, matching BRONZE's
			// levels 1–9. Every other lower tier contributes its rate ten times.
			if( i==1)
			{
				bonusData.ExpUP += GetExpUpValueByLevelType(enPLAYER_LEVEL_TYPE.BRONZE) * 9;
				bonusData.GoldenFish += GetGoldenFishProbValueByLevelType(enPLAYER_LEVEL_TYPE.BRONZE) * 9;
				bonusData.UpgradeMastery += GetFishUpgradeProbValueByLevelType(enPLAYER_LEVEL_TYPE.BRONZE) * 9;
				bonusData.ItemUpgrade += GetItemUpgradeProbValueByLevelType(enPLAYER_LEVEL_TYPE.BRONZE) * 9;
			}
			else
			{
				bonusData.ExpUP += GetExpUpValueByLevelType((enPLAYER_LEVEL_TYPE)i) * 10;
				bonusData.GoldenFish += GetGoldenFishProbValueByLevelType((enPLAYER_LEVEL_TYPE)i) * 10;
				bonusData.UpgradeMastery += GetFishUpgradeProbValueByLevelType((enPLAYER_LEVEL_TYPE)i) * 10;
				bonusData.ItemUpgrade += GetItemUpgradeProbValueByLevelType((enPLAYER_LEVEL_TYPE)i) * 10;
			}
		}
		
		// BRONZE multiplies by the level itself, for example level 5 gives ExpUP 0.1 × 5 = 0.5.
		// Other tiers use Level % 10 + 1, so level 50 CHAMPION adds 1 × 1.
		if(LevelType == enPLAYER_LEVEL_TYPE.BRONZE)
		{
				bonusData.ExpUP += GetExpUpValueByLevelType(enPLAYER_LEVEL_TYPE.BRONZE) * Level;
				bonusData.GoldenFish += GetGoldenFishProbValueByLevelType(enPLAYER_LEVEL_TYPE.BRONZE) * Level;
				bonusData.UpgradeMastery += GetFishUpgradeProbValueByLevelType(enPLAYER_LEVEL_TYPE.BRONZE) * Level;
				bonusData.ItemUpgrade += GetItemUpgradeProbValueByLevelType(enPLAYER_LEVEL_TYPE.BRONZE) * Level;
		}
		else
		{
			bonusData.ExpUP += GetExpUpValueByLevelType(LevelType) * (Level%10+1);
			bonusData.GoldenFish += GetGoldenFishProbValueByLevelType(LevelType) * (Level%10+1);
			bonusData.UpgradeMastery += GetFishUpgradeProbValueByLevelType(LevelType) * (Level%10+1);
			bonusData.ItemUpgrade += GetItemUpgradeProbValueByLevelType(LevelType) * (Level%10+1);
		}
		
		return bonusData;
	}
	
	/// <summary>
	/// Adds no text at level 0 or without a target. The text offset depends on the tier, and every
	/// tier not listed shares (0, -10).
	/// </summary>
	public void CreateLevelText(PlayObjectBase pob)
	{
		if(Level == 0) return;
		
		if(pob == null) return;
	
		pob.CreateText(401050070);
		
		pob.GetTextMesh_Play().textMesh.SetText(Level.ToString());
		
		if(LevelType == enPLAYER_LEVEL_TYPE.PLATINUM)
		{
			pob.GetTextMesh_Play().SetPosition(-2, -10);
		}
		else if(LevelType == enPLAYER_LEVEL_TYPE.CROWN)
		{
			pob.GetTextMesh_Play().SetPosition(0, 10);
		}
		else if(LevelType == enPLAYER_LEVEL_TYPE.CHAMPION)
		{
			pob.GetTextMesh_Play().SetPosition(1, 5);
		}
		else
		{
			pob.GetTextMesh_Play().SetPosition(0, -10);
		}
	}
	
	protected override void ServerEventHandler(NOTIFY_EVENT_CODE code, uint retCode, object param1, object param2)
	{
		base.ServerEventHandler(code, retCode, param1, param2);
		switch(code) {				
		// Successful registration resets the level and experience to zero, without saving.
		case NOTIFY_EVENT_CODE.REGISTER_USER:
			if(retCode == 0) {
				level = 0;
				currentLevelExp = 0;
			}
			break;
		case NOTIFY_EVENT_CODE.NOTIFY_RANK_UPDATED:
			UpdateRankFromServer();
			break;
		case NOTIFY_EVENT_CODE.UPDATE_LEVEL:
			if( retCode == 0)
			{
				// Each successful level reply decrements the counter, which is clamped at zero.
				// The profile is saved once no requests remain.
				requested_UpdateLevel_Count --;
				if(requested_UpdateLevel_Count <= 0)
				{
					requested_UpdateLevel_Count = 0;
					SaveToLocal();
				}
			}
			break;
		case NOTIFY_EVENT_CODE.CHANGE_COUNTRY_CODE:
			// Clears the pending flag whatever retCode is, so a failed change is not retried by
			// SyncToServer.
			bChangedNationalFlag = false;
			SaveToLocal();
			break;
		case NOTIFY_EVENT_CODE.NOTIFY_POINT_UPDATED:
			if( retCode == 0 && param1 != null)
			{
				// param1 carries the point type as a boxed int, and the type selects which field
				// group is refreshed.
				POINT_TYPE type = (POINT_TYPE)(int)param1;
				if(type == POINT_TYPE.USER_POINT_SINGLE)
				{
					UpdateSinglePointFromServer();
				}
				else if(type == POINT_TYPE.USER_POINT_MULTI)
				{
					UpdateMultiPointFromServer();
				}
				else if(type == POINT_TYPE.USER_COIN ||POINT_TYPE.USER_MATERIAL == type)
				{
					UpdateCoinFromServer();
				}
				else if(type == POINT_TYPE.USER_POINT_AQUA)
				{
					UpdateAquaFromServer();
				}
				else if(type == POINT_TYPE.USER_POINT_POPULARITY)
				{
					UpdatePopularityFromServer();
				}
				else if(type == POINT_TYPE.USER_PAID)
				{
					bIsPaidByGoods = BFProxyServer.shared.Server.Me.IsPaidByGoods;
					SaveToLocal();
				}
			}
			break;
		case NOTIFY_EVENT_CODE.LOGIN:			
			if(retCode == 0 )
			{
				// The record is requested first; its GET_RECORD reply later runs
				// LoadRecordFromServer, while LoadFromServer copies the record data already
				// present.
				BFProxyServer.shared.Server.GetRecord();		
				
				LoadFromServer();

				SENotificationManager.shared.SetUserKey( BFProxyServer.shared.Server.Me.UserSN );
			}
			break;
		case NOTIFY_EVENT_CODE.NOTIFY_GAME_CLOSED:
			// Takes the totals from the cached multiplayer room when a game ends and saves them.
			// Draw counts are left for the next record load.
			multiTotalPlayingCount = (int)BFProxyServer.shared.CachedMultiRoom.User.PlayedTotal;
			multiWinCount = (int)BFProxyServer.shared.CachedMultiRoom.User.Win;
			multiLoseCount = (int)BFProxyServer.shared.CachedMultiRoom.User.Lose;
			SaveToLocal();
			break;
		case NOTIFY_EVENT_CODE.GET_RECORD:
			LoadRecordFromServer();
			break;
		}	
	}
	
	protected override void OnDestroy()
	{
		// During application quit the base cleanup and the clearing of shared are skipped, so
		// shared still points to this object.
		if(BF2Global.bOnApplicationQuit) return;
		 
		base.OnDestroy();
		shared = null;
	}
}
