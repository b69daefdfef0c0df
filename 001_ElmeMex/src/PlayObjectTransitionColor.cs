/*
 * Tweens a PlayObjectBase's color toward a target. The static Create methods build a tween and
 * call SetTransition, which fixes its step count and registers it with
 * PlayObjectTransitionManager.shared. The manager then calls FixedUpdate every fixed step. The
 * fade helpers first set the starting color, then tween either alpha or RGB.
 */
using UnityEngine;

/*
 * PlayObjectBaseの色の変更用クラス
 * 
 */

public class PlayObjectTransitionColor : PlayObjectTransitionBase
{
	private Color vToColor;

	// 外から生成はしない
	public PlayObjectTransitionColor( PlayObjectBase playObjectBase_ )
	{
		this.playObjectBase = playObjectBase_;
	}

	public void SetTransition(Color vToColor_, float fTime_, int iTweenLevel_, PlayObjectTransitionEndDelegate delegateEnd_ )
	{
		if(fTime_ < 0.1f)
		{
			// Durations under 0.1 s are raised to 0.1 s, so a zero or negative time still gives a
			// short tween.
			fTime_ = 0.1f;
		}

		vToColor = vToColor_;
		fTime = fTime_;		
		iTweenLevel = iTweenLevel_;
		this.delegateEnd = delegateEnd_;

		// The step count is whole fixed steps plus one: 1 s at a fixedDeltaTime of 0.02 gives
		// (int)50 + 1 = 51.
		smoothSpeed.SetSmooth( (int)( fTime_/ Time.fixedDeltaTime) +1 , 1.0f, iTweenLevel );
		// Registers at once, so PlayObjectTransitionManager.shared must exist. Calling
		// SetTransition again adds the same tween a second time.
		PlayObjectTransitionManager.shared.AddTransition( this );
	}

	public static PlayObjectTransitionColor CreateTransitionFadeDark(PlayObjectBase playObjectBase_,float fTime_, PlayObjectTransitionEndDelegate delegateEnd_ )
	{
		Color vColor = playObjectBase_.GetColor();
		playObjectBase_.SetColor( vColor );

		vColor.r = 0;
		vColor.g = 0;
		vColor.b = 0;

		return CreateTransition( playObjectBase_, vColor, fTime_, 0, delegateEnd_ );
	}

	public static PlayObjectTransitionColor CreateTransitionFadeWhite(PlayObjectBase playObjectBase_,float fTime_, PlayObjectTransitionEndDelegate delegateEnd_ )
	{
		Color vColor = playObjectBase_.GetColor();
		playObjectBase_.SetColor( vColor );

		vColor.r = 1.0f;
		vColor.g = 1.0f;
		vColor.b = 1.0f;

		return CreateTransition( playObjectBase_, vColor, fTime_, 0, delegateEnd_ );
	}

	public static PlayObjectTransitionColor CreateTransitionFadeIn(PlayObjectBase playObjectBase_,float fTime_, PlayObjectTransitionEndDelegate delegateEnd_ )
	{
		Color vColor = playObjectBase_.GetColor();

		vColor.a = 0;
		// Alpha snaps to 0 before the tween starts, so the fade always begins from transparent.
		playObjectBase_.SetColor( vColor );

		vColor.a = 1.0f;

		return CreateTransition( playObjectBase_, vColor, fTime_, 0, delegateEnd_ );
	}

	public static PlayObjectTransitionColor CreateTransitionFadeIn(PlayObjectBase playObjectBase_,float fTime_ )
	{
		return CreateTransitionFadeIn( playObjectBase_, fTime_, null );
	}

	public static PlayObjectTransitionColor CreateTransitionFadeOut(PlayObjectBase playObjectBase_,float fTime_ )
	{
		return CreateTransitionFadeOut( playObjectBase_, fTime_, null );
	}

	public static PlayObjectTransitionColor CreateTransitionFadeOut(PlayObjectBase playObjectBase_,float fTime_, PlayObjectTransitionEndDelegate delegateEnd_ )
	{
		Color vColor = playObjectBase_.GetColor();

		vColor.a = 1.0f;
		// Alpha snaps to 1 first, so the fade always begins from opaque.
		playObjectBase_.SetColor( vColor );
		vColor.a = 0.0f;

		return CreateTransition( playObjectBase_, vColor, fTime_, 0, delegateEnd_ );
	}

	public static PlayObjectTransitionColor CreateTransition( PlayObjectBase playObjectBase_,  Color vToColor_, float fTime_ )
	{
		return CreateTransition( playObjectBase_, vToColor_, fTime_, 0, null );
	}

	public static PlayObjectTransitionColor CreateTransition(PlayObjectBase playObjectBase_ , Color vToColor_, float fTime_, int iTweenLevel)
	{
		return CreateTransition( playObjectBase_, vToColor_, fTime_, iTweenLevel, null );
	}

	public static PlayObjectTransitionColor CreateTransition(PlayObjectBase playObjectBase_ , Color vToColor_, float fTime_, int iTweenLevel, PlayObjectTransitionEndDelegate delegateEnd_ )
	{
		PlayObjectTransitionColor transition = new PlayObjectTransitionColor( playObjectBase_ );
		transition.SetTransition( vToColor_, fTime_, iTweenLevel, delegateEnd_ );
		return transition;
	}


	public override bool FixedUpdate()
	{
		if( smoothSpeed.GetfTotalLength() != 0.0f )
		{
			smoothSpeed.Play();

			// t is 1 minus what GetfTotalLength reports after Play, and the tween ends on the step
			// where that value reaches 0.
			float t = 1.0f - smoothSpeed.GetfTotalLength();

			// Lerps from the current color, not the start color, so each step covers fraction t of
			// the gap left; at t = 1 it lands exactly on vToColor.
			playObjectBase.SetColor( Color.Lerp( playObjectBase.GetColor(), vToColor, t ) );

			if( t == 1.0f )
			{
				if( delegateEnd != null )
				{
					PlayObjectTransitionEndDelegate delegateTemp = delegateEnd;
					// Cleared before the call so the callback fires only once.
					delegateEnd = null;

					delegateTemp( enPLAYOBJECT_TRANSITION.COLOR, playObjectBase );
				}
			return false;
		}
		}
		return true;
	}
}
