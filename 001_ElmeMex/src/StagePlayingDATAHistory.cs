/*
 * Writes and reads a stage play history: an optional single-play result, a count-prefixed array of
 * treasure-box values, and an optional record of stats. LoadFromFile must read fields in exactly
 * the order Save writes them. Each optional part is preceded by a bool that says whether it is
 * present.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class StagePlayingDATAHistory 
{
	public StagePlayingDATAHistory_PlaySingeResult playSingleResult;
	public StagePlayingDATAHistory_Record record;
	public int[] treasureBox = new int[3];
	
	public void Save(BinaryWriter bw)
	{
		bw.Write(playSingleResult != null);
		if(playSingleResult != null) {
			playSingleResult.Save(bw);
		}
			
		bw.Write(treasureBox.Length);
		for(int i=0; i<treasureBox.Length; i++) {
			bw.Write(treasureBox[i]);	
		}
		
		bw.Write(record != null);
		if(record != null) {
			record.Save(bw);
		}
	}
	
	public void LoadFromFile(SEBinaryReader br)
	{
		// True means the part is present, despite the variable name.
		bool isNull = br.ReadBoolean();
		if(isNull == true) {
			playSingleResult = new StagePlayingDATAHistory_PlaySingeResult();
			playSingleResult.LoadFromFile(br);
		}
		int count = br.ReadInt32();
		for(int i=0; i<count; i++) {
			// Values beyond the three slots are read and thrown away, and missing values leave
			// their slots unchanged. For example, a count of 5 fills all three slots and skips two
			// values.
			if(i < treasureBox.Length) treasureBox[i] = br.ReadInt32();
			else br.ReadInt32();
		}
		isNull = br.ReadBoolean();
		if(isNull == true) {
			record = new StagePlayingDATAHistory_Record();
			record.LoadFromFile(br);
		}
	}
}

public class StagePlayingDATAHistory_PlaySingeResult
{
	public uint mapCode;
	public bool isArcade;
	public bool isClear;
	public bool isFailed;
	public byte cntFailStreak; 
	public byte score;
	public GoodDay<uint> singlePoint = new GoodDay<uint>(0);
	public	List<ElmeMex.Game.BigFish2.CaughtFishInMap> fishes = new List<ElmeMex.Game.BigFish2.CaughtFishInMap>();
	
	public void Save(BinaryWriter bw)
	{
		bw.Write(mapCode);
		bw.Write(isArcade);
		bw.Write(isClear);
		bw.Write(isFailed);
		bw.Write(cntFailStreak);
		bw.Write(score);
		// Save always writes singlePoint, but loading reads it only when CurrentVersion is at
		// least 14, so older data keeps the initial 0.
		bw.Write(singlePoint.GetValue());
				
		bw.Write(fishes.Count);
		foreach(ElmeMex.Game.BigFish2.CaughtFishInMap caught in fishes) {
			bw.Write(caught.FishCode);
			bw.Write(caught.FishGrade);
			bw.Write(caught.Weight);
			bw.Write(caught.Length);
			bw.Write(caught.IsForSelling);
		}
	}
	
	public void LoadFromFile(SEBinaryReader br)
	{
		mapCode = br.ReadUInt32();
		isArcade = br.ReadBoolean();
		isClear = br.ReadBoolean();
		isFailed = br.ReadBoolean();
		cntFailStreak = br.ReadByte();
		score = br.ReadByte();
		
		if(br.CurrentVersion >= 14) {
			singlePoint.SetValue(br.ReadUInt32());
		}
	
		// Loaded fish are appended to the existing list. Each fish is read as a uint code, a byte
		// grade, a uint weight, a uint length and a bool, matching Save.
		int fishCount = br.ReadInt32();
		for(int i=0; i<fishCount; i++) {
			ElmeMex.Game.BigFish2.CaughtFishInMap caughtFish = new ElmeMex.Game.BigFish2.CaughtFishInMap();
			caughtFish.FishCode = br.ReadUInt32();
			caughtFish.FishGrade = br.ReadByte();
			caughtFish.Weight = br.ReadUInt32();
			caughtFish.Length = br.ReadUInt32();
			caughtFish.IsForSelling = br.ReadBoolean();
			fishes.Add(caughtFish);
		}
	}
}

public class StagePlayingDATAHistory_Record
{
	public int perfectMov1; 
	public int perfectMov2; 
	public int perfectMov3; 
	public int perfectMov4; 
	public int perfectMov5; 
	public int lineBreak; 
	
	/// <summary>
	/// Six ints in a fixed order, which LoadFromFile reads back in the same sequence.
	/// </summary>
	public void Save(BinaryWriter bw)
	{
		bw.Write(perfectMov1);
		bw.Write(perfectMov2);
		bw.Write(perfectMov3);
		bw.Write(perfectMov4);
		bw.Write(perfectMov5);
		bw.Write(lineBreak);
	}
	
	public void LoadFromFile(SEBinaryReader br)
	{
		perfectMov1 = br.ReadInt32();
		perfectMov2 = br.ReadInt32();
		perfectMov3 = br.ReadInt32();
		perfectMov4 = br.ReadInt32();
		perfectMov5 = br.ReadInt32();
		lineBreak = br.ReadInt32();
	}
}
