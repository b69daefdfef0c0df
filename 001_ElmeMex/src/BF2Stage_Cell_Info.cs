using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One fishing cell: whether a cast may land in it, its water depth, the fish that bite in it and
/// the fish group area it belongs to. The centre cell of an area carries the school state.
/// </summary>
public class BF2Stage_Cell_Info
{
	BF2Stage_Cell				owner;
	int							x;
	int							y;

	public bool					bCastingEnable;
	public int					deepLevel;
	public List<BF2CellFish>	listFish = new List<BF2CellFish>();

	public bool					isFishGroupArea;
	BF2Stage_Cell_Info			fishGroupCenter;
	public bool					bGoldenFish;
	protected internal int		fishGroupActivationCount;
	int							fishGroupActivationRemain;
	bool						bShowFishGroup;

	public BF2Stage_Cell_Info(BF2Stage_Cell owner_, int x_, int y_)
	{
		owner	= owner_;
		x		= x_;
		y		= y_;
	}

	/// <summary>
	/// Layout: a bool castable flag, a byte water depth, an Int32 fish count and the fish.
	/// </summary>
	public void Load(SEBinaryReader br)
	{
		bCastingEnable	= br.ReadBoolean();
		deepLevel		= br.ReadByte();
		int fishCount	= br.ReadInt32();
		for(int i = 0; i < fishCount; i++)
		{
			BF2CellFish fish = new BF2CellFish();
			fish.Load(br);
			listFish.Add(fish);
		}
	}

	/// <summary>
	/// Showing a school refills its activation count; hooks in it use the count up.
	/// </summary>
	public bool bIsShowFishGroup
	{
		get { return bShowFishGroup; }
		set
		{
			bShowFishGroup = value;
			if(value)
			{
				fishGroupActivationRemain = fishGroupActivationCount;
			}
		}
	}

	public void SetFishGroupArea(BF2Stage_Cell_Info center)
	{
		isFishGroupArea	= true;
		fishGroupCenter	= center;
	}

	public Vector2 CellCenterPosition()
	{
		return BF2Stage_Cell.GetCellCenter(x, y);
	}

	/// <summary>
	/// The centre of this cell's fish group area, or null outside one. With bOnlyShowing the
	/// centre is returned only while its school is shown.
	/// </summary>
	public BF2Stage_Cell_Info GetFishGroupAreaCenterCell(bool bOnlyShowing)
	{
		if(fishGroupCenter == null)
		{
			return null;
		}
		if(bOnlyShowing && fishGroupCenter.bIsShowFishGroup == false)
		{
			return null;
		}
		return fishGroupCenter;
	}

	/// <summary>
	/// One hook taken from the school; the school ends when its count runs out.
	/// </summary>
	public void DecreaseFishGroupActivationCount()
	{
		fishGroupActivationRemain--;
		if(fishGroupActivationRemain <= 0)
		{
			fishGroupActivationRemain = 0;
			bShowFishGroup = false;
			bGoldenFish = false;
		}
	}

	/// <summary>
	/// True when the neighbour on the side of fDirection's sign is outside the grid or not
	/// castable.
	/// </summary>
	public bool GetbDisableXDirection(float fDirection)
	{
		BF2Stage_Cell_Info neighbour = owner.GetCellInfo(x + (fDirection < 0 ? -1 : 1), y);
		return neighbour == null || neighbour.bCastingEnable == false;
	}

	/// <summary>
	/// Draws a biting fish by the fish weights; a cell without fish draws from the whole map. 0
	/// when the map has no fish.
	/// </summary>
	public uint GetBiteFishRandom(bool bWaterDepth)
	{
		List<BF2CellFish> list = listFish.Count > 0 ? listFish : owner.cellTotalFish.listFish;
		if(list.Count == 0)
		{
			return 0;
		}
		float fTotal = 0;
		foreach(BF2CellFish fish in list)
		{
			fTotal += bWaterDepth ? fish.fProbability_WaterDepth : fish.fProbability;
		}
		if(fTotal <= 0)
		{
			return list[Random.Range(0, list.Count)].fishID;
		}
		float fRoll = Random.Range(0f, fTotal);
		foreach(BF2CellFish fish in list)
		{
			fRoll -= bWaterDepth ? fish.fProbability_WaterDepth : fish.fProbability;
			if(fRoll < 0)
			{
				return fish.fishID;
			}
		}
		return list[list.Count - 1].fishID;
	}
}
