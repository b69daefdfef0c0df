/*
 * Holds the angler in the treasure-minigame fishing pose and picks a pose animation from device
 * tilt, a forward/back push and a short reeling window. AddAccelerometer turns each sample into an
 * angle around 180 degrees and commits LEFT, RIGHT or CENTER after a short hold. In simulation
 * one-hand play it also reads a strong shake as FORWARD or BACK, chosen by how the fish is shaking
 * its head. SetbReeling opens a 0.5 second reeling window that FixedUpdate closes. Each setter
 * calls SetFishingAnimation, which changes the animation only when the chosen one differs from the
 * one playing.
 */
using UnityEngine;

public class AnglerActionFishing_Treasure : AnglerActionBase
{
	public enANGLER_FISHING_DIRECTION fishingDirection;

	public enANGLER_FISHING_FORWARD fishingForward;

	public bool bReeling;

	public float fReelingEndTime;

	/// <summary>
	/// Direction the current tilt is heading toward; it becomes fishingDirection only after being
	/// held for 0.1 seconds, or at once for a large tilt.
	/// </summary>
	public enANGLER_FISHING_DIRECTION fishingTryingDirection;

	/// <summary>
	/// Time the current trying direction has been held; reset to 0 whenever the trying direction
	/// changes or a direction is committed.
	/// </summary>
	private float fDirectionTryingTime;

	private float BITE_DIRECTION_CENTER_DEGREE = 180f;

	private float BITE_DIRECTION_CHANGE_DEGREE_FAST = 15f;

	/// <summary>
	/// Tilts between BITE_DIRECTION_NONE_DEGREE (3) and this value (6) change nothing, so the pose
	/// does not flicker near either threshold.
	/// </summary>
	private float BITE_DIRECTION_CHANGE_DEGREE = 6f;

	private float BITE_DIRECTION_NONE_DEGREE = 3f;

	public AnglerActionFishing_Treasure(ProAngler proAngler_) : base(proAngler_)
	{
	}

	public override enANGLER_ACTION_STATE GetState()
	{
		return enANGLER_ACTION_STATE.FISHING_TREASURE;
	}

	public override void FixedUpdate()
	{
		// Counts down the window opened by SetbReeling(true); reeling must be triggered again
		// within 0.5 seconds to keep a reeling pose.
		this.fReelingEndTime -= Time.deltaTime;
		if (this.fReelingEndTime <= 0f)
		{
			this.fReelingEndTime = 0f;
			// After expiry this runs on every fixed step, but SetFishingAnimation leaves the
			// animation alone when it is already the non-reeling one.
			this.SetbReeling(false);
		}
	}

	public override void LateUpdate()
	{
	}

	public override void PlayEnd()
	{
	}

