/*
 * Tweens a PlayObjectBase's scale toward a 2D target, with the same creation, step count and
 * manager registration as the position tween. The constructor records the starting scale.
 * CreateTransitionNormal marks the tween so each step interpolates from that start instead of from
 * the current scale. On finishing it calls the end callback once with the POSITION tag.
 */
using UnityEngine;

/*
 * PlayObjectBaseの大きさの変更用クラス
 * 
 */

public class PlayObjectTransitionScale : PlayObjectTransitionBase
{
	private Vector2 vToScale;
	private Vector2 vSetScale;
	private bool bNormal = false;		// 絶対値での指定Falseなら相対値での指定

	// 外から生成はしない
	public PlayObjectTransitionScale( PlayObjectBase playObjectBase_ )
	{
		this.playObjectBase = playObjectBase_;
		// Captured at construction; this is the scale the bNormal path interpolates from.
		vSetScale = playObjectBase.GetScale();
	}

	public void SetTransition(Vector2 vToScale_        , float fTime_, int iTweenLevel_            , PlayObjectTransitionEndDelegate delegateEnd_ )
	{
		if(fTime_ < 0.1f)
		{
			fTime_ = 0.1f;
		}

		vToScale = vToScale_;
		fTime = fTime_;		
		iTweenLevel = iTweenLevel_;
		this.delegateEnd = delegateEnd_;

		// Example: 0.25 s at a fixedDeltaTime of 0.02 gives (int)12.5 + 1 = 13 steps.
		smoothSpeed.SetSmooth( (int)( fTime_/ Time.fixedDeltaTime) +1 , 1.0f, iTweenLevel );
		PlayObjectTransitionManager.shared.AddTransition( this );
	}

	public static PlayObjectTransitionScale CreateTransitionNormal( PlayObjectBase playObjectBase_ , Vector2 vToScale_        , float fTime_        , PlayObjectTransitionEndDelegate delegateEnd_ )
	{
		PlayObjectTransitionScale transition =	CreateTransition( playObjectBase_, vToScale_        , fTime_        , 0   , delegateEnd_);
		// Set right after registration, and the manager cannot run the tween before this method
		// returns.
		transition.bNormal = true;
		return transition;
	}

	public static PlayObjectTransitionScale CreateTransition( PlayObjectBase playObjectBase_,  Vector2 vToScale_        , float fTime_        )
	{
		return CreateTransition( playObjectBase_, vToScale_        , fTime_		 , 0             , null );
	}

	public static PlayObjectTransitionScale CreateTransition(PlayObjectBase playObjectBase_ , Vector2 vToScale_        , float fTime_        , int iTweenLevel)
	{
		return CreateTransition( playObjectBase_, vToScale_        , fTime_		, iTweenLevel   , null );
	}

	public static PlayObjectTransitionScale CreateTransition(PlayObjectBase playObjectBase_ , Vector2 vToScale_        , float fTime_        , int iTweenLevel, PlayObjectTransitionEndDelegate delegateEnd_ )
	{
		PlayObjectTransitionScale transition = new PlayObjectTransitionScale( playObjectBase_ );
		transition.SetTransition( vToScale_        , fTime_, iTweenLevel, delegateEnd_ );
		return transition;
	}


	public override bool FixedUpdate()
	{
		if( smoothSpeed.GetfTotalLength() != 0.0f )
		{
			smoothSpeed.Play();

			float t = 1.0f - smoothSpeed.GetfTotalLength();

			if(bNormal == true)
			{
				// With bNormal, scale follows the straight path from start to target: from (1,1)
				// to (2,2), t = 0.5 gives (1.5,1.5).
				playObjectBase.SetScale( Vector2.Lerp( vSetScale, vToScale, t ) );
			}
			else
			{
			// Otherwise each step closes fraction t of the gap left from the current scale.
			playObjectBase.SetScale( Vector2.Lerp( playObjectBase.GetScale(), vToScale, t ) );
			}

			if( t == 1.0f )
			{
				if( delegateEnd != null )
				{
					PlayObjectTransitionEndDelegate delegateTemp = delegateEnd;
					delegateEnd = null;

					delegateTemp( enPLAYOBJECT_TRANSITION.POSITION, playObjectBase );
				}
			return false;
		}
		}
		return true;
	}
}
