/*
 * Puts a looping depth marker inside the tension layout's "DEPTH GAGE" track, at the collision box
 * that matches the current water depth.
 */
using UnityEngine;

public class GUIFishingDepth : MonoBehaviour
{
	public static GUIFishingDepth shared;
	protected internal AnimationPlay aniDepth;
	
	void Awake()
	{
		shared = this;
		aniDepth = AnimationPlay.CreateAnimationPlay(BF2FilePath.HUD + "UI_INGAME_FISH.ANI", 3);
		aniDepth.gameObject.SetActive(false);
		
	}
	
	public void AttachToLayout()
	{
		PlayObjectBase linkToObj = GUIFishingGaugeBase.aniLayout_Tension.GetAniTrackPlayObjectBaseForName("DEPTH GAGE");
		if (aniDepth.parentPlayObject == linkToObj)
			return ;
		
		linkToObj.playObjectManager.InsertToLast(aniDepth);
		
		// Box IDs are 100 plus the depth, so depth 2 uses box 102. A marker that is already
		// attached returns early above and is not moved.
		Vector2 vPos = linkToObj.getCollisionBoxWithID(100 + GUIWaterDepth.shared.currentWaterDepth).GetBoundaryRect().center;
		aniDepth.SetPosition(vPos);
		aniDepth.SetAnimation(3);
		aniDepth.bEndAnimation = false;
		aniDepth.SetMaxLoopCnt(0);
		aniDepth.gameObject.SetActive(true);
	}
	
	void OnDestroy()
	{
		shared = null;
	}
}
