/*
 * Holds one stage run of fishing: hit and combo totals, fever time, success and fail streak
 * counters, stamina and the list of caught fish. Init clears the run counters,
 * SetStageManagerEnviroment pushes the stage, angler, assistant and play mode into StageManager's
 * static fields, and GetBestFishes boils the catch list down to one entry per fishID. Save and
 * Load walk the fields in the same fixed order, so a field added to one must be added at the same
 * position in the other. Load reads some fields only from newer stream versions and leaves the
 * values already held for older ones.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UserStagePlayingDataByMap
{
    public bool bPlayEndDATA;
    public bool bTreasure;
    public List<CaughtFish> listCaughtFish = new List<CaughtFish>();
    public uint localStageID;
    public float fGood;
    public float fBad;
    public int combo;
    public float fFeverTime;
    public GoodDay<int> singlePoint = new GoodDay<int>(0);
    public float good;
    public float bad;
    /// <summary>
    /// Sized to FishGaugeInfo.shared.comboBonusForMax.Length. Save writes every entry and Load
    /// reads back that many, so the length must be the same when saving and loading.
    /// </summary>
    public int[] maxComboCount;
    public int continuesFishingSuccessCountByToby;
    public int fishingSuccessCount;
    public int continuesFishingSuccessCount;
    public int fishingFailCount;
    public int continuesFishingFailCount;
    public int continuesFishingFailCountForFishGroup;
    public int comboMaxCount;
    /// <summary>
    /// Init does not touch stamina, staminaMax, localStageID, playMode, angler or assistant, so
    /// these carry over between runs unless Load replaces them.
    /// </summary>
    public float stamina = 100f;
    public float staminaMax = 100f;
    /// <summary>
    /// Save writes as many entries as the array holds, but Load always reads exactly five.
    /// </summary>
    public int[] perfectMovements = new int[5];
    public enSTAGE_PLAY_MODE playMode;
    public enANGLER angler;
    public enASSISTANT assistant;
    public bool bGuideBook;

    /// <summary>
    /// Resets the per-run counters and the catch list. If FishGaugeInfo.shared is null,
    /// maxComboCount keeps its old array, which may be null. Save allocates it in that case.
    /// </summary>
    public void Init()
    {
        bPlayEndDATA = false;
        fGood = 0.0f;
        fBad = 0.0f;
        combo = 0;
        fFeverTime = 0.0f;
        singlePoint.SetValue(0);
        bTreasure = false;
        good = 0.0f;
        bad = 0.0f;
        // A new zeroed array is assigned instead of clearing the old one, so any outside reference
        // to the old array keeps its values.
        perfectMovements = new int[5];
        if (FishGaugeInfo.shared != null)
        {
            maxComboCount = new int[FishGaugeInfo.shared.comboBonusForMax.Length];
        }
        fishingSuccessCount = 0;
        continuesFishingSuccessCount = 0;
        continuesFishingSuccessCountByToby = 0;
        fishingFailCount = 0;
        continuesFishingFailCount = 0;
        continuesFishingFailCountForFishGroup = 0;
        comboMaxCount = 0;
        bGuideBook = false;
        listCaughtFish.Clear();
    }

    /// <summary>
    /// These are static fields, so calling this sets the stage environment for all of StageManager.
    /// After Load, call it to bring back the loaded stage setup.
    /// </summary>
    public void SetStageManagerEnviroment()
    {
        StageManager.stageID = localStageID;
        StageManager.s_angler = angler;
        StageManager.s_assistant = assistant;
        StageManager.s_playMode = playMode;
    }

    /// <summary>
    /// Keeps, per fishID, the catch that isBetterFish prefers; when a later catch is not better,
    /// the earlier one is kept. It writes count on the listed CaughtFish objects themselves.
    /// Example: catches A1, A2 (better) and A3 (worse) leave A1 at 1, then A2 takes 1 and goes up
    /// to 2, then A2 goes up to 3, and A2 is returned.
    /// </summary>
    public ICollection GetBestFishes()
    {
        Dictionary<uint, CaughtFish> best = new Dictionary<uint, CaughtFish>();

        foreach (CaughtFish caughtFishitem in listCaughtFish)
        {
            if (!best.ContainsKey(caughtFishitem.userFishInfo.fishID))
            {
                caughtFishitem.count = 1;
                best.Add(caughtFishitem.userFishInfo.fishID, caughtFishitem);
            }
            else
            {
                // Each repeat of a species adds one to the count, which moves with whichever catch
                // is kept after the comparison. For example, three catches of one fishID add 2. The
                // first catch of a species starts at 1, so each call gives the same counts.
                if (caughtFishitem.userFishInfo.isBetterFish(best[caughtFishitem.userFishInfo.fishID].userFishInfo))
                {
                    // The new winner takes over the running total before the increment below, so
                    // the count is not lost when the kept catch changes.
                    caughtFishitem.count = best[caughtFishitem.userFishInfo.fishID].count;
                    best[caughtFishitem.userFishInfo.fishID] = caughtFishitem;
                }

                best[caughtFishitem.userFishInfo.fishID].count++;
            }
        }

        return best.Values;
    }

    /// <summary>
    /// Enums are written as Int32 and the arrays carry no length prefix, so Load must size them the
    /// same way before reading.
    /// </summary>
    public void Save(BinaryWriter binaryWriter)
    {
        binaryWriter.Write(bPlayEndDATA);
        binaryWriter.Write((int)playMode);
        binaryWriter.Write((int)assistant);
        binaryWriter.Write((int)angler);
        binaryWriter.Write(localStageID);
        binaryWriter.Write(fGood);
        binaryWriter.Write(fBad);
        binaryWriter.Write(combo);
        binaryWriter.Write(fFeverTime);
        binaryWriter.Write(singlePoint.GetValue());
        binaryWriter.Write(stamina);
        binaryWriter.Write(staminaMax);
        binaryWriter.Write(good);
        binaryWriter.Write(bad);
        for (int i = 0; i < perfectMovements.Length; i++)
        {
            binaryWriter.Write(perfectMovements[i]);
        }

        // Without Init having allocated it, the array is made here and written as zeros. This
        // throws if FishGaugeInfo.shared is null.
        if (maxComboCount == null)
        {
            maxComboCount = new int[FishGaugeInfo.shared.comboBonusForMax.Length];
        }

        for (int i = 0; i < maxComboCount.Length; i++)
        {
            binaryWriter.Write(maxComboCount[i]);
        }
        binaryWriter.Write(fishingSuccessCount);
        binaryWriter.Write(continuesFishingSuccessCount);
        binaryWriter.Write(continuesFishingSuccessCountByToby);
        binaryWriter.Write(fishingFailCount);
        binaryWriter.Write(continuesFishingFailCount);
        binaryWriter.Write(continuesFishingFailCountForFishGroup);
        binaryWriter.Write(comboMaxCount);
        // This count prefix tells Load how many fish records follow. Each record is userFishInfo
        // followed by four fields in this order.
        binaryWriter.Write(listCaughtFish.Count);
        foreach (var fishData in listCaughtFish)
        {
            fishData.userFishInfo.Save(binaryWriter);
            binaryWriter.Write(fishData.bNewRecord);
            binaryWriter.Write(fishData.bIsForSelling);
            binaryWriter.Write((int)fishData.treasureBoxType);
            binaryWriter.Write(fishData.bIsSyncComplete);
        }

        binaryWriter.Write(bTreasure);
        binaryWriter.Write(bGuideBook);
    }

    /// <summary>
    /// The list and both arrays are rebuilt before any read, so nothing from an earlier run
    /// survives. FishGaugeInfo.shared must be non-null.
    /// </summary>
    public void Load(SEBinaryReader binaryReader)
    {
        listCaughtFish.Clear();
        perfectMovements = new int[5];
        maxComboCount = new int[FishGaugeInfo.shared.comboBonusForMax.Length];
        // The version gates are 13 for singlePoint, 15 for bPlayEndDATA, 16 for fFeverTime and 17
        // for staminaMax. An older stream leaves each of these at its current value.
        if (binaryReader.CurrentVersion >= 15)
        {
            bPlayEndDATA = binaryReader.ReadBoolean();
        }
        playMode = (enSTAGE_PLAY_MODE)binaryReader.ReadInt32();
        assistant = (enASSISTANT)binaryReader.ReadInt32();
        angler = (enANGLER)binaryReader.ReadInt32();
        localStageID = binaryReader.ReadUInt32();
        fGood = binaryReader.ReadSingle();
        fBad = binaryReader.ReadSingle();
        combo = binaryReader.ReadInt32();
        if (binaryReader.CurrentVersion >= 16)
        {
            fFeverTime = binaryReader.ReadSingle();
        }
        if (binaryReader.CurrentVersion >= 13)
        {
            singlePoint.SetValue(binaryReader.ReadInt32());
        }
        stamina = binaryReader.ReadSingle();
        if (binaryReader.CurrentVersion >= 17)
        {
            staminaMax = binaryReader.ReadSingle();
        }
        good = binaryReader.ReadSingle();
        bad = binaryReader.ReadSingle();
        for (int i = 0; i < perfectMovements.Length; i++)
        {
            perfectMovements[i] = binaryReader.ReadInt32();
        }

        for (int i = 0; i < maxComboCount.Length; i++)
        {
            maxComboCount[i] = binaryReader.ReadInt32();
        }
        fishingSuccessCount = binaryReader.ReadInt32();
        continuesFishingSuccessCount = binaryReader.ReadInt32();
        continuesFishingSuccessCountByToby = binaryReader.ReadInt32();
        fishingFailCount = binaryReader.ReadInt32();
        continuesFishingFailCount = binaryReader.ReadInt32();
        continuesFishingFailCountForFishGroup = binaryReader.ReadInt32();
        comboMaxCount = binaryReader.ReadInt32();
        // The record count is read once, in the loop initializer, before the first record.
        for (int sizeFishList = binaryReader.ReadInt32(), i = 0; i < sizeFishList; i++)
        {
            CaughtFish fishData = new CaughtFish();
            fishData.userFishInfo.Load(binaryReader);
            fishData.bNewRecord = binaryReader.ReadBoolean();
            fishData.bIsForSelling = binaryReader.ReadBoolean();
            fishData.treasureBoxType = (enTREASURE_BOX_TYPE)binaryReader.ReadInt32();
            fishData.bIsSyncComplete = binaryReader.ReadBoolean();
            listCaughtFish.Add(fishData);
        }

        bTreasure = binaryReader.ReadBoolean();
        bGuideBook = binaryReader.ReadBoolean();
    }
}
