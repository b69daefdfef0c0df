/*
 * Keeps the player's per-fish catch history: each fish ID maps to a catch count and the best
 * specimen caught, ranked by grade first and then by weight. FishRecord normalizes IDs on lookup
 * and creates empty entries on demand. It serializes everything behind a versioned header that
 * Load reads back in the same order. Mastery tiers come from catch-count thresholds in a data
 * table, which also drive progress ratios and point awards.
 */
using System.Collections.Generic;
using System.IO;

public class FishGrade
{
	public static bool isBigFish(enFISH_GRADE fishGrade)
	{
		return (int)fishGrade >= 3;
	}
}

public struct stUserFishInfo
{
	public uint fishID;

	public enFISH_GRADE grade;

	public float fLength;

	public float fWeight;

	/// <summary>
	/// Language 0 returns the stored value; any other language converts using the
	/// pounds-to-kilograms factor.
	/// </summary>
	public static float GetLocalizeWeight(float fWeight_)
	{
		if (BF2TableElementString.CurrentLanguage == 0)
		{
			return fWeight_;
		}
		return fWeight_ * 0.453592f;
	}

	public float GetLocalizeWeight()
	{
		return GetLocalizeWeight(fWeight);
	}

	/// <summary>
	/// Language 0 returns the stored value; any other language converts using the
	/// inches-to-centimetres factor.
	/// </summary>
	public float GetLocalizeLength()
	{
		if (BF2TableElementString.CurrentLanguage == 0)
		{
			return fLength;
		}
		return fLength * 2.54f;
	}

	/// <summary>
	/// Returns true when this fish outranks the argument: a higher grade wins outright, and weight
	/// breaks ties. Equal grade and weight is not better, so the earlier catch is kept.
	/// </summary>
	public bool isBetterFish(stUserFishInfo userFishInfo)
	{
		bool result = false;
		if (userFishInfo.grade < grade)
		{
			result = true;
		}
		else if (userFishInfo.grade == grade && userFishInfo.fWeight < fWeight)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// This field order is the stored layout that Load reads back, so change both together.
	/// </summary>
	public void Save(BinaryWriter binaryWrite)
	{
		int version = 1;
		binaryWrite.Write(version);
		binaryWrite.Write(fishID);
		binaryWrite.Write((int)grade);
		binaryWrite.Write(fLength);
		binaryWrite.Write(fWeight);
	}

	public void Load(SEBinaryReader binaryReader)
	{
		int version = binaryReader.ReadInt32();
		fishID = binaryReader.ReadUInt32();
		grade = (enFISH_GRADE)binaryReader.ReadInt32();
		fLength = binaryReader.ReadSingle();
		fWeight = binaryReader.ReadSingle();
	}

	public BF2TableElementFish GetTable()
	{
		return BF2Table.shared.GetElement_FISH(fishID);
	}

	/// <summary>
	/// Overwrites every field, fishID included, with the catch's record.
	/// </summary>
	public void SetUserFishInfoFromCatchedFishInfo(CatchedFishInfo catchedFishInfo)
	{
		this = catchedFishInfo.userFishInfo;
	}
}

public class UserFishCatchInfo
{
	public stUserFishInfo maxFishInfo;

	public int catchCount;

	public ulong GetMasterySinglePoint()
	{
		// Uses the mastery tier as an index into a data-table list and returns that entry's
		// integer as points.
		TableElementDataInt tableElementDataInt = BF2Table.shared.GetElement_DATA(602000020u).datas[(int)GetMastery()] as TableElementDataInt;
		return (ulong)tableElementDataInt.iValue;
	}

	/// <summary>
	/// Returns one more than the tier's threshold, which is the first catch count belonging to the
	/// next tier.
	/// </summary>
	public static int GetFishCountForMastery(enFISH_MASTERY mastery)
	{
		BF2TableElementData element_DATA = BF2Table.shared.GetElement_DATA(603000010u);
		return (element_DATA.datas[(int)mastery] as TableElementDataInt).iValue + 1;
	}

	public enFISH_MASTERY GetMastery()
	{
		return GetMastery(catchCount);
	}

