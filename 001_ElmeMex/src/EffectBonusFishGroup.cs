/*
 * Keeps a pool of fish-group animations on stage layer B1, places them on free casting cells while
 * the angler is fishing, and checks each frame whether the fish head overlaps one. A hit pays out
 * once per group: experience in multiplayer, otherwise a bonus effect plus a fractional drop of
 * the angry gauge. A pooled animation is reused when it is neither active nor reserved for delayed
 * activation, and the pool grows when none is free. A finished group hides itself through
 * PlayEndDelegate.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectBonusFishGroup : MonoBehaviour 
{
	public static EffectBonusFishGroup shared = null;

	void Awake()
	{
		shared =this;

		// Three hidden green groups are made up front; later shows reuse them before creating
		// more.
		for(int iLoop = 0 ; iLoop < 3 ; iLoop ++)
		{
			CreateFishGroupAnimationPlay(enBONUS_FISH_GROUP_TYPE.GREEN);
		}
	}
	

	AnimationPlay CreateFishGroupAnimationPlay(enBONUS_FISH_GROUP_TYPE type)
	{
		AnimationPlay ani = AnimationPlay.CreateAnimationPlay(BF2FilePath.EFFECT+"FISH_GROUP.ANI", (int)type);
		BF2Stage.shared.GetCurrentMap().InsertCustumObjectToLast(BF2STAGE_LAYER.B1, ani);
		ani.gameObject.SetActive(false);
		
		ani.playEndDelegate = new PlayEndDelegate(PlayEndDelegate);
		
		listFishGroup.Add(ani);
		return ani;
	}
	
	void PlayEndDelegate( PlayObjectBase obj)
	{
		// Hides the group only when its loop count is spent; other play-end callbacks leave it
		// visible.
		if(((AnimationPlay)obj).IsWillAnimationEnd() == false)
			return;
		
		obj.gameObject.SetActive(false);
	}







	List<AnimationPlay> listFishGroup = new List<AnimationPlay>();

	public void HideAllFishGroup()
	{
		foreach(AnimationPlay ani in listFishGroup)
		{
			// Visible groups finish their current loop instead of vanishing at once, and groups
			// still waiting on a delay are cancelled.
			if(ani.gameObject.activeSelf == true)
				ani.SetMaxLoopCnt(1);
			
			if(ani.bActiveReserved == true)
				ani.CancelActivateWithDelay();
		}
		
		// Leftover fractional gauge credit is discarded.
		fAngryGaugeDown =0;
	}

	public void ShowFishGroup( int count , enBONUS_FISH_GROUP_TYPE type)
	{
		if(ProAngler.shared.state != enANGLER_ACTION_STATE.FISHING)
			return;

		BF2Stage_Cell cell = ((BF2Stage_GameData)BF2Stage.shared.GetMap(0).GetGameData()).GetCell();
		
		// Groups already shown or reserved count against the cell's casting limit; if that limit
		// is already used up, count drops to zero or below and nothing is placed.
		int showingBonusFish =0;
		foreach(AnimationPlay ani in listFishGroup)
		{
			if(ani.gameObject.activeSelf == true || ani.bActiveReserved ==true)
				showingBonusFish++;
		}
		
		
		if( count > cell.castingEnableCount -showingBonusFish)
			count = cell.castingEnableCount -showingBonusFish;
		
		int showCount = 0;
		
		int usableCells = 0;
		for(int iLoop = 0 ; iLoop < cell.cellInfo.Length ; iLoop ++)
		{
			if(IsFreeFishGroupCell(cell.cellInfo[iLoop]))
				usableCells++;
		}
		
		// Capping by free cells means the random loop below never asks for more groups than there
		// are free cells at the start.
		if(count > usableCells)
			count = usableCells;
		
		while(count > 0)
		{
			// Picks cells at random and retries until enough free ones are found; each group shown
			// gets a delay one greater than the previous (0, 1, 2 and so on).
			int randIndex = Random.Range(0, cell.cellInfo.Length);
			
			if(IsFreeFishGroupCell(cell.cellInfo[randIndex]))
			{	
				ShowFishGroup(cell.cellInfo[randIndex].CellCenterPosition(), showCount*1.0f, type);
				showCount++;
				count--;
			}
		}
	}
	
	// A castable cell beyond the rampage distance (cells within it are never used) and with no
	// group shown on it.
	bool IsFreeFishGroupCell(BF2Stage_Cell_Info info)
	{
		return info.bCastingEnable == true
			&& CELL_SIZE.GetFeetLengthFromLB(info.CellCenterPosition()) > FishDifficultInfo.shared.implicitRampageArea
			&& isShowFishGroupArea(info.CellCenterPosition()) == false;
	}
	

	float fAngryGaugeDown =0.0f;
	public void FixedUpdate()
	{
		if(ProAngler.shared.state != enANGLER_ACTION_STATE.FISHING)
			return;
		
		
		SERect headRect;
		
		if(SmartFish.shared.state != enSMART_FISH_ACTION_STATE.HEAD_SHAKE)
			FishingSilhouetteAni.shared.aniNormalSilhouette.GetBoundaryRectThisOnly(out headRect);
		else
			SmartFish.shared.aniJumpFish.GetBoundaryRect(out headRect);
		
		
		foreach(AnimationPlay ani in listFishGroup)
		{
			if(ani.gameObject.activeSelf == false)
				continue;			
			
			// custumData set to true marks a group whose bonus was already paid, so each group
			// pays only once.
			if(ani.custumData != null && ((bool)ani.custumData) == true)
				continue;
			
			SERect rect;
			ani.GetBoundaryRect(out rect);
			if(headRect.IntersectionRect(rect))
			{
				if(MultiplayData.shared.MultiplayActive == true)
				{
					// In multiplayer, animation index 2 awards the 0.1 experience value and any
					// other index awards 0.3.
					if(ani.CurrAniIdx == 2)
						ProAngler.shared.AddGood(StageManager.shared.GetfExpValueBy100Per(0.1f), true);
					else
						ProAngler.shared.AddGood(StageManager.shared.GetfExpValueBy100Per(0.3f), true);
				}
				else
				{				
					if(ani.CurrAniIdx ==2)
					{	
						if(GUIStageSinglePoint.shared!=null)
							GUIStageSinglePoint.shared.CreateBigBonusEffect(PlaySinglePointInfo.shared.greenBonusFish, rect.center);
							
						// Index 2 adds half a gauge step and index 3 a full step, but only the
						// whole part is applied. Two index-2 hits therefore go 0.5, then 1.0,
						// which lowers the step by one and leaves 0.
						fAngryGaugeDown += 0.5f;
					}
					else if(ani.CurrAniIdx == 3)
					{
						fAngryGaugeDown += 1.0f;
						
						if(GUIStageSinglePoint.shared!=null)
							GUIStageSinglePoint.shared.CreateBigBonusEffect(PlaySinglePointInfo.shared.redBonusFish, rect.center);
					}
					
					int downInt = (int)fAngryGaugeDown;
					if(downInt >0)
					{
						if(GUIFishingAngryGauge.shared!=null)
							GUIFishingAngryGauge.shared.SetStep(GUIFishingAngryGauge.shared.GetStep()-downInt, false);
						
						fAngryGaugeDown-=(float)downInt;
					}			
				}
				
				ani.custumData = (bool)true;
				// Switches to animation 4 for one loop; when it ends, PlayEndDelegate hides the
				// group.
				ani.SetAnimation(4);
				ani.SetMaxLoopCnt(1);
			}
		}
	}




	void ShowFishGroup( Vector2 vPosition, float fDelay , enBONUS_FISH_GROUP_TYPE type)
	{
		if(type == enBONUS_FISH_GROUP_TYPE.RANDOM)
		{
			// RANDOM resolves to green 70% of the time, otherwise red.
			if(Random.Range(0, 100) < 70)
				type = enBONUS_FISH_GROUP_TYPE.GREEN;
			else
				type = enBONUS_FISH_GROUP_TYPE.RED;
		}
		
		AnimationPlay ani = null;
		// Takes the first pooled group that is neither visible nor waiting to appear.
		foreach(AnimationPlay anit in listFishGroup)
		{
			if(anit.gameObject.activeSelf ==true || anit.bActiveReserved ==true)
				continue;
			
			ani = anit;
			break;
		}
		
		if(ani ==null)
		{
			ani = CreateFishGroupAnimationPlay(type);
		}
		else
		{
			ani.SetAnimation((int)type);
		}

		
		ani.custumData = (bool)false;
		ani.bEndAnimation = false;
	
		// Green groups stay for eight loops, red ones for six.
		if(type == enBONUS_FISH_GROUP_TYPE.GREEN)
			ani.SetMaxLoopCnt(8);
		else
			ani.SetMaxLoopCnt(6);
		
		ani.SetPosition(vPosition);
		
		// Half the groups are mirrored horizontally.
		if(Random.Range(0, 100) < 50)
			ani.SetScale(-1.0f, 1.0f);
		else
			ani.SetScale(1.0f, 1.0f);
		
		ani.UpdateAnimationRecursively();
		ani.SetActiavteWithDelay(fDelay);
	}
	
	public bool isShowFishGroupArea( Vector2 vPos )
	{
		foreach(AnimationPlay ani in listFishGroup)
		{
			if(ani.gameObject.activeSelf ==false && ani.bActiveReserved == false)
				continue;
			
			// A cell counts as taken when any visible or reserved group sits at its center
			// position.
			if(ani.GetWorldPosition() == vPos)
				return true;
		}
		
		return false;
	}


	void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit == true)
			return;

		
		shared=null;
	}
}
