/*
 * Drives the casting target marker, its arrow and the casting limit line, all created hidden on
 * stage layer B2 in Awake. CastingTargetOn places the target and scales it from the casting power
 * at that spot. CastingTargetOff either hides it at once or plays its closing animation, which
 * PlayEndDelegate hides when done. The target's collision boxes also grade how accurate a position
 * is and give random landing offsets for a chosen accuracy level.
 */
using UnityEngine;

public class EffectCastingTarget : MonoBehaviour 
{
	public static EffectCastingTarget shared = null;
	


	//-----------------------------------
	AnimationPlay aniCastingTarget;
	AnimationPlay aniCastingTargetArrow;
	AnimationPlay aniCastingLimit;
	//----------------------------------



	
	
	void Awake()
	{
		shared =this;
		
		aniCastingTarget = AnimationPlay.CreateAnimationPlay(BF2FilePath.EFFECT+"UI_CASTING_TARGET.ANI",1);
		aniCastingTarget.gameObject.SetActive(false);
		aniCastingTarget.playEndDelegate = new PlayEndDelegate(PlayEndDelegate);
		
		aniCastingTargetArrow = AnimationPlay.CreateAnimationPlay(BF2FilePath.EFFECT+"UI_CASTING_TARGET.ANI",0);
		aniCastingTargetArrow.gameObject.SetActive(false);
		
		aniCastingLimit = AnimationPlay.CreateAnimationPlay(BF2FilePath.HUD+"UI_CASTING_LINE.ANI",0);
		aniCastingLimit.gameObject.SetActive(false);
		
		BF2Stage.shared.GetCurrentMap().InsertCustumObjectToLast(BF2STAGE_LAYER.B2, aniCastingTarget);
		BF2Stage.shared.GetCurrentMap().InsertCustumObjectToLast(BF2STAGE_LAYER.B2, aniCastingTargetArrow);
		BF2Stage.shared.GetCurrentMap().InsertCustumObjectToLast(BF2STAGE_LAYER.B2, aniCastingLimit);
		
	}
	

	void PlayEndDelegate( PlayObjectBase obj)
	{
		// Only the end of the closing animation (index 2) hides the target; the ends of other
		// animations are ignored.
		if(aniCastingTarget == obj && aniCastingTarget.CurrAniIdx == 2)
		{
			aniCastingTarget.gameObject.SetActive(false);
			
		}
	}


	public void ShowCastingLimit( Vector2 vPosition , float fRotate )
	{
		// The line animation restarts only when hidden, so repeated calls while it is visible just
		// move and rotate it; it plays once and then deactivates.
		if(aniCastingLimit.gameObject.activeSelf == false)
		{
			aniCastingLimit.gameObject.SetActive(true);
			aniCastingLimit.SetAnimation(0);
			aniCastingLimit.bEndAnimation = false;
			aniCastingLimit.SetMaxLoopCnt(1);
			aniCastingLimit.SetPlayEnd_InActivate();
		}

		// Rotation maps fRotate 0 to 45 degrees and 90 to 0, drawn at half size.
		aniCastingLimit.SetTRS(vPosition, -fRotate*0.5f+45.0f, new Vector2(0.5f, 0.5f));
	}

	void SetScaleTarget( AnimationPlay ani, Vector2 vPosition )
	{
		Vector2 fCastingPower = CELL_CASTING_POWER.GetCastingPower(vPosition);

		// Higher vertical casting power flattens the target, three times faster in height than in
		// width: power y 0.2 gives a scale of 0.9 by 0.7.
		ani.SetScale(1.0f-fCastingPower.y*0.5f, 1.0f-fCastingPower.y*1.5f);
	}