	/// <summary>
	/// Returns the first of the four tiers whose table threshold is at least the count. With
	/// thresholds 10 and 30, counts 0–10 give the first tier and 11–30 the second. Counts above
	/// every threshold give MASTER.
	/// </summary>
	public static enFISH_MASTERY GetMastery(int catchCount_)
	{
		BF2TableElementData element_DATA = BF2Table.shared.GetElement_DATA(603000010u);
		for (int i = 0; i < 4; i++)
		{
			enFISH_MASTERY mastery = (enFISH_MASTERY)i;
			if (catchCount_ <= (element_DATA.datas[(int)mastery] as TableElementDataInt).iValue)
			{
				return mastery;
			}
		}
		return enFISH_MASTERY.MASTER;
	}

	/// <summary>
	/// Gives progress through the current tier, measured from zero for the first tier and otherwise
	/// from the previous tier's exit count. With thresholds 10 and 30, 20 catches gives
	/// (20-11)/(31-11) = 0.45. MASTER always reports 1.
	/// </summary>
	public float GetRatioExpForNextGrade()
	{
		enFISH_MASTERY mastery = GetMastery();
		if (mastery == enFISH_MASTERY.MASTER)
		{
			return 1f;
		}
		if (mastery == enFISH_MASTERY.NOVICE)
		{
			return (float)catchCount / (float)GetFishCountForMastery(mastery);
		}
		int masteryRange = GetFishCountForMastery(mastery) - GetFishCountForMastery(mastery - 1);
		int countIntoMastery = catchCount - GetFishCountForMastery(mastery - 1);
		return (float)countIntoMastery / (float)masteryRange;
	}

	public void Save(BinaryWriter binaryWrite)
	{
		maxFishInfo.Save(binaryWrite);
		binaryWrite.Write(catchCount);
	}

	public void Load(SEBinaryReader binaryReader)
	{
		maxFishInfo.Load(binaryReader);
		catchCount = binaryReader.ReadInt32();
	}
}

public class FishRecord
{
	/// <summary>
	/// Keyed by normalized fish ID, and each value's maxFishInfo.fishID is kept equal to its key.
	/// </summary>
	private Dictionary<uint, UserFishCatchInfo> dicFishCatchInfo = new Dictionary<uint, UserFishCatchInfo>();

	private int encryptSeed = 91381;

	/// <summary>
	/// An ID whose (id % 1000000) / 10000 equals 2 folds onto the ID 10000 lower. For example,
	/// 201020010 gives 20010 / 10000 = 2 and becomes 201010010. An unknown ID gets a new empty
	/// entry, so even a read adds to the record.
	/// </summary>
	public UserFishCatchInfo GetFishCatchInfo(uint fishID)
	{
		if (fishID % 1000000u / 10000u == 2)
		{
			fishID -= 10000u;
		}
		if (!dicFishCatchInfo.ContainsKey(fishID))
		{
			dicFishCatchInfo.Add(fishID, new UserFishCatchInfo());
		}
		dicFishCatchInfo[fishID].maxFishInfo.fishID = fishID;
		return dicFishCatchInfo[fishID];
	}

	/// <summary>
	/// Starts from a zero-weight SMALL record and replaces it with any stored entry that beats the
	/// current best. If nothing beats it, the fresh object is returned; otherwise the stored
	/// instance itself is returned.
	/// </summary>
	public UserFishCatchInfo GetBestFishInfo()
	{
		UserFishCatchInfo userFishCatchInfo = new UserFishCatchInfo();
		userFishCatchInfo.maxFishInfo.grade = enFISH_GRADE.SMALL;
		userFishCatchInfo.maxFishInfo.fWeight = 0f;
		userFishCatchInfo.maxFishInfo.fishID = 201010010u;
		userFishCatchInfo.maxFishInfo.fLength = 0f;
		foreach (KeyValuePair<uint, UserFishCatchInfo> item in dicFishCatchInfo)
		{
			if (item.Value.maxFishInfo.isBetterFish(userFishCatchInfo.maxFishInfo))
			{
				userFishCatchInfo = item.Value;
			}
		}
		return userFishCatchInfo;
	}

	public int GetCatchTotalCount()
	{
		int totalCount = 0;
		foreach (KeyValuePair<uint, UserFishCatchInfo> item in dicFishCatchInfo)
		{
			totalCount += item.Value.catchCount;
		}
		return totalCount;
	}