	public override void AddAccelerometer(Vector3 vAcc, float fDelta)
	{
		// The unmodified sample is kept so the sign checks and the choice of dominant axis below
		// use the raw values.
		Vector3 vAccRaw = vAcc;
		if (vAcc.x != 0f)
		{
			// Dead zone: each axis moves 0.06 toward zero, and a value that would cross zero is
			// clamped to 0 (0.04 becomes 0, -0.5 becomes -0.44).
			vAcc.x -= 0.06f * (Mathf.Abs(vAcc.x) / vAcc.x);
			if ((vAccRaw.x > 0f && vAcc.x < 0f) || (vAccRaw.x < 0f && vAcc.x > 0f))
			{
				vAcc.x = 0f;
			}
		}
		if (vAcc.y != 0f)
		{
			vAcc.y -= 0.06f * (Mathf.Abs(vAcc.y) / vAcc.y);
			if ((vAccRaw.y > 0f && vAcc.y < 0f) || (vAccRaw.y < 0f && vAcc.y > 0f))
			{
				vAcc.y = 0f;
			}
		}
		if (vAcc.z != 0f)
		{
			vAcc.z -= 0.06f * (Mathf.Abs(vAcc.z) / vAcc.z);
			if ((vAccRaw.z > 0f && vAcc.z < 0f) || (vAccRaw.z < 0f && vAcc.z > 0f))
			{
				vAcc.z = 0f;
			}
		}
		if (vAcc.z > 0f)
		{
			// Z is forced to be non-positive so atan2 with z as the second argument stays in the
			// half that is centred on 180 degrees.
			vAcc.z = -vAcc.z;
		}
		float fDegree = 0f;
		// If raw y is the largest component, the angle is measured in the x-y plane; otherwise it
		// is measured in the x-z plane.
		if (Mathf.Abs(vAccRaw.y) > Mathf.Abs(vAccRaw.z) && Mathf.Abs(vAccRaw.y) > Mathf.Abs(vAccRaw.x))
		{
			fDegree = Mathf.Atan2(vAcc.x, vAcc.y) * 57.29578f;
		}
		else
		{
			fDegree = Mathf.Atan2(vAcc.x, vAcc.z) * 57.29578f;
		}
		// Atan2 returns -180..180 degrees; this maps it to 0..360 so that a level device sits near
		// 180.
		if (fDegree < 0f)
		{
			fDegree += 360f;
		}
		// Worked case: a sample of (-0.36, 0, -1.06) becomes (-0.30, 0, -1.00) after the dead
		// zone. That gives atan2 = -163.3, or 196.7 after wrapping. The delta is +16.7, which is
		// above 15, so LEFT is committed at once.
		float fDeltaDegree = fDegree - this.BITE_DIRECTION_CENTER_DEGREE;
		if (Mathf.Abs(fDeltaDegree) > this.BITE_DIRECTION_CHANGE_DEGREE)
		{
			if (fDeltaDegree < 0f)
			{
				if (this.fishingTryingDirection != enANGLER_FISHING_DIRECTION.RIGHT)
				{
					this.fDirectionTryingTime = 0f;
					this.fishingTryingDirection = enANGLER_FISHING_DIRECTION.RIGHT;
				}
				// A tilt between 6 and 15 degrees must be held for 0.1 seconds before it commits;
				// a tilt of 15 degrees or more commits on this sample.
				if (Mathf.Abs(fDeltaDegree) < this.BITE_DIRECTION_CHANGE_DEGREE_FAST && this.fDirectionTryingTime < 0.1f)
				{
					this.fDirectionTryingTime += Time.deltaTime;
				}
				else
				{
					this.SetFishingDirection(enANGLER_FISHING_DIRECTION.RIGHT);
				}
			}
			else
			{
				if (this.fishingTryingDirection != enANGLER_FISHING_DIRECTION.LEFT)
				{
					this.fDirectionTryingTime = 0f;
					this.fishingTryingDirection = enANGLER_FISHING_DIRECTION.LEFT;
				}
				if (Mathf.Abs(fDeltaDegree) < this.BITE_DIRECTION_CHANGE_DEGREE_FAST && this.fDirectionTryingTime < 0.1f)
				{
					this.fDirectionTryingTime += Time.deltaTime;
				}
				else
				{
					this.SetFishingDirection(enANGLER_FISHING_DIRECTION.LEFT);
				}
			}
		}
		else if (Mathf.Abs(fDeltaDegree) < this.BITE_DIRECTION_NONE_DEGREE)
		{
			if (this.fishingTryingDirection != enANGLER_FISHING_DIRECTION.CENTER)
			{
				this.fDirectionTryingTime = 0f;
				this.fishingTryingDirection = enANGLER_FISHING_DIRECTION.CENTER;
			}
			// The return to CENTER has no fast path; the tilt must stay within 3 degrees for 0.1
			// seconds.
			if (this.fDirectionTryingTime < 0.1f)
			{
				this.fDirectionTryingTime += Time.deltaTime;
			}
			else
			{
				this.SetFishingDirection(enANGLER_FISHING_DIRECTION.CENTER);
			}
		}
		// Shake detection below runs only in simulation mode with one-hand play.
		if (StageManager.shared.playMode != enSTAGE_PLAY_MODE.SIMULATION || SettingInfo.shared.bTwoHandPlay)
		{
			return;
		}
		// The magnitude is taken after the dead zone and the z flip, not from the raw sample.
		float fAccPower = vAcc.magnitude;
		if (fAccPower >= 1.8f)
		{
			if (SmartFish.shared.state == enSMART_FISH_ACTION_STATE.HEAD_SHAKE)
			{
				if (SmartFish.shared.fishShake == enSMART_FISH_SHAKE.UP)
				{
					this.SetFishingForward(enANGLER_FISHING_FORWARD.FORWARD);
				}
				else
				{
					this.SetFishingForward(enANGLER_FISHING_FORWARD.BACK);
				}
			}
		}
	}