	public int GetAccLevelByPosition(Vector2 vPos)
	{
		// Boxes are tested from the innermost (100) outward, so a point inside both reports 0 and
		// a point outside both reports 2.
		if(aniCastingTarget.getCollisionBoxWithID(100).PtInRect(vPos) == true)
		{
			return 0;//Acc needless
		}
		else if(aniCastingTarget.getCollisionBoxWithID(101).PtInRect(vPos) == true)
		{
			return 1;//Acc 1 Needed
		}
		else
		{
			return 2;//Acc 2 Needed
		}
	}
	
	
	/// <summary>
	/// Gets the random position from target. Acc(0:Acc NO-Needed,1:1 Acc level,2:2 Acc level) 
	/// </summary>
	/// <returns>
	/// The random position from target.
	/// </returns>
	/// <param name='Acc'>
	/// Acc.
	/// </param>
	public Vector2 GetRandomPositionFromTarget( int Acc )
	{
		if(Acc<=0)
			Acc=0;
		if(Acc>=2)
			Acc = 2;
		
		// Accuracy is clamped to 0..2. The inner box 100+Acc sets the largest ellipse, and above 0
		// the outer box 110+Acc sets the smallest, so offsets fall in the band between them.
		SERect inRect 	= aniCastingTarget.getCollisionBoxWithID(100+Acc,false).GetBoundaryRect();	//Inside Rect
		Vector2 vInvalid;
		Vector2 vValid	= new Vector2(inRect.width, inRect.height);	//Valid Rect or Inside Ellipse
		if(Acc >0)
		{
			SERect outRect  = aniCastingTarget.getCollisionBoxWithID(110+Acc).GetBoundaryRect();	//OutRect
			vInvalid	= new Vector2(outRect.width, outRect.height);
		}
		else
			vInvalid	= Vector2.zero;
		
		//Ellipse
		float fYMax = Random.Range(vInvalid.y, vValid.y)/2.0f;
		float fXMax = Random.Range(vInvalid.x, vValid.x)/2.0f;
		
		float fYValue = Random.Range(0.0f, fYMax);	//Y는 0~최대치
		// Solves the ellipse equation for x, which puts the point on the ellipse edge: with
		// semi-axes 10 and 5 and y of 3, x is sqrt((1−9/25)·100) = 8.
		float fXValue = Mathf.Sqrt( ( 1 - (fYValue*fYValue/ (fYMax*fYMax) ) ) * (fXMax*fXMax) );
		
		// Random signs spread the points across all four quadrants.
		if(Random.Range(0, 100) < 50 )
		{
			fYValue = -fYValue;
		}
		if(Random.Range(0, 100) < 50 )
		{
			fXValue = -fXValue;
		}
		
		Vector2 vScale = aniCastingTarget.GetScale();
		// Returns an offset from the target center, scaled like the target, not a world position.
		return new Vector2(fXValue*vScale.x, fYValue*vScale.y);
	}

	public void CastingTargetOn(Vector2 vPosition, bool bDrag)
	{
		aniCastingTarget.gameObject.SetActive(true);
		aniCastingTarget.SetPosition(vPosition);
		aniCastingTarget.SetAnimation(1);
		SetScaleTarget(aniCastingTarget, vPosition);
		
		aniCastingTargetArrow.gameObject.SetActive(true);
		aniCastingTargetArrow.SetPosition(vPosition);

		aniCastingTarget.UpdateAnimationRecursively();
		aniCastingTargetArrow.UpdateAnimationRecursively();
		
		// The sound plays only on a fresh placement, not while dragging.
		if(bDrag ==false)
			SESoundManager.shared.PlayClip(enSoundType.GUI, (int)SE_Sound_Resource.Casting_Target);
	}
	
	public void CastingTargetArrowOff()
	{
		aniCastingTargetArrow.gameObject.SetActive(false);
	}
	
	public void CastingTargetOff()
	{
		CastingTargetOff(false);
	}
	
	public void CastingTargetOff(bool bImmediate)
	{
		// Immediate hides the target at once; otherwise the closing animation plays and
		// PlayEndDelegate hides it. The arrow is hidden at once in both cases.
		if(bImmediate ==true)
		{
			aniCastingTarget.gameObject.SetActive(false);
		}
		else
		{
			aniCastingTarget.SetAnimation(2);
		}

		aniCastingTargetArrow.gameObject.SetActive(false);
	}

	
	void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit == true)
			return;

		
		shared=null;
		InputControl.shared.DEL_DelegateMethod((int)BF2Global.INPUT_TYPE_EFFECT_EVENT.STAR_LEVELUP_NOTICE);
	}
}
