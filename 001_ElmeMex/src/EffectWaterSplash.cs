/*
 * Pools four splash animations that alternate between clips 5 and 6. WaterSplash starts the first
 * idle one at the given position, and PlayEndDelegate deactivates it when it ends, which returns
 * it to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectWaterSplash : MonoBehaviour
{
	public static EffectWaterSplash	shared	= null;
	List<AnimationPlay>				listFishingWaterSplash = new List<AnimationPlay>();
	
	void Awake()
	{
		shared	= this;
		// FishingSilhouetteAni.shared must already exist when this Awake runs.
		for(int i=0;i<4;i++)
		{
			AnimationPlay AniFishingWaterSplash	= AnimationPlay.CreateAnimationPlay(BF2FilePath.EFFECT+"FISH_JUMP_WATER.ANI", 5+(i%2));
			FishingSilhouetteAni.shared.playObjectManager.InsertToLast( AniFishingWaterSplash );
			
			AniFishingWaterSplash.gameObject.SetActive(false);
			AniFishingWaterSplash.playEndDelegate	= PlayEndDelegate;
			
			listFishingWaterSplash.Add( AniFishingWaterSplash );
		}
	}

	void PlayEndDelegate( PlayObjectBase obj )
	{
		obj.gameObject.SetActive(false);
	}
	
	public void WaterSplash( Vector2 vPosition)
	{
		foreach(AnimationPlay Ani in listFishingWaterSplash)
		{
			// If all four splashes are playing, the request is dropped.
			if(Ani.gameObject.activeSelf) continue;
			
			Ani.SetFrameZero();
			Ani.bEndAnimation		= false;
			Ani.SetMaxLoopCnt(1);
			Ani.SetPosition(vPosition);
			Ani.UpdateAnimationRecursively();
			Ani.gameObject.SetActive(true);
			
			break;
		}
	}
	
	void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit) return;
		
		shared = null;
	}
}