	/// <summary>
	/// Looks up the normalized entry first, then copies its key ID onto the new best fish, so a
	/// folded ID is never stored as the record's fishID. The count rises on every catch, whether or
	/// not the fish is a new best.
	/// </summary>
	public void AddCatchInfo(stUserFishInfo fishInfo)
	{
		UserFishCatchInfo fishCatchInfo = GetFishCatchInfo(fishInfo.fishID);
		if (fishInfo.isBetterFish(fishCatchInfo.maxFishInfo))
		{
			fishInfo.fishID = fishCatchInfo.maxFishInfo.fishID;
			fishCatchInfo.maxFishInfo = fishInfo;
		}
		fishCatchInfo.catchCount++;
	}

	/// <summary>
	/// Header order is version, modified time, encrypted account ID, then entry count, and Load
	/// reads them in that order.
	/// </summary>
	public bool Save(BinaryWriter binaryWriter)
	{
		int version = 3;
		binaryWriter.Write(version);
		BF2FilePath.SaveModifiedTime(binaryWriter);
		AccountInfo.shared.SaveEncryptID_PreventDataVerify(encryptSeed, binaryWriter);
		int count = dicFishCatchInfo.Count;
		binaryWriter.Write(count);
		foreach (UserFishCatchInfo fishCatchInfo in dicFishCatchInfo.Values)
		{
			fishCatchInfo.Save(binaryWriter);
		}
		return true;
	}

	public bool Load(SEBinaryReader binaryReader)
	{
		// Clears the record first, so a load that fails in the header leaves it empty.
		dicFishCatchInfo.Clear();
		int version = binaryReader.ReadInt32();
		// Files older than version 3 have no modified time, and files older than version 2 have no
		// account ID, so those reads are skipped for them.
		if (version >= 3 && !BF2FilePath.LoadModifiedTime(binaryReader))
		{
			return false;
		}
		if (version >= 2 && !AccountInfo.shared.LoadEncryptID_PreventDataVerify(encryptSeed, binaryReader))
		{
			return false;
		}
		int count = binaryReader.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			UserFishCatchInfo userFishCatchInfo = new UserFishCatchInfo();
			userFishCatchInfo.Load(binaryReader);
			// When IDs repeat, the first entry read is kept. Entries are keyed by their stored
			// fishID without re-normalizing.
			if (!dicFishCatchInfo.ContainsKey(userFishCatchInfo.maxFishInfo.fishID))
			{
				dicFishCatchInfo.Add(userFishCatchInfo.maxFishInfo.fishID, userFishCatchInfo);
			}
		}
		return true;
	}

	/// <summary>
	/// Goes through GetFishCatchInfo, so every fish in the folder gains an entry, with zero catches
	/// if never caught, and later saves write these entries out.
	/// </summary>
	public bool checkAllKindFishCatched()
	{
		BF2TableFolder folder = BF2Table.shared.GetFolder(TABLE_ELEMENT_TYPE.BF_FISH, 20101u);
		foreach (BF2TableElementFish element in folder.GetElements())
		{
			if (GetFishCatchInfo(element.UIID).catchCount == 0)
			{
				return false;
			}
		}
		return true;
	}

	public bool checkAllExpert()
	{
		BF2TableFolder folder = BF2Table.shared.GetFolder(TABLE_ELEMENT_TYPE.BF_FISH, 20101u);
		foreach (BF2TableElementFish element in folder.GetElements())
		{
			if (GetFishCatchInfo(element.UIID).GetMastery() < enFISH_MASTERY.EXPERT)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Returns true as soon as one key fish reaches EXPERT or above.
	/// </summary>
	public bool checkAnyoneKeyFishExpert()
	{
		BF2TableFolder folder = BF2Table.shared.GetFolder(TABLE_ELEMENT_TYPE.BF_FISH, 20101u);
		foreach (BF2TableElementFish element in folder.GetElements())
		{
			if (element.bKeyFish && GetFishCatchInfo(element.UIID).GetMastery() >= enFISH_MASTERY.EXPERT)
			{
				return true;
			}
		}
		return false;
	}
}
