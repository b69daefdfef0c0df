using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One map of a stage: a root transform holding one layer per BF2STAGE_LAYER from back to front,
/// the map's music and its fishing cells. Every layer exists even when the file leaves it empty.
/// </summary>
public class BF2Stage_Map
{
	public BF2Stage_Transform	stageTransform;
	public int					MapIndex;

	protected internal string	strMapName = string.Empty;
	protected internal float	fWidth;
	protected internal float	fHeight;
	SortedDictionary<BF2STAGE_LAYER, BF2Stage_Map_Layer> dicLayer = new SortedDictionary<BF2STAGE_LAYER, BF2Stage_Map_Layer>();
	BF2Stage_BGM				bgm = new BF2Stage_BGM();
	BF2Stage_GameData			gameData = new BF2Stage_GameData();

	/// <summary>
	/// Layout: a length-prefixed map name, width and height as floats, an Int32 layer count and per
	/// layer its Int32 BF2STAGE_LAYER value and the layer record, then the music list and the game
	/// data. With bDontCreateHierarchy no GameObject is made and only the data is read.
	/// </summary>
	public BF2Stage_Map(SEBinaryReader br, bool bDontCreateHierarchy)
	{
		if(bDontCreateHierarchy == false)
		{
			GameObject root = new GameObject("BF2Stage_Map");
			stageTransform = root.AddComponent<BF2Stage_Transform>();
		}
		foreach(BF2STAGE_LAYER kind in Enum.GetValues(typeof(BF2STAGE_LAYER)))
		{
			BF2Stage_Map_Layer layer = new BF2Stage_Map_Layer(kind.ToString(), bDontCreateHierarchy);
			dicLayer[kind] = layer;
			if(stageTransform != null)
			{
				stageTransform.GetPlayObjectManager().InsertToLast(layer.stageTransform);
			}
		}

		strMapName	= br.ReadBinaryString();
		fWidth		= br.ReadSingle();
		fHeight		= br.ReadSingle();
		if(stageTransform != null)
		{
			stageTransform.gameObject.name = strMapName;
		}

		int layerCount = br.ReadInt32();
		for(int i = 0; i < layerCount; i++)
		{
			BF2STAGE_LAYER kind = (BF2STAGE_LAYER)br.ReadInt32();
			BF2Stage_Map_Layer layer;
			if(dicLayer.TryGetValue(kind, out layer) == false)
			{
				// An unknown layer is read and dropped.
				layer = new BF2Stage_Map_Layer(kind.ToString(), true);
			}
			layer.Load(br);
		}

		bgm.Load(br);
		gameData.Load(br);
	}

	/// <summary>
	/// Builds the objects of every layer and puts the map behind everything else in the scene.
	/// </summary>
	public void SetupResource()
	{
		if(stageTransform == null)
		{
			return;
		}
		foreach(KeyValuePair<BF2STAGE_LAYER, BF2Stage_Map_Layer> kv in dicLayer)
		{
			kv.Value.SetupResource((int)kv.Key);
		}
		if(stageTransform.parentPlayObject == null && PlayObjectRoot.shared != null)
		{
			PlayObjectRoot.shared.playObjectManager.InsertToFront(stageTransform);
		}
		stageTransform.UpdateAnimationRecursively();
	}

	public BF2Stage_Map_Layer GetStageMapLayer(BF2STAGE_LAYER layer)
	{
		return dicLayer[layer];
	}

	public BF2Stage_BGM GetBGM()
	{
		return bgm;
	}

	public BF2Stage_GameData GetGameData()
	{
		return gameData;
	}

	public void InsertCustumObjectToLast(BF2STAGE_LAYER layer, IPlayObjectManager playObject)
	{
		GetStageMapLayer(layer).stageTransform.GetPlayObjectManager().InsertToLast(playObject);
	}

	public void InsertCustumObjectToFront(BF2STAGE_LAYER layer, IPlayObjectManager playObject)
	{
		GetStageMapLayer(layer).stageTransform.GetPlayObjectManager().InsertToFront(playObject);
	}

	/// <summary>
	/// The first living object placed from table entry tableID, searching the layers back to front.
	/// </summary>
	public PlayObjectBase FindWithTableID(uint tableID)
	{
		foreach(BF2Stage_Map_Layer layer in dicLayer.Values)
		{
			PlayObjectBase pob = layer.FindWithTableID(tableID);
			if(pob != null)
			{
				return pob;
			}
		}
		return null;
	}
}
