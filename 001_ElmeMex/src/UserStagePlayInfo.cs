/*
 * Stores one stage's play record: clear and fail counts, best star counts for each play mode,
 * minigame scores, last play time and a fish record. Star counts map to stage grades. Minigame
 * scores map to grades through table thresholds that are chosen by minigame type. Save and Load
 * use the same field order, with the fish record last.
 */
using System.IO;
using UnityEngine;

public class UserStagePlayInfo
{
	public uint stageID = 0;
	public int clearCount = 0;
	public int failedCount = 0;
	public int continuesMissingCount = 0;
	public int continuesMissingCount_Arcade = 0;
	
	private int maxStarCount = 0;
	private int arcade_maxStarCount = 0;
	private int oneTouch_maxStarCount = 0;
	
	public float minigame_world_bestScore = 0;
	public float minigame_bestScore = 0;
	public string minigame_world_bestUser = "ElmeMex";
	public System.DateTime timeLastPlay = new System.DateTime(0);

	public FishRecord fishRecord = new FishRecord();
		
	/// <summary>
	/// Fewer than 3 stars gives NONE, 3 gives BRONZE and 4 gives SILVER. 5 or more gives GOLD, so 7
	/// stars also falls through to GOLD.
	/// </summary>
	public static enSTAGE_GRADE GetStageGrade(int starCount)
	{
		if (starCount < 3)
			return enSTAGE_GRADE.NONE;
		else if (starCount == 3)
			return enSTAGE_GRADE.BRONZE;
		else if (starCount == 4)
			return enSTAGE_GRADE.SILVER;
		else if (starCount == 5)
			return enSTAGE_GRADE.GOLD;

		return enSTAGE_GRADE.GOLD;
	}
	
	public int GetMinigameRemainingTime()
	{
		// 남은 시간 = 시간 - 경과된 (1시간 짜리 지난-시간)(60분*60초)
		// 재시도 타임설정 비교값 X시간

		int minigamePlayRetryTime = ((BF2Table.shared.GetElement_DATA(601000080u).datas[0] as TableElementDataInt).iValue); // 게임설정 - 게임 설정 - 미니게임 플레이 재시도 시간

		// Converts retry hours to seconds and adds 60: 2 hours gives 7260.
		int gap = minigamePlayRetryTime * 60 * 60 + 60;
		
		// The result turns negative once the wait has passed. With the default timeLastPlay at
		// tick 0, it is a large negative number.
		int result = gap - (int)(SEDateTime.UtcNow - this.timeLastPlay).TotalSeconds;
		
		return result;
	}
	
