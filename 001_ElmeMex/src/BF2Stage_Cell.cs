using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fishing cell grid of a map. Cells are 30 px wide; rows below FARLINE are 30 px high and rows
/// above it 15 px, counted from the bottom of the 960x640 screen (the grid BF2Stage draws).
/// </summary>
public class BF2Stage_Cell
{
	public const float CELL_WIDTH = 30f;
	public const float CELL_HEIGHT_NEAR = 30f;
	public const float CELL_HEIGHT_FAR = 15f;

	public BF2Stage_Cell_Info[]			cellInfo = new BF2Stage_Cell_Info[0];
	public int							castingEnableCount;
	public int							activeLevel;
	public float[]						nibble = new float[(int)enSTAGE_PLAY_MODE.MAX];
	// Every fish of the map once, in the order first met.
	public BF2Stage_Cell_Info			cellTotalFish;
	// Centre cells of the fish group areas.
	public List<BF2Stage_Cell_Info>		listCellInfo_FishGroup = new List<BF2Stage_Cell_Info>();
	// Centre cells where a school can be shown.
	public List<BF2Stage_Cell_Info>		listFishGroup_Activate = new List<BF2Stage_Cell_Info>();

	public BF2Stage_Cell()
	{
		cellTotalFish = new BF2Stage_Cell_Info(this, -1, -1);
	}

	/// <summary>
	/// Layout: Int32 active water level, one float nibble chance per play mode, CELL_COUNT.WIDTH x
	/// CELL_COUNT.HEIGHT cell records row by row from the bottom left, then an Int32 group count and
	/// per group: Int16 centre x, Int16 centre y, Int32 activation count, a bool "can be shown",
	/// an Int32 member count and the members' Int16 x, y.
	/// </summary>
	public void Load(SEBinaryReader br)
	{
		activeLevel = br.ReadInt32();
		for(int i = 0; i < nibble.Length; i++)
		{
			nibble[i] = br.ReadSingle();
		}

		cellInfo = new BF2Stage_Cell_Info[CELL_COUNT.WIDTH * CELL_COUNT.HEIGHT];
		castingEnableCount = 0;
		for(int y = 0; y < CELL_COUNT.HEIGHT; y++)
		{
			for(int x = 0; x < CELL_COUNT.WIDTH; x++)
			{
				BF2Stage_Cell_Info info = new BF2Stage_Cell_Info(this, x, y);
				info.Load(br);
				cellInfo[y * CELL_COUNT.WIDTH + x] = info;
				if(info.bCastingEnable)
				{
					castingEnableCount++;
				}
				foreach(BF2CellFish fish in info.listFish)
				{
					if(cellTotalFish.listFish.Find(f => f.fishID == fish.fishID) == null)
					{
						cellTotalFish.listFish.Add(fish);
					}
				}
			}
		}

		int groupCount = br.ReadInt32();
		for(int i = 0; i < groupCount; i++)
		{
			BF2Stage_Cell_Info center = GetCellInfo(br.ReadInt16(), br.ReadInt16());
			int activationCount = br.ReadInt32();
			bool bActivate = br.ReadBoolean();
			int memberCount = br.ReadInt32();
			for(int j = 0; j < memberCount; j++)
			{
				BF2Stage_Cell_Info member = GetCellInfo(br.ReadInt16(), br.ReadInt16());
				if(member != null)
				{
					member.SetFishGroupArea(center);
				}
			}
			if(center == null)
			{
				continue;
			}
			center.SetFishGroupArea(center);
			center.fishGroupActivationCount = activationCount;
			listCellInfo_FishGroup.Add(center);
			if(bActivate)
			{
				listFishGroup_Activate.Add(center);
			}
		}
	}

	public BF2Stage_Cell_Info GetCellInfo(int x, int y)
	{
		if(x < 0 || y < 0 || x >= CELL_COUNT.WIDTH || y >= CELL_COUNT.HEIGHT || cellInfo.Length == 0)
		{
			return null;
		}
		return cellInfo[y * CELL_COUNT.WIDTH + x];
	}

	/// <summary>
	/// vScreenPos has y up from the screen bottom; null outside the grid.
	/// </summary>
	public BF2Stage_Cell_Info GetCellInfoFromScreenPos(Vector2 vScreenPos)
	{
		if(vScreenPos.x < 0 || vScreenPos.y < 0)
		{
			return null;
		}
		float fFarLine = CELL_COUNT.FARLINE * CELL_HEIGHT_NEAR;
		int x = (int)(vScreenPos.x / CELL_WIDTH);
		int y;
		if(vScreenPos.y < fFarLine)
		{
			y = (int)(vScreenPos.y / CELL_HEIGHT_NEAR);
		}
		else
		{
			y = CELL_COUNT.FARLINE + (int)((vScreenPos.y - fFarLine) / CELL_HEIGHT_FAR);
		}
		return GetCellInfo(x, y);
	}

	/// <summary>
	/// Centre of cell (x, y) in top-left screen coordinates, as play objects are placed.
	/// </summary>
	public static Vector2 GetCellCenter(int x, int y)
	{
		float fUp;
		if(y < CELL_COUNT.FARLINE)
		{
			fUp = (y + 0.5f) * CELL_HEIGHT_NEAR;
		}
		else
		{
			fUp = CELL_COUNT.FARLINE * CELL_HEIGHT_NEAR + (y - CELL_COUNT.FARLINE + 0.5f) * CELL_HEIGHT_FAR;
		}
		return BF2Screen.FlipY(new Vector2((x + 0.5f) * CELL_WIDTH, fUp));
	}
}
