/*
 * Runs the one-touch head-shake game: a control bar swings around a circle toward random targets,
 * and the player must hold a touch whose angle stays just ahead of it. Show loads difficulty data,
 * resets state and fades the panel in; touch handlers (id 220) are registered only when the
 * fade-in ends. After a 0.4 s delay, FixedUpdate moves the bar, rechecks the touch and reports
 * !bBadControl to the result callback every step. A failed check becomes bBadControl only after
 * fFailedDecideTime of failing with no success in between. Hide removes the handlers, fades out
 * and shows the reel again.
 */
using UnityEngine;

public class GUIFishingWaveShakeOneTouch : MonoBehaviour
{
	public static GUIFishingWaveShakeOneTouch shared;
	
	PlayObjectPanel panel;
	PlayObjectPanel panelEffect;
	PlayObjectPanel panelControl;
	AnimationPlay aniControlBar;
	AnimationPlay aniIndicator;
	
	System.Action<bool> actionResult;
	
	float fStartDelay;
	float fAngle;
	float fPlayTime;
	/// <summary>
	/// −1 means no finger is tracked. The first finger to move is adopted and all others are
	/// ignored.
	/// </summary>
	int	  activeFingerId;
	/// <summary>
	/// fFailedTime counts up while a failure is pending and is reset to 0 by any success. Failure
	/// is confirmed once the count reaches 0.1.
	/// </summary>
	float fFailedDecideTime = 0.1f;
	float fFailedTime;
	bool  bSuccess;
	float fTouchDegree;
	bool  bBadControl = true;
	bool  bBadDecideWaiting;
	
	/// <summary>
	/// fStartAngle is the bar's running angle, fNewAngle its target and fMoveSpeed its degrees per
	/// step.
	/// </summary>
	float fStartAngle;
	float fNewAngle;
	float fMoveSpeed;
	
	FishOneTouchWaveShakeValue data;
	
	bool bHide;
	