	/// <summary>
	/// Any mode other than ARCADE or ONE_TOUCH uses maxStarCount.
	/// </summary>
	public enSTAGE_GRADE GetStageBestGrade(enSTAGE_PLAY_MODE playMode)
	{
		if (playMode == enSTAGE_PLAY_MODE.ARCADE)
			return GetStageGrade(arcade_maxStarCount);
		else if (playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
			return GetStageGrade(oneTouch_maxStarCount);
		else
			return GetStageGrade(maxStarCount);
	}
	
	public enMINIGAME_GRADE GetMinigameGrade(float fMinigameScore)
	{
		BF2TableElementStage stageData = BF2Table.shared.GetElement_STAGE(stageID);

		if (stageData == null)
			return enMINIGAME_GRADE.NONE;
		
		if (stageData.isMinigameMap() == false)
			return enMINIGAME_GRADE.NONE;
		
		BF2TableElementData tableGradeMiniDataSet = null;
		switch (stageData.GetMinigameType())
		{
			case enMINIGAME_TYPE.CASTING:		// 미니게임 기본
				tableGradeMiniDataSet = BF2Table.shared.GetElement_DATA(601000010u);
				break;
		
			case enMINIGAME_TYPE.LONGCAST:		// 미니게임 특수 - 롱캐스팅
				tableGradeMiniDataSet = BF2Table.shared.GetElement_DATA(601000020u);
				break;
		
			case enMINIGAME_TYPE.TREASURE:		// 미니게임 특수 - 보물상자
				tableGradeMiniDataSet = BF2Table.shared.GetElement_DATA(601000060u);
				break;
		
			case enMINIGAME_TYPE.SHARK:			// 미니게임 특수 - 상어
				tableGradeMiniDataSet = BF2Table.shared.GetElement_DATA(601000130u);
				break;
		}
		
		if (tableGradeMiniDataSet == null)
			return enMINIGAME_GRADE.NONE;
		
		int nResult = 0;

		// Counts thresholds from the start while the score reaches each iMin, stopping at the
		// first it misses. With minimums 10, 20, 30 and a score of 25, nResult is 2.
		foreach (TableElementDataRangeInt tableGradeMiniData in tableGradeMiniDataSet.datas)
		{
			int iMinGrade = tableGradeMiniData.iMin;
			
			if (fMinigameScore < iMinGrade)
				break;
			
			++nResult;
		}
		
		// A count of 0 gives NONE, 1 to 2 BRONZE, 3 SILVER and 4 to 5 GOLD. Any count above 5 also
		// returns NONE.
		if (nResult <= 0)
			return enMINIGAME_GRADE.NONE;
		
		if (nResult <= 2)
			return enMINIGAME_GRADE.BRONZE;

		if (nResult <= 3)
			return enMINIGAME_GRADE.SILVER;
		
		if (nResult <= 5)
			return enMINIGAME_GRADE.GOLD;

		return enMINIGAME_GRADE.NONE;
	}
	
	public enMINIGAME_GRADE GetMinigameBestGrade()
	{
		return GetMinigameGrade(minigame_bestScore);
	}

	// 별 등급기록 갱신
	public void SetStarRecord(enSTAGE_PLAY_MODE playMode, int starCount)
	{
		// Stores the given value as is; no comparison with the previous best happens here.
		if (playMode == enSTAGE_PLAY_MODE.ARCADE)
			arcade_maxStarCount = starCount;
		else if (playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
			oneTouch_maxStarCount = starCount;
		else
			maxStarCount = starCount;
	}
	
	public int GetStarRecord(enSTAGE_PLAY_MODE playMode)
	{
		if (playMode == enSTAGE_PLAY_MODE.ARCADE)
			return arcade_maxStarCount;
		else if (playMode == enSTAGE_PLAY_MODE.ONE_TOUCH)
			return oneTouch_maxStarCount;
		else
			return maxStarCount;
	}
	
	/// <summary>
	/// The write order must match Load exactly, because nothing in the stream marks where each
	/// field starts.
	/// </summary>
	public void Save(BinaryWriter binaryWrite)
	{
		binaryWrite.Write(stageID);
		binaryWrite.Write(clearCount);
		binaryWrite.Write(failedCount);
		binaryWrite.Write(continuesMissingCount);
		binaryWrite.Write(continuesMissingCount_Arcade);
		binaryWrite.Write(maxStarCount);
		binaryWrite.Write(arcade_maxStarCount);
		binaryWrite.Write(oneTouch_maxStarCount);
		binaryWrite.Write(minigame_bestScore);
		binaryWrite.Write(minigame_world_bestUser);
		binaryWrite.Write(minigame_world_bestScore);
		// DateTime is stored as its tick count, which Load reads back through ReadDateTime.
		binaryWrite.Write(timeLastPlay.Ticks);
		
		fishRecord.Save(binaryWrite);
	}
	
	public void Load(SEBinaryReader binaryReader)
	{
		stageID = binaryReader.ReadUInt32();
		clearCount = binaryReader.ReadInt32();
		failedCount = binaryReader.ReadInt32();
		continuesMissingCount = binaryReader.ReadInt32();
		continuesMissingCount_Arcade = binaryReader.ReadInt32();
		maxStarCount = binaryReader.ReadInt32();
		arcade_maxStarCount = binaryReader.ReadInt32();
		
		// Data older than version 15 has no one-touch field, so the value stays at its current
		// one, 0 for a new instance.
		if (15 <= binaryReader.CurrentVersion)
			oneTouch_maxStarCount = binaryReader.ReadInt32();
		
		minigame_bestScore = binaryReader.ReadSingle();
		minigame_world_bestUser = binaryReader.ReadString();
		minigame_world_bestScore = binaryReader.ReadSingle();
		timeLastPlay = binaryReader.ReadDateTime();

		// The fish record comes last, matching Save.
		fishRecord.Load(binaryReader);
	}
}
