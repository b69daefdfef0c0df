/*
 * Keeps a pool of six tube animations on fish-group cells of map 0, each with a size slot and a
 * fish-group index in parallel lists. SetupTube fills every slot whose size is NONE. A hit found
 * by CollisionCheck frees its slot and plays clip 12 or 13, and the end of that clip calls
 * SetupTube again, so the pool refills itself. PlayEndDelegate moves clips 7 and 8 on to clips 0
 * and 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectTube : MonoBehaviour
{
	/// <summary>
	/// Parallel lists: index i in each one describes the same tube.
	/// </summary>
	List<AnimationPlay> listTube = new List<AnimationPlay>();
	List<enEFFECT_TUBE_SIZE> listSize = new List<enEFFECT_TUBE_SIZE>();
	List<int> listFishGroupIndex = new List<int>();
	int lastRemoveTube_FishGroupIndex = -1;
		
	static public EffectTube shared = null;
	
	void Awake()
	{
		shared = this;
		for(int i=0; i<6; i++)
		{
			AnimationPlay ani = AnimationPlay.CreateAnimationPlay(BF2FilePath.MINIGAME+"MINIGAME_TREASURE.ANI", 0);
			BF2Stage.shared.GetCurrentMap().InsertCustumObjectToLast(BF2STAGE_LAYER.B2, ani);
			ani.gameObject.SetActive(false);
			ani.playEndDelegate = PlayEndDelegate;
			listTube.Add(ani);
			listSize.Add(enEFFECT_TUBE_SIZE.NONE);
			listFishGroupIndex.Add(-1);
		}
	}

	void PlayEndDelegate(PlayObjectBase obj)
	{
		AnimationPlay ani = obj as AnimationPlay;
		// SetupTube sets clip 7 for BIG tubes and clip 8 for SMALL ones.
		if(ani.CurrAniIdx == 7)
		{
			ani.SetAnimation(0);
			ani.bEndAnimation = false;
			ani.SetMaxLoopCnt(0);
		}
		else if(ani.CurrAniIdx == 8)
		{
			ani.SetAnimation(1);
			ani.bEndAnimation = false;
			ani.SetMaxLoopCnt(0);
		}
		else if(ani.CurrAniIdx == 12 || ani.CurrAniIdx == 13)
		{
			SetupTube();
		}
	}
	
	public void HideTube()
	{
		foreach(AnimationPlay ani in listTube)
		{
			// Active tubes end after their current loop, and pending delayed activations are
			// cancelled.
			if(ani.gameObject.activeSelf)
			{
				ani.SetMaxLoopCnt(1);
			}
			
			if(ani.bActiveReserved)
			{
				ani.CancelActivateWithDelay();
			}
		}
	}
	
	int GetRandomFishGroupIndex()
	{
		BF2Stage_Cell cell = BF2Stage.shared.GetMap(0).GetGameData().GetCell();
		bool bFind = false;
		int nFishGroupIndex = 0;
        // Draws again until no slot holds the index and it differs from
        // lastRemoveTube_FishGroupIndex. A free slot's -1 never matches, because integer
        // Random.Range returns 0 to Count-1.
        do
        {
		    nFishGroupIndex = Random.Range(0, cell.listCellInfo_FishGroup.Count );
			bFind = false;
			for(int i=0; i<listFishGroupIndex.Count; ++i)
			{
				if(listFishGroupIndex[i] == nFishGroupIndex)
				{
					bFind = true;
					break;
				}
			}
			
			if(nFishGroupIndex == lastRemoveTube_FishGroupIndex) { bFind = true; }
        }
        while (bFind);
	
		return nFishGroupIndex;
	}
	
	public Vector2 NearTubePosition()
	{
		Vector2 ret = Vector2.zero;
		float nearest = 999999f;
		for(int i=0; i<listSize.Count; i++)
		{
			// Visible tubes and tubes still waiting on a delay both count; if there are none,
			// Vector2.zero is returned.
			if(false == listTube[i].gameObject.activeSelf && false == listTube[i].bActiveReserved)
			{
				continue;
			}
			Vector2 pos = listTube[i].GetPosition();
			float newVal = CELL_SIZE.GetPixelLengthFromLB(pos);
			if(newVal < nearest)
			{
				nearest = newVal;
				ret = pos;
			}
		}
		return ret;
	}
	
	public void SetupTube()
	{
		BF2Stage_Cell cell = BF2Stage.shared.GetMap(0).GetGameData().GetCell();
		for(int i=0; i<listSize.Count; i++)
		{
			if(listSize[i] == enEFFECT_TUBE_SIZE.NONE)
			{
				listFishGroupIndex[i] = GetRandomFishGroupIndex();
				Vector2 vCenter = cell.listCellInfo_FishGroup[listFishGroupIndex[i]].CellCenterPosition();
			
				// Values 0 to 79 give BIG (80 percent) and 80 to 99 give SMALL.
				int gradeRate = Random.Range(0,100);
				if(gradeRate < 80)
				{
					listSize[i] = enEFFECT_TUBE_SIZE.BIG;
					listTube[i].SetAnimation(7);
				}
				else
				{
					listSize[i] = enEFFECT_TUBE_SIZE.SMALL;
					listTube[i].SetAnimation(8);
				}
				
				listTube[i].bEndAnimation = false;
				listTube[i].SetMaxLoopCnt(1);
				listTube[i].SetPosition(vCenter);
		
				Vector2 power = CELL_CASTING_POWER.GetCastingPower(vCenter);
				// Power y of 0 gives scale 0.6, 0.5 gives 0.45, and 1 gives 0.3.
				listTube[i].SetScale(0.6f-(power.y*0.3f));
			
				listTube[i].UpdateAnimationRecursively();
				listTube[i].SetActiavteWithDelay(Random.Range(0f,0.5f));
			}
		}
	}
	
	public enEFFECT_TUBE_SIZE CollisionCheck( Vector2 vPos )
	{
		for(int i=0 ; i<listTube.Count ; i++ )
		{
			if(false == listTube[i].gameObject.activeSelf)
			{
				continue;
			}
			
			int nRet = listTube[i].checkCollisionWithPoint(vPos);
			
			// The first tube that is hit wins: its slot is freed at once and its former size is
			// returned. Any size other than BIG, NONE included, plays clip 13.
			if( nRet != -1 )
			{
				Debug.LogWarning("Tube ColID : "+nRet);
				enEFFECT_TUBE_SIZE size = listSize[i];
				listSize[i] = enEFFECT_TUBE_SIZE.NONE;
				listTube[i].bEndAnimation = false;
				listTube[i].SetMaxLoopCnt(1);
				
				if(size == enEFFECT_TUBE_SIZE.BIG)
				{
					listTube[i].SetAnimation(12); // big
					return size;
				}
				else
				{
					listTube[i].SetAnimation(13); // small
					return size;
				}
			}
		}
		
		return enEFFECT_TUBE_SIZE.NONE;
	}
	
	public enEFFECT_TUBE_SIZE GetTubeSizeAtPosition( Vector2 vPos )
	{
		BF2Stage_Cell cell = BF2Stage.shared.GetCurrentMap().GetGameData().GetCell();
		BF2Stage_Cell_Info cellInfo = cell.GetCellInfoFromScreenPos(BF2Screen.FlipY(vPos));
		if(null == cellInfo) { return enEFFECT_TUBE_SIZE.NONE; }
		if(false == cellInfo.isFishGroupArea) { return enEFFECT_TUBE_SIZE.NONE; }
		
		for(int i=0 ; i<listTube.Count ; i++ )
		{
			if(false == listTube[i].gameObject.activeSelf && false == listTube[i].bActiveReserved)
			{
				continue;
			}
			// Tubes sit at a fish group's CellCenterPosition, so a match means the touched area's
			// center cell lies under this tube.
			if( cellInfo.GetFishGroupAreaCenterCell(false) == cell.GetCellInfoFromScreenPos(BF2Screen.FlipY(listTube[i].GetPosition())) )
			{
				return listSize[i];
			}
		}
		
		return enEFFECT_TUBE_SIZE.NONE;
	}
	
	void OnDestroy()
	{
		// During application quit the shared reference is left set.
		if(BF2Global.bOnApplicationQuit) return;
		
		shared = null;
	}
}
