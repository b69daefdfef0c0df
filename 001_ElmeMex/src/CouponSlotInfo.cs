/*
 * Pairs a numeric id with an AnimationPlay so the two can be stored and passed around together.
 */
using UnityEngine;
using ElmeMex.Game.BigFish2;

public class CouponSlotInfo
{
	public uint					id;
	public AnimationPlay		ani;
	
	public CouponSlotInfo(uint id_, AnimationPlay ani_)
	{
		id			= id_;
		ani			= ani_;
	}
}
