/*
 * Tweens a PlayObjectBase's local position toward a 2D target. CreateTransition builds the tween,
 * and SetTransition clamps the time, sets the step count and registers it with
 * PlayObjectTransitionManager.shared. The manager calls FixedUpdate every fixed step until it
 * returns false. An end callback, if given, fires once with the POSITION tag.
 */
using UnityEngine;

/*
 * PlayObjectBaseの位置の変更用クラス
 * 
 */

public class PlayObjectTransitionPosition : PlayObjectTransitionBase
{
	/// <summary>
	/// Tween levels by name; NORMAL is the even pace.
	/// </summary>
	public enum enCURVETYPE
	{
		NORMAL = 0,
	}

	private Vector2 vToPos;

	// 外から生成はしない
	public PlayObjectTransitionPosition( PlayObjectBase playObjectBase_ )
	{
		this.playObjectBase = playObjectBase_;
	}

	public void SetTransition(Vector2 vToPos_        , float fTime_, int iTweenLevel_            , PlayObjectTransitionEndDelegate delegateEnd_ )
	{
		// Times under 0.1 s become 0.1 s. Steps are (int)(time / fixedDeltaTime) + 1, so 1 s at
		// 0.02 gives 51.
		if(fTime_ < 0.1f)
		{
			fTime_ = 0.1f;
		}

		vToPos = vToPos_;
		fTime = fTime_;		
		iTweenLevel = iTweenLevel_;
		this.delegateEnd = delegateEnd_;

		smoothSpeed.SetSmooth( (int)( fTime_/ Time.fixedDeltaTime) +1 , 1.0f, iTweenLevel );
		PlayObjectTransitionManager.shared.AddTransition( this );
	}

	public static PlayObjectTransitionPosition CreateTransition( PlayObjectBase playObjectBase_,  Vector2 vToPos_        , float fTime_        )
	{
		return CreateTransition( playObjectBase_, vToPos_        , fTime_		 , 0             , null );
	}

	public static PlayObjectTransitionPosition CreateTransition(PlayObjectBase playObjectBase_ , Vector2 vToPos_        , float fTime_        , int iTweenLevel)
	{
		return CreateTransition( playObjectBase_, vToPos_        , fTime_		, iTweenLevel   , null );
	}

	public static PlayObjectTransitionPosition CreateTransition(PlayObjectBase playObjectBase_ , Vector2 vToPos_        , float fTime_        , int iTweenLevel, PlayObjectTransitionEndDelegate delegateEnd_ )
	{
		PlayObjectTransitionPosition transition = new PlayObjectTransitionPosition( playObjectBase_ );
		transition.SetTransition( vToPos_        , fTime_, iTweenLevel, delegateEnd_ );
		return transition;
	}


	public override bool FixedUpdate()
	{
		if( smoothSpeed.GetfTotalLength() != 0.0f )
		{
			smoothSpeed.Play();

			float t = 1.0f - smoothSpeed.GetfTotalLength();

			// Lerps from the current position each step, so the move covers fraction t of the
			// remaining gap and lands on vToPos when t reaches 1.
			playObjectBase.SetPosition( Vector2.Lerp( playObjectBase.GetPosition(), vToPos, t ) );

			if( t == 1.0f )
			{
				if( delegateEnd != null )
				{
					PlayObjectTransitionEndDelegate delegateTemp = delegateEnd;
					// Cleared before the call so the callback fires only once.
					delegateEnd = null;

					delegateTemp( enPLAYOBJECT_TRANSITION.POSITION, playObjectBase );
				}
			return false;
		}
		}
		return true;
	}
}