	private void SetFishingAnimation()
	{
		// Stays FISHING_CENTER if fishingDirection matches none of the three cases.
		enANGLER_ANI aniType = enANGLER_ANI.FISHING_CENTER;
		// The result is chosen from 3 x 3 x 2 cases: reeling or not, FORWARD/BACK/neither, and the
		// direction.
		if (this.bReeling)
		{
			if (this.fishingForward == enANGLER_FISHING_FORWARD.FORWARD)
			{
				switch (this.fishingDirection)
				{
				case enANGLER_FISHING_DIRECTION.CENTER:
					aniType = enANGLER_ANI.FISHING_F_REEL_CENTER;
					break;
				case enANGLER_FISHING_DIRECTION.RIGHT:
					aniType = enANGLER_ANI.FISHING_F_REEL_RIGHT;
					break;
				case enANGLER_FISHING_DIRECTION.LEFT:
					aniType = enANGLER_ANI.FISHING_F_REEL_LEFT;
					break;
				}
			}
			else if (this.fishingForward == enANGLER_FISHING_FORWARD.BACK)
			{
				switch (this.fishingDirection)
				{
				case enANGLER_FISHING_DIRECTION.CENTER:
					aniType = enANGLER_ANI.FISHING_B_REEL_CENTER;
					break;
				case enANGLER_FISHING_DIRECTION.RIGHT:
					aniType = enANGLER_ANI.FISHING_B_REEL_RIGHT;
					break;
				case enANGLER_FISHING_DIRECTION.LEFT:
					aniType = enANGLER_ANI.FISHING_B_REEL_LEFT;
					break;
				}
			}
			else
			{
				switch (this.fishingDirection)
				{
				case enANGLER_FISHING_DIRECTION.CENTER:
					aniType = enANGLER_ANI.FISHING_REEL_CENTER;
					break;
				case enANGLER_FISHING_DIRECTION.RIGHT:
					aniType = enANGLER_ANI.FISHING_REEL_RIGHT;
					break;
				case enANGLER_FISHING_DIRECTION.LEFT:
					aniType = enANGLER_ANI.FISHING_REEL_LEFT;
					break;
				}
			}
		}
		else if (this.fishingForward == enANGLER_FISHING_FORWARD.FORWARD)
		{
			switch (this.fishingDirection)
			{
			case enANGLER_FISHING_DIRECTION.CENTER:
				aniType = enANGLER_ANI.FISHING_F_CENTER;
				break;
			case enANGLER_FISHING_DIRECTION.RIGHT:
				aniType = enANGLER_ANI.FISHING_F_RIGHT;
				break;
			case enANGLER_FISHING_DIRECTION.LEFT:
				aniType = enANGLER_ANI.FISHING_F_LEFT;
				break;
			}
		}
		else if (this.fishingForward == enANGLER_FISHING_FORWARD.BACK)
		{
			switch (this.fishingDirection)
			{
			case enANGLER_FISHING_DIRECTION.CENTER:
				aniType = enANGLER_ANI.FISHING_B_CENTER;
				break;
			case enANGLER_FISHING_DIRECTION.RIGHT:
				aniType = enANGLER_ANI.FISHING_B_RIGHT;
				break;
			case enANGLER_FISHING_DIRECTION.LEFT:
				aniType = enANGLER_ANI.FISHING_B_LEFT;
				break;
			}
		}
		else
		{
			switch (this.fishingDirection)
			{
			case enANGLER_FISHING_DIRECTION.CENTER:
				aniType = enANGLER_ANI.FISHING_CENTER;
				break;
			case enANGLER_FISHING_DIRECTION.RIGHT:
				aniType = enANGLER_ANI.FISHING_RIGHT;
				break;
			case enANGLER_FISHING_DIRECTION.LEFT:
				aniType = enANGLER_ANI.FISHING_LEFT;
				break;
			}
		}
		// Restarting only on a change keeps repeated calls from FixedUpdate and from every sensor
		// sample from resetting the animation.
		if (this.proAngler.GetAnimationPlay().CurrAniIdx != (int)aniType)
		{
			this.proAngler.SetAnimation(aniType);
			this.proAngler.GetAnimationPlay().bEndAnimation = false;
			this.proAngler.GetAnimationPlay().SetMaxLoopCnt(0);
		}
	}

	public void SetFishingForward(enANGLER_FISHING_FORWARD fishingForward_)
	{
		this.fishingForward = fishingForward_;
		this.SetFishingAnimation();
	}

	public void SetFishingDirection(enANGLER_FISHING_DIRECTION fishingDirection_)
	{
		// Committing also resets the trying state, so the next tilt starts a fresh 0.1 second
		// hold.
		this.fDirectionTryingTime = 0f;
		this.fishingTryingDirection = fishingDirection_;
		this.fishingDirection = fishingDirection_;
		this.SetFishingAnimation();
	}

	public void SetbReeling(bool bReeling_)
	{
		if (bReeling_)
		{
			// Only the start of reeling sets the window; SetbReeling(false) keeps whatever time is
			// left.
			this.fReelingEndTime = 0.5f;
		}
		this.bReeling = bReeling_;
		this.SetFishingAnimation();
	}

	public override void StateOn(enANGLER_ACTION_STATE prevState)
	{
		GUIFishingReel.shared.Show();
		// Fields are set directly and applied with one animation call, instead of three setter
		// calls that would each update the animation.
		this.fishingDirection = enANGLER_FISHING_DIRECTION.CENTER;
		this.fishingForward = enANGLER_FISHING_FORWARD.NONE;
		this.bReeling = false;
		this.SetFishingAnimation();
		StageVibrate.shared.VibrateScratch(1f);
	}

	public override void StateOff(enANGLER_ACTION_STATE newState)
	{
	}
}
