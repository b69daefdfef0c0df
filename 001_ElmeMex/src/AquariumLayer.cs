using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The aquarium's stage layers. The tank theme is a stage map; the game's own objects (items,
/// fish, tombstones, lighting) are placed on the same layers. Changing the theme swaps only the
/// objects the stage file placed, which carry their table UIID as custumData, and keeps the rest.
/// </summary>
public class AquariumLayer : MonoBehaviour
{
	public static AquariumLayer shared = null;

	bool bAlphaBlendLayerC = false;

	void Awake()
	{
		shared = this;
	}

	public PlayObjectManager GetPlayObjectManagerByLayer(BF2STAGE_LAYER layer)
	{
		return BF2Stage.shared.GetCurrentMap().GetStageMapLayer(layer).stageTransform.GetPlayObjectManager();
	}

	/// <summary>
	/// The layer holding ani; B2 when it is on none.
	/// </summary>
	public BF2STAGE_LAYER GetBatchedLayerType(AnimationPlay ani)
	{
		foreach(BF2STAGE_LAYER layer in Enum.GetValues(typeof(BF2STAGE_LAYER)))
		{
			if(ani.parentPlayObject == GetPlayObjectManagerByLayer(layer).playObjectOwner)
			{
				return layer;
			}
		}
		return BF2STAGE_LAYER.B2;
	}

	/// <summary>
	/// Moves ani onto layer at index, or on top of it for an index below 0.
	/// </summary>
	public void SetLayerObject(AnimationPlay ani, BF2STAGE_LAYER layer, int index)
	{
		ani.Detach();
		if(index < 0)
		{
			GetPlayObjectManagerByLayer(layer).InsertToLast(ani);
		}
		else
		{
			GetPlayObjectManagerByLayer(layer).Insert(index, ani);
		}
	}

	/// <summary>
	/// Turns layer C see-through while an object behind it is edited.
	/// </summary>
	public void SetAlphaBlendLayerC(bool bAlphaBlend)
	{
		bAlphaBlendLayerC = bAlphaBlend;
		BF2Stage.shared.GetCurrentMap().GetStageMapLayer(BF2STAGE_LAYER.C).stageTransform.SetColor(new Color(1f, 1f, 1f, bAlphaBlend ? 0.5f : 1f));
	}

	/// <summary>
	/// Shows the theme of stage file strStageFile on every layer.
	/// </summary>
	public void SetAquariumStage(string strStageFile)
	{
		ChangeStage(strStageFile, null);
	}

	/// <summary>
	/// Shows only the background and the shine of stage file strStageFile.
	/// </summary>
	public void SetAquariumStage_OnlyBGShine(string strStageFile)
	{
		ChangeStage(strStageFile, new BF2STAGE_LAYER[] { BF2STAGE_LAYER.BG, BF2STAGE_LAYER.B0_5 });
	}

	void ChangeStage(string strStageFile, BF2STAGE_LAYER[] layers)
	{
		string strPath = "Maps/" + strStageFile;
		if(BF2Stage.shared == null || BF2Stage.shared.GetCurrentMap() == null)
		{
			BF2Stage.SetInitStage(strPath);
			return;
		}

		BF2Stage stageNew = new GameObject("AquariumStage").AddComponent<BF2Stage>();
		stageNew.Load(strPath);
		BF2Stage_Map mapNew = stageNew.GetCurrentMap();
		if(mapNew != null)
		{
			mapNew.SetupResource();
			BF2Stage_Map mapCurrent = BF2Stage.shared.GetCurrentMap();
			foreach(BF2STAGE_LAYER layer in (layers != null ? layers : (BF2STAGE_LAYER[])Enum.GetValues(typeof(BF2STAGE_LAYER))))
			{
				PlayObjectManager managerCurrent = mapCurrent.GetStageMapLayer(layer).stageTransform.GetPlayObjectManager();
				foreach(IPlayObjectManager ipm in managerCurrent.listPlayObjectManager.ToArray())
				{
					PlayObjectBase pob = ipm as PlayObjectBase;
					if(pob != null && pob.custumData is uint)
					{
						DestroyImmediate(pob.gameObject);
					}
				}
				// The file's objects go behind the game's, keeping their own order.
				IPlayObjectManager[] listNew = mapNew.GetStageMapLayer(layer).stageTransform.GetPlayObjectManager().listPlayObjectManager.ToArray();
				for(int i = listNew.Length - 1; i >= 0; i--)
				{
					PlayObjectBase pob = listNew[i] as PlayObjectBase;
					if(pob != null)
					{
						pob.Detach();
						managerCurrent.InsertToFront(listNew[i]);
					}
				}
			}
			mapNew.stageTransform.GetPlayObjectManager().DestroyAllObject(true);
		}
		DestroyImmediate(stageNew.gameObject);

		SetAlphaBlendLayerC(bAlphaBlendLayerC);
		BF2Stage.shared.GetCurrentMap().stageTransform.UpdateAnimationRecursively();
	}

	void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit)
		{
			return;
		}
		shared = null;
	}
}