	void Awake()
	{
		shared = this;
		
		
		panel = PlayObjectPanel.CreatePanel(GUIStageCustum.shared);
		panel.SetPosition( new Vector2(480,380) );
		panel.UpdateAniMatrix();
		
		panelEffect = PlayObjectPanel.CreatePanel(panel);
		SpritePlay.CreateSpritePlay( panelEffect, BF2FilePath.HUD+"UI_HEADSHAKE_GAGE.ISP", 1 );
		panelControl = PlayObjectPanel.CreatePanel(panelEffect);
		panelControl.SetPosition(-1,-2);
		aniControlBar = AnimationPlay.CreateAnimationPlay( panelEffect, BF2FilePath.HUD+"UI_HEADSHAKE_GAGE.ANI", 1 );
		SpritePlay.CreateSpritePlay( panelEffect, BF2FilePath.HUD+"UI_HEADSHAKE_GAGE.ISP", 0 );
		
		aniIndicator = AnimationPlay.CreateAnimationPlay( panelEffect, BF2FilePath.HUD+"UI_HEADSHAKE_GAGE.ANI", 6 );
		
		
		panel.gameObject.SetActive(false);
		enabled = false;
	}
	
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch)
	{
		// During the start delay, touches are claimed but do nothing.
		if( fStartDelay>0 ) return true;
		
		TouchMove(vLTPos, touch);
		
		return true;
	}
	
	bool CheckControlDegree()
	{
		if( activeFingerId==-1 ) return false;
		
		// Success requires the touch to lead the bar by [0,45) at size level 15, or by [0,90) at
		// size level 25. Any other size level never succeeds.
		bool bSuccess = fTouchDegree - fAngle >= 0 &&
						( (data.sizeLevel == 15 && fTouchDegree - fAngle < 45) ||				//flag. 머리흔들기 한번의 마우스 움직임 허용치
						  (data.sizeLevel == 25 && fTouchDegree - fAngle < 90) );
		if( bSuccess ) return true;

		// A second test with 360 added handles the wrap-around. For example, with the bar at 350
		// and the touch at 10, 10−350 fails, but 370−350=20 passes at size 15. The field is
		// restored afterwards.
		fTouchDegree += 360f;
		bSuccess = fTouchDegree - fAngle >= 0 &&
					( (data.sizeLevel == 15 && fTouchDegree - fAngle < 45) ||				//flag. 머리흔들기 한번의 마우스 움직임 허용치
					  (data.sizeLevel == 25 && fTouchDegree - fAngle < 90) );
		
		fTouchDegree -= 360f;
		return bSuccess;
	}
	
	void CheckControl()
	{
		if( CheckControlDegree() ) {
			bBadControl = false;
			bBadDecideWaiting = false;
			fFailedTime = 0;
			// The CurrAniIdx check avoids restarting the success animations on every step.
			if( data.sizeLevel == 15 )
			{
				if( aniControlBar.CurrAniIdx != 5 )
				{
					aniControlBar.SetAnimation(5);
					aniIndicator.SetAnimation(6);
				}
			}
			else
			{
				if( aniControlBar.CurrAniIdx != 4 )
				{
					aniControlBar.SetAnimation(4);
					aniIndicator.SetAnimation(6);
				}
			}
		}
		else {
			SetBadControl();
		}
	}
	

	
	public void TouchMove(Vector2 vLTPos, BF2Touch touch)
	{
		if(activeFingerId==-1) {
			activeFingerId=touch.fingerId;
		}
		if(activeFingerId!=touch.fingerId) return;
		
		Vector2 vCenter = panelControl.GetWorldPosition();
		Vector2 vSur = (touch.GetLTScreenPositionRate() - vCenter).normalized;
		// Touches within 10 units of the centre are skipped and keep the previous angle.
		if( (touch.GetLTScreenPositionRate() - vCenter).magnitude < 10 ) return;
		
		fTouchDegree = BF2Math.GetAngle(vSur);
		
		CheckControl();
		
		aniIndicator.gameObject.SetActive(true);
		aniIndicator.SetRotate(-fTouchDegree);
		
	
		panel.UpdateAnimationRecursively();
	}

	
	public void TouchEnd(Vector2 vLTPos, BF2Touch touch)
	{
		// Lifting the tracked finger frees tracking. CheckControlDegree then fails until a new
		// finger moves.
		if(activeFingerId==touch.fingerId){
			activeFingerId=-1;
			SetBadControl();
		}
	}
	
	void SetBadControl()
	{
		bBadDecideWaiting = true;
		// Until the delay has built up, this only marks the failure as pending. After it, bad
		// control is confirmed and the failure animations (3 or 2, and 7) are set.
		if( fFailedTime < fFailedDecideTime ) return;
		
		bBadControl = true;
		if( data.sizeLevel == 15 )
			aniControlBar.SetAnimation(3);
		else
			aniControlBar.SetAnimation(2);
		
		if( aniIndicator.CurrAniIdx != 7 )
			aniIndicator.SetAnimation(7);
	}
	
	
	
	void FixedUpdate()
	{
		fStartDelay -= Time.deltaTime;
		if( fStartDelay > 0 ) return;
		
		fPlayTime += Time.deltaTime;
		
		if( bBadDecideWaiting ) fFailedTime += Time.deltaTime;

		// While the gap is larger than one step, the bar moves fMoveSpeed toward the target; for
		// example, 100 heading to 250 at speed 3 becomes 103. Otherwise the unwrapped start is
		// resynced to the wrapped fAngle, and a new target 120–179 degrees away is picked on
		// either side with equal odds.
		if( fStartAngle != fNewAngle &&
		    Mathf.Abs(fStartAngle - fNewAngle) > fMoveSpeed )
		{
			fStartAngle += ((fNewAngle-fStartAngle)/Mathf.Abs(fNewAngle-fStartAngle)) * fMoveSpeed;
			SetfAngle( fStartAngle );
			CheckControl();
		}
		else
		{
			fStartAngle = fAngle;
			if( Random.Range(0,100) < 50 )
				fNewAngle = fAngle + Random.Range(120,180);
			else
				fNewAngle = fAngle - Random.Range(120,180);
							//조종바 움직이는 회전 degree
			fMoveSpeed = data.movementDegree.GetfRandom();
		}
		
		
		if( actionResult != null ) {
			// Called every step after the delay, with true until failure is confirmed.
			actionResult( !bBadControl );
		}
	}
	
	void SetfAngle( float fAngle_ )
	{
		// A single wrap into [0,360), enough for inputs between −360 and 720.
		if( fAngle_ < 0 ) fAngle_ += 360;
		if( fAngle_ >= 360 ) fAngle_ -= 360;

		fAngle = fAngle_;
		aniControlBar.SetRotate(-fAngle_);
	}
	
	public void Show(int difficult, System.Action<bool> actionResult_)
	{
		// Presetting the timer makes the SetBadControl below confirm at once, so the game starts
		// in the failed state.
		fFailedTime = fFailedDecideTime;
		fPlayTime = 0;
		activeFingerId = -1;
		bHide = false;
		
		panel.gameObject.SetActive(true);
		actionResult = actionResult_;
			
		fStartDelay = 0.4f;
		
		// The panel grows from scale 0 to 0.8 while fading in over 0.3 s.
		panelEffect.SetScale(0);
		
		// difficult indexes one_touch_Shaking directly.
		data = FishDifficultInfo.shared.one_touch_Shaking[difficult];
		SetBadControl();

		fStartAngle = fNewAngle = Random.Range( 0, 360 );
		SetfAngle( fStartAngle );
		
		aniIndicator.gameObject.SetActive(false);
		
		panel.UpdateAnimationRecursively();
		PlayObjectTransitionColor.CreateTransitionFadeIn( panelEffect, 0.3f, PlayObjectTransitionEndDelegate_FadeIn );
		PlayObjectTransitionScale.CreateTransition( panelEffect,new Vector2(0.8f,0.8f), 0.3f, 1000 );
		
		enabled = true;
		
		// The reel is hidden only while FISHING, and Hide shows it again under the same check.
		if( ProAngler.shared.state == enANGLER_ACTION_STATE.FISHING )
			GUIFishingReel.shared.Hide();
		
		// The indicator starts at −90 with failure animation 7.
		aniIndicator.gameObject.SetActive(true);
		aniIndicator.SetRotate(-90);
		aniIndicator.SetAnimation(7);
	}
	
	void PlayObjectTransitionEndDelegate_FadeIn(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		InputControl.shared.ADD_DelegateMethod(TouchBegin, TouchMove, TouchEnd, 220, false, true);
	}
	
	void PlayObjectTransitionEndDelegate_Hide(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		panel.gameObject.SetActive(false);
	}
	
	public void Hide()
	{
		// bHide makes teardown run once per Show.
		if( bHide ) return;
		bHide = true;
		InputControl.shared.DEL_DelegateMethod(220);
		
		PlayObjectTransitionColor.CreateTransitionFadeOut( panelEffect, 0.3f, PlayObjectTransitionEndDelegate_Hide );
		PlayObjectTransitionScale.CreateTransition( panelEffect,new Vector2(0,0), 0.3f, 1000 );
		
		enabled = false;
			
		if( ProAngler.shared.state == enANGLER_ACTION_STATE.FISHING )
			GUIFishingReel.shared.Show();
	}
	
	void OnDestroy()
	{
		// During application quit the early return skips clearing shared and unregistering id 220.
		if(BF2Global.bOnApplicationQuit) return;

		shared = null;
		InputControl.shared.DEL_DelegateMethod(220);
	}
}
