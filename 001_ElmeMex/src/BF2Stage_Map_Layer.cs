/*
 * Holds one named layer of a stage map: a list of placement records read from a binary stream.
 * Each record is turned into a play object and inserted into the manager of this layer's own root
 * transform. SetupResource only acts on records already loaded or made, and later lookups by table
 * ID go through the weak references the records keep.
 */
using UnityEngine;
using System.Collections.Generic;
using Smart;

public class BF2Stage_Map_Layer
{
	private System.Collections.Generic.List<BF2Stage_Map_LayerInfo> listLayerObject = new List<BF2Stage_Map_LayerInfo>();
	public  BF2Stage_Transform	stageTransform;
	private string strLayerName;
	private float width;
	private float perspectiveRatio;
	
	
	public BF2Stage_Map_Layer(string layerName):this(layerName, false)
	{
	}
	
	/// <summary>
	/// Passing true skips creating the root GameObject, leaving stageTransform null. SetupResource
	/// needs that root, and Load only renames it when it exists.
	/// </summary>
	public BF2Stage_Map_Layer(string layerName, bool bDontCreateHierarchy)
	{
		
		if(bDontCreateHierarchy == false)
		{
			GameObject root = new GameObject(layerName);
			stageTransform  = root.AddComponent<BF2Stage_Transform>();
		}
		strLayerName  =layerName;
		width           =0;
		perspectiveRatio=0;
	}
	
	public void SetWidth(float width, float mapWidth)
	{
		// Only the ratio is stored, e.g. width 480 over mapWidth 960 gives 0.5. A mapWidth of 0
		// yields infinity or NaN.
		perspectiveRatio=width/mapWidth;
	}
	
	public float 	GetWidth()
	{
		return width;
	}
	
	public float GetPerspectiveRatio()
	{
		return perspectiveRatio;
	}
	
	public BF2Stage_Map_LayerInfo MakeLayerObject()
	{
		// Appends a default record and returns it so the caller can fill its properties in place.
		listLayerObject.Add(new BF2Stage_Map_LayerInfo());
		return listLayerObject[listLayerObject.Count-1];
	}
	public int GetLayerObjectCnt()
	{
		return listLayerObject.Count;
	}
	public BF2Stage_Map_LayerInfo GetLayerObject(int index)
	{
		return listLayerObject[index];
	}
	
	public void eraseLayerObject(int index)
	{
		listLayerObject.RemoveAt(index);
	}

	public string StrLayerName
	{
		get{ return this.strLayerName; }
		set{ this.strLayerName = value; }
	}

	public void Load(SEBinaryReader br)
	{
		// The name is upper-cased and is also applied to the root GameObject when one exists.
		strLayerName=br.ReadBinaryString().ToUpper();
		if(stageTransform!=null)
			stageTransform.gameObject.name=strLayerName;
		width			=br.ReadSingle();
		perspectiveRatio=br.ReadSingle();
		int		layerObjectCnt=br.ReadInt32();
		// Records are indexed from 0 here, so this expects the list to be empty when Load starts.
		for(int i=0;i<layerObjectCnt;i++)
		{
			listLayerObject.Add(new BF2Stage_Map_LayerInfo());
			listLayerObject[i].Load(br);
		}
	}
	
	public void SetupResource(int layer_num)
	{
		for(int i=0;i<GetLayerObjectCnt();i++)
		{
			IPlayObjectManager pob=listLayerObject[i].CreateObject(layer_num);
			// The result goes in at position i even when CreateObject returned null.
			stageTransform.GetPlayObjectManager().Insert(i,pob);
		}
	}
	
	public PlayObjectBase FindWithTableID(uint tableID)
	{
		foreach(BF2Stage_Map_LayerInfo mapLayerInfo in listLayerObject)
		{
			if(mapLayerInfo.UIID == tableID)
			{
				// An entry whose object was never created or has been collected is skipped, so a
				// later entry with the same ID can still match.
				if(mapLayerInfo.pob == null || mapLayerInfo.pob.IsAlive == false)
					continue;
				return mapLayerInfo.pob.Target as PlayObjectBase;
			}
		}
		return null;
	}
}
