using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The live fish of the shown tank. A tank holds up to GetAquaFishMax fish, but only
/// AquariumPlay.aquariumShowMaxFish of them swim at once; the others wait on standby and take the
/// place of a fish that leaves.
/// </summary>
public class AquariumFishObjectManager : MonoBehaviour
{
	// Fish a tank holds, by size level (0 is the largest tank).
	static readonly int[] aquaFishMax = { 30, 25, 20, 15, 10 };

	public static AquariumFishObjectManager shared = null;

	// Tint of the fish under the tank's lighting.
	public Color						fishColor = Color.white;
	List<AnimationPlay>					listFishObject = new List<AnimationPlay>();
	List<CatchedFishInfo>				listStandby = new List<CatchedFishInfo>();

	public List<AnimationPlay> ListFishObject
	{
		get { return listFishObject; }
	}

	public static int GetAquaFishMax(byte sizeLevel)
	{
		return aquaFishMax[Mathf.Clamp(sizeLevel, 0, aquaFishMax.Length - 1)];
	}

	void Awake()
	{
		shared = this;
	}

	public bool Check_FishMoveOK(AquariumInfo aquariumInfo)
	{
		return aquariumInfo.dicCatchedFishInfo.Count < GetAquaFishMax(aquariumInfo.sizeLevel);
	}

	public void InitSetAquaFish()
	{
		RemoveComponentFishObjects();
	}

	public void RemoveComponentFishObjects()
	{
		foreach(AnimationPlay ani in listFishObject)
		{
			if(ani != null)
			{
				ani.Destroy();
			}
		}
		listFishObject.Clear();
		listStandby.Clear();
	}

	public void StandbyFishActiveStart(CatchedFishInfo fishInfo)
	{
		listStandby.Add(fishInfo);
		ActivateStandby();
	}

	public void DeleteBySN(ulong sn)
	{
		listStandby.RemoveAll(info => info.sn == sn);
		for(int i = listFishObject.Count - 1; i >= 0; i--)
		{
			AquariumFishObject fish = listFishObject[i] != null ? listFishObject[i].GetComponent<AquariumFishObject>() : null;
			if(fish != null && fish.catchedFishInfo.sn == sn)
			{
				listFishObject[i].Destroy();
				listFishObject.RemoveAt(i);
			}
		}
		ActivateStandby();
	}

	/// <summary>
	/// Heavier fish go behind lighter ones on their layer, and first in the list, which touches
	/// are checked from the end of.
	/// </summary>
	public void SortFishObjectList()
	{
		listFishObject.RemoveAll(ani => ani == null);
		listFishObject.Sort((a, b) => b.GetComponent<AquariumFishObject>().catchedFishInfo.userFishInfo.fWeight.CompareTo(a.GetComponent<AquariumFishObject>().catchedFishInfo.userFishInfo.fWeight));
		foreach(AnimationPlay ani in listFishObject)
		{
			PlayObjectManager manager = ani.parentPlayObject.playObjectManager;
			ani.Detach();
			manager.InsertToLast(ani);
		}
	}

	void ActivateStandby()
	{
		int showMax = AquariumPlay.aquariumShowMaxFish[Mathf.Clamp(AquariumPlay.shared.GetAquariumInfo().sizeLevel, 0, AquariumPlay.aquariumShowMaxFish.Length - 1)];
		while(listStandby.Count > 0 && listFishObject.Count < showMax)
		{
			CatchedFishInfo fishInfo = listStandby[0];
			listStandby.RemoveAt(0);
			CreateFishObject(fishInfo);
		}
	}

	void CreateFishObject(CatchedFishInfo fishInfo)
	{
		BF2TableElementFish element = BF2Table.shared.GetElement_FISH(fishInfo.userFishInfo.fishID);
		if(element == null || element.IsResType() == false)
		{
			return;
		}
		int aniDataIdx = SprMotManager.GetAniDataIdx(0, AquariumPlay.shared.GetFolderResourceName(element));
		if(aniDataIdx == -1)
		{
			return;
		}

		AnimationPlay ani = AnimationPlay.CreateAnimationPlay(SprMotManager.GetAniDataPtr(0, aniDataIdx), element.GetMotionIndex());
		ani.SetColor(fishColor);
		ani.custumData = fishInfo.sn;
		// Fish alternate between the back and the front layer, around the tank's objects.
		BF2STAGE_LAYER layer = listFishObject.Count % 2 == 0 ? BF2STAGE_LAYER.B1 : BF2STAGE_LAYER.F2;
		AquariumLayer.shared.GetPlayObjectManagerByLayer(layer).InsertToLast(ani);
		ani.gameObject.AddComponent<AquariumFishObject>().Init(fishInfo, ani);
		listFishObject.Add(ani);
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
