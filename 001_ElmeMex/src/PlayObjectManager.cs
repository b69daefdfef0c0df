/*
 * Keeps one play object's children in a list sorted by ascending layer value, reparenting each
 * inserted child's transform under the owner and setting its parentPlayObject. The recursive walks
 * for animation update, FixedPlay, rendering, destruction, collection and search go through this
 * list in order, and some of them skip inactive children. A static list shared by all managers
 * records the objects hidden by InActive_EqualLevelPlayObject, so that Active_EqualLevelPlayObject
 * can show them again.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayObjectManager
{
	public List<IPlayObjectManager> listPlayObjectManager = new List<IPlayObjectManager>();

	public PlayObjectBase playObjectOwner;

	/// <summary>
	/// Static, so every manager shares one hidden group; InActive_EqualLevelPlayObject refuses to
	/// run while the list is non-empty.
	/// </summary>
	public static List<PlayObjectBase> equalLevelPlayObjectList = new List<PlayObjectBase>();
	public static int MAX_LAYER_VALUE = int.MaxValue;

	public PlayObjectManager(PlayObjectBase playObjectBase_)
	{
		playObjectOwner = playObjectBase_;
	}

	~PlayObjectManager()
	{
		DeatchAllChildren();
	}

	public void DeatchAllChildren()
	{
		// Iterates over a copy because Detach removes each child from this list.
		IPlayObjectManager[] arrayIPM = listPlayObjectManager.ToArray();

		foreach(IPlayObjectManager ipm in arrayIPM)
		{
			PlayObjectBase pob = ipm as PlayObjectBase;

			if(pob != null)
				pob.Detach();
		}

		listPlayObjectManager.Clear();
	}

	public void MovePlayObjectIndex(IPlayObjectManager playObject, int move_index, int minLayer, int maxLayer, ref AnimationPlay srcAni, ref AnimationPlay destAni)
	{
		// Swaps the object with the entry move_index away when that index is inside the list and
		// its layer is in range; the layer values are not swapped. At index 2 with move_index -1
		// it trades places with index 1, srcAni gets the former neighbour and destAni the moved
		// object, and both must be AnimationPlay.
		int curPlayObjectIndex = listPlayObjectManager.IndexOf(playObject);
		int newPlayObjectIndex = curPlayObjectIndex + move_index;

		if(newPlayObjectIndex < 0 || newPlayObjectIndex >= listPlayObjectManager.Count)
			return;

		if(BF2Math.InRange(listPlayObjectManager[newPlayObjectIndex].GetLayerInManager(), minLayer, maxLayer) == true)
		{
			IPlayObjectManager tempPlayObject = listPlayObjectManager[newPlayObjectIndex];
			listPlayObjectManager[newPlayObjectIndex] = listPlayObjectManager[newPlayObjectIndex - move_index];
			listPlayObjectManager[newPlayObjectIndex - move_index] = tempPlayObject;

			srcAni = (AnimationPlay) listPlayObjectManager[newPlayObjectIndex - move_index];
			destAni = (AnimationPlay) listPlayObjectManager[newPlayObjectIndex];
		}
	}

	/////////////////////////////////////////////////////////////////
	//
	// Layer서 가정 먼저 삽입된 녀석이 제일 앞으로 오도록.
	//
	public int GetFirstLayerValue()
	{
		// An empty list yields 0, so InsertToFront gives layer -1 and InsertToLast gives layer 1.
		if(listPlayObjectManager.Count == 0)
			return 0;

		return listPlayObjectManager[0].GetLayerInManager();
	}

	public int GetLastLayerValue()
	{
		if(listPlayObjectManager.Count == 0)
			return 0;
		return listPlayObjectManager[listPlayObjectManager.Count -1].GetLayerInManager();
	}

	public void InsertToFront(IPlayObjectManager playObject)
	{
		Insert(GetFirstLayerValue()-1, playObject);
	}

	public void InsertToLastBefore(IPlayObjectManager playObject)
	{
		// One below the last entry's layer, so the object lands just before the last entry, or
		// before an existing entry that already has that layer.
		Insert(GetLastLayerValue()-1, playObject);
	}

	public void InsertToLast(IPlayObjectManager playObject)
	{
		Insert(GetLastLayerValue()+1, playObject);
	}

	public void Insert(int nLayer, IPlayObjectManager playObject)
	{
		Insert(nLayer, playObject, true);
	}

	public void Insert(int nLayer, IPlayObjectManager playObject, bool bStartAtEnable)
	{
		if(playObject == null)
		{
			return;
		}

		PlayObjectBase pob = playObject as PlayObjectBase;

		// Re-inserting at the same layer does nothing; at another layer the object is taken out
		// and placed again.
		if(listPlayObjectManager.Contains(playObject) == true)
		{
			if(playObject.GetLayerInManager() == nLayer)
				return;

			listPlayObjectManager.Remove(playObject);
		}

		GameObject goTarget = playObject.GetGameObject();

		// The object's own renderer is switched off, and Insert never turns it back on.
		if(goTarget.renderer != null)
			goTarget.renderer.enabled = false;

		playObject.SetLayerInManager(nLayer);

		GameObject go = playObject.GetGameObject();
		playObject.GetGameObject().transform.parent = playObjectOwner.transform;
		playObject.GetGameObject().transform.localPosition = Vector3.zero;

		int idxOrigLayer = int.MinValue;
		foreach(IPlayObjectManager po in listPlayObjectManager)
		{
			// Places the object before the first entry whose layer is at least nLayer, so a new
			// object goes in front of existing entries with equal layers: layers [1,3,5] with 3
			// become [1,new,3,5]. After the first pass idxOrigLayer equals nLayer, so only the
			// second test decides.
			if(idxOrigLayer <= nLayer && nLayer <= po.GetLayerInManager())
			{

				// Duplicates po one slot later, then overwrites the first copy with the new
				// object, which shifts po and the rest back by one; the loop breaks at once after
				// changing the list.
				listPlayObjectManager.Insert(listPlayObjectManager.IndexOf(po) + 1, po);
				listPlayObjectManager[listPlayObjectManager.IndexOf(po)] = playObject;

				playObject = null;
				break;
			}
			idxOrigLayer = nLayer;
		}

		// Reached only when no entry has a layer of at least nLayer, so the object is appended, or
		// placed alone into an empty list.
		if(playObject != null)
		{
			if(listPlayObjectManager.Count == 0)
			{
				listPlayObjectManager.Insert(0, playObject);
			}
			else if(nLayer < listPlayObjectManager[0].GetLayerInManager())
			{
				listPlayObjectManager.Insert(0, playObject);
			}
			else 
			{
				listPlayObjectManager.Insert(listPlayObjectManager.Count, playObject);
			}
			playObject = null;
		}

		if(pob != null)
		{
			// An object that still has a parent is logged as an error and then taken over by this
			// owner anyway.
			if(pob.parentPlayObject != null)
			{
				Debug.LogError("Errorrrrrrrrrr");
			}

			pob.parentPlayObject = playObjectOwner;
		}

		EnabledObject(go, bStartAtEnable);
	}

	public void Remove(IPlayObjectManager playObject)
	{
		if(playObject == null)
			return;

		PlayObjectBase pob = playObject as PlayObjectBase;
		
		if(pob != null)
		{
			// Clears only the parent link and the list entry; the transform parent is left for
			// Detach to handle.
			pob.parentPlayObject = null;
		}

		listPlayObjectManager.Remove(playObject);
	}

	public void EnabledObject(GameObject go, bool enabled)
	{
		// Sets enabled on the SpritePlay of this object and of every descendant, children first.
		int cntChild = go.transform.GetChildCount();
		if (cntChild <= 0)
		{
			SpritePlay sprPlay = go.GetComponent<SpritePlay>();
			if (sprPlay != null)
			{
				sprPlay.enabled = enabled;
			}
			return;
		}
		foreach (Transform child in go.transform)
		{
			EnabledObject(child.gameObject, enabled);
		}

		SpritePlay comp = go.GetComponent<SpritePlay>();
		if (comp != null)
		{
			comp.enabled = enabled;
		}
	}

	public void Active_EqualLevelPlayObject()
	{
		if(equalLevelPlayObjectList.Count <= 0)
		{
			Debug.LogWarning("equalLevelPlayObjectList is empty..");
			return;
		}

		foreach(PlayObjectBase tempPlayObject in equalLevelPlayObjectList)
		{
			tempPlayObject.Active();
		}

		equalLevelPlayObjectList.Clear();
	}

	public void InActive_EqualLevelPlayObject(bool bSelf)
	{
		// Only one group can be hidden at a time. Hides every sibling of the owner under the
		// owner's parent, and the owner too when bSelf is true, recording each one for
		// Active_EqualLevelPlayObject; the owner must have a parent.
		if(equalLevelPlayObjectList.Count > 0)
		{
			Debug.LogWarning("other playobjects is active state..");
			return;
		}

		PlayObjectBase parentPlayObject = playObjectOwner.parentPlayObject;

		foreach(IPlayObjectManager pom in parentPlayObject.playObjectManager.listPlayObjectManager)
		{
			if(pom.GetPlayObjectManager().playObjectOwner == playObjectOwner)
			{
				if(bSelf == true)
				{
					playObjectOwner.InActive();
					equalLevelPlayObjectList.Add(playObjectOwner);
				}
			}
			else
			{
				pom.GetPlayObjectManager().playObjectOwner.InActive();
				equalLevelPlayObjectList.Add(pom.GetPlayObjectManager().playObjectOwner);
			}
		}
	}

	public void DestroyAllObject(bool bSelf = false)
	{
		// Skipped during application quit. Children that have a manager are destroyed with their
		// subtrees, working over a copy of the list because their OnDestroy detaches them; the
		// owner's GameObject goes last, and only when bSelf is true.
		if(BF2Global.bOnApplicationQuit == true)
			return;

		IPlayObjectManager[] arrayIPM = listPlayObjectManager.ToArray();

		foreach(IPlayObjectManager ipm in arrayIPM)
		{
			if(ipm.GetPlayObjectManager() != null)
				ipm.GetPlayObjectManager().DestroyAllObject(true);
		}

		if(bSelf == true)
			GameObject.DestroyImmediate(playObjectOwner.gameObject);
	}

	public void UpdateAnimationRecusively()
	{
		foreach(IPlayObjectManager childPlayObject in listPlayObjectManager)
		{
			// An inactive child is skipped together with its whole subtree.
			if(childPlayObject.GetGameObject().activeSelf == false)
				continue;

			PlayObjectBase pob = childPlayObject as PlayObjectBase;
			if(pob != null)
				pob.UpdateAnimationRecursively();
		}
	}

	public void FixedPlay()
	{
		foreach(IPlayObjectManager childPlayObject in listPlayObjectManager)
		{
			if(childPlayObject.GetGameObject().activeSelf == false)
				continue;

			childPlayObject.FixedPlay();
		}
	}

	public void OnRenderObject()
	{
		// Each entry is cast to PlayObjectBase, and a parent renders before its children.
		foreach (PlayObjectBase childPlayObject in listPlayObjectManager)
		{
			if (childPlayObject.gameObject.activeSelf == false)
				continue;

			childPlayObject.PlayRenderObject();
			childPlayObject.playObjectManager.OnRenderObject();
		}
	}

	public void CollectChildren(List<IPlayObjectManager> list, bool bRecursively)
	{
		// Adds all direct children before any child's subtree, so the order goes level by level
		// within each branch rather than strictly depth-first.
		list.AddRange(listPlayObjectManager);
		if(bRecursively == true)
		{
			foreach(PlayObjectBase pob in listPlayObjectManager)
			{
				((pob) as IPlayObjectManager).GetPlayObjectManager().CollectChildren(list, bRecursively);
			}
		}
	}

	//////////////////////////////////////////////////
	//
	// Search AniPlay by filename or path name
	//
	public AnimationPlay FindAniPlayByContatins(string strContains /* filename */)
	{
		// Depth-first: each child's name is checked before its subtree, and the first match wins.
		foreach(PlayObjectBase playObject in listPlayObjectManager)
		{
			AnimationPlay ani = playObject as AnimationPlay;
			if(ani != null)
			{
				if(ani.gameObject.name.Contains(strContains) == true)
				{
					return ani;
				}
			}

			ani = (playObject as IPlayObjectManager).GetPlayObjectManager().FindAniPlayByContatins(strContains);
			if(ani != null)
			{
				return ani;
			}
		}

		return null;
	}

	public AnimationPlay FindAniPlayByResource(string strFilePath)
	{
		AnimationData aniData = SprMotManager.GetAniDataPtr(0, SprMotManager.GetAniDataIdx(0, strFilePath));

		return FindAniPlayByResource(aniData);
	}

	public AnimationPlay FindAniPlayByResource(AnimationData aniData)
	{
		foreach(PlayObjectBase playObject in listPlayObjectManager)
		{
			AnimationPlay ani = playObject as AnimationPlay;
			if(ani != null)
			{
				// Matches by reference to the same AnimationData object.
				if(ani.GetAnimationData() == aniData)
				{
					return ani;
				}
			}

			ani = (playObject as IPlayObjectManager).GetPlayObjectManager().FindAniPlayByResource(aniData);
			if(ani != null)
			{
				return ani;
			}
		}

		return null;
	}
}
