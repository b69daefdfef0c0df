/*
 * Runs the throw of the long-cast minigame. Entering the state starts a one-shot cast animation. A
 * custom animation event then fixes the throw distance and launches the line with a camera focus.
 * Once the cast animation has ended and the line is waiting, a float animation is spawned at the
 * float's position. When that animation finishes, the farthest throw so far keeps its float on
 * screen, and the record GUI sends the angler either back to STAND or on to MINIGAME_END.
 * fExpect_Distance carries each throw's distance from EventOccur to FixedUpdate and to the end
 * delegate.
 */
using UnityEngine;

public class AnglerActionCasting_LongCast : AnglerActionBase 
{
	public SERect rcFocusRect;
	/// <summary>
	/// Distance of the throw whose float stays on screen; a later throw replaces it only when
	/// strictly farther, so ties keep the older float.
	/// </summary>
	public float fBest_Distance;
	public float fExpect_Distance;
	/// <summary>
	/// Float kept for the farthest throw; it is owned here and destroyed when a farther throw takes
	/// its place.
	/// </summary>
	public AnimationPlay aniTobyFloat_Best;
	/// <summary>
	/// Float of the current throw; while it is non-null, FixedUpdate spawns no other.
	/// </summary>
	public AnimationPlay aniTobyFloat_Curr;
	public AnglerActionCasting_LongCast(ProAngler proAngler_) : base(proAngler_) {
	}
	
	public override enANGLER_ACTION_STATE GetState()
    {
        return enANGLER_ACTION_STATE.CASTING_LONGCAST;
    }
	public void PlayEndDelegate_TobyFloat(PlayObjectBase obj)
	{
		// End callbacks from any other animation are ignored.
		if( obj == aniTobyFloat_Curr ){
			
			//ずっと見えるままの場合、残り続けてしまう
			if( aniTobyFloat_Best == null || fBest_Distance < fExpect_Distance ){
				if( aniTobyFloat_Best != null ){
					aniTobyFloat_Best.Destroy();
					aniTobyFloat_Best = null;
				}
				fBest_Distance = fExpect_Distance;
				aniTobyFloat_Best = aniTobyFloat_Curr;
				// Clearing the delegate stops the promoted float from calling back here after it
				// switches to its lasting animation.
				aniTobyFloat_Best.playEndDelegate = null;
				aniTobyFloat_Best.SetAnimation(29);
				aniTobyFloat_Best.bEndAnimation = false;
				aniTobyFloat_Best.SetMaxLoopCnt(0);
				aniTobyFloat_Curr = null;
			}else{
				aniTobyFloat_Curr.Destroy();
				aniTobyFloat_Curr = null;
			}
			
			// More throws remaining returns the angler to STAND with the cast button ready;
			// otherwise the length and record displays fade and the result screen is shown.
			if( GUIStageMinigameLongCast_CastingRecord.shared.bGoToNext() ){
				GUICastingButton.shared.SetState(enCASTING_BUTTON_STATE.CAST_IN);
				ProAngler.shared.SetState(enANGLER_ACTION_STATE.STAND);
				GUIStageMinigameLongCast_CastingLength.shared.SetLengthZero();
			}else{
				GUIStageMinigameLongCast_CastingRecord.shared.FadeOut();
				GUIStageMinigameLongCast_CastingLength.shared.FadeOut();
				GUIStageMinigameLongCastResult.shared.Show();
				ProAngler.shared.SetState(enANGLER_ACTION_STATE.MINIGAME_END);
			}
			
			// Both branches reset the gut to NONE, so FixedUpdate's WAITING check cannot spawn a
			// second float for this throw.
			WellMadeFishingGut.shared.SetState(enFISHING_GUT_STATE.NONE);
			return;
		}
	}
    public override void FixedUpdate()
    {
		// A float spawns only when the cast animation has ended, the line is WAITING and no float
		// exists yet for this throw.
		if( proAngler.GetAnimationPlay().bEndAnimation == true 
		 && WellMadeFishingGut.shared.state == enFISHING_GUT_STATE.WAITING
		 && aniTobyFloat_Curr == null
		){
			float fTempLength = BF2Math.LocalizeLengthForFeet(fExpect_Distance);
			// Records the distance set by this cast's custom event.
			GUIStageMinigameLongCast_CastingRecord.shared.SetRecord(fExpect_Distance);
			GUIStageMinigameLongCast_CastingLength.shared.UpdateLength();
			FishingFloatAni.shared.Hide();
			
			// The new float takes the place of the FishingFloatAni float, at its position and
			// scale. It plays a single loop and reports its end to PlayEndDelegate_TobyFloat.
			aniTobyFloat_Curr = AnimationPlay.CreateAnimationPlay(BF2FilePath.MINIGAME + "MINI_TOBY.ANI",30);
			BF2Stage.shared.GetCurrentMap().InsertCustumObjectToLast(BF2STAGE_LAYER.B0_5,aniTobyFloat_Curr);
			aniTobyFloat_Curr.SetTRS(FishingFloatAni.shared.GetPosition(),180,FishingFloatAni.shared.GetScale());
			aniTobyFloat_Curr.playEndDelegate = this.PlayEndDelegate_TobyFloat;
			aniTobyFloat_Curr.SetMaxLoopCnt(1);
			aniTobyFloat_Curr.UpdateAnimationRecursively();
			
		}
    }
    public override void StateOn(enANGLER_ACTION_STATE prevState)
    {
		AnglerActionCastingPrepare_LongCast actionCasting_LongCastPrepare = proAngler.actions[12] as AnglerActionCastingPrepare_LongCast;
		// The horizontal position of the casting point picks the slow or the fast cast animation,
		// with half of the 960-pixel screen width as the split.
		if( actionCasting_LongCastPrepare.vCastingPoint.x < BF2Global.ScreenW*0.5f ){
			proAngler.SetAnimation(enANGLER_ANI.LONGCAST_CASTING_SLOW);
		}else{
			proAngler.SetAnimation(enANGLER_ANI.LONGCAST_CASTING_FAST);
		}
		// Playing once with the end flag cleared lets FixedUpdate detect when the cast has
		// finished.
		proAngler.GetAnimationPlay().bEndAnimation = false;
		proAngler.GetAnimationPlay().SetMaxLoopCnt(1);
		StageVibrate.shared.VibrateScratch(1.5f);
    }
    public override void StateOff(enANGLER_ACTION_STATE newState)
    {
    }
    public override void EventOccur(AnimationEventBase eventBase)
    {
        if (eventBase.GetEventType() == enANI_EVENT_TYPE.CUSTUM)
        {
			AnimationEventCustum eventCustum = eventBase as AnimationEventCustum;
			switch( eventCustum.custumData1 ){
				case 1:{
					AnglerActionCastingPrepare_LongCast actionCasting_LongCastPrepare = proAngler.actions[12] as AnglerActionCastingPrepare_LongCast;
					Vector2 vCastingPoint = actionCasting_LongCastPrepare.vCastingPoint;
					fExpect_Distance = CELL_SIZE.GetFeetLengthFromLB(vCastingPoint);
					// Distances above 262 are replaced by a weighted random band: rnd 0–79 gives
					// 262–275, 80–95 gives 275–285, 96–98 gives 285–291, and 99 gives 291–295.27.
					// E.g. rnd 97: 97−80=17, which is not below 16; 17−16=1, below 3, so the band
					// is 285–291.
					if( fExpect_Distance > 262.0f ){
						int rnd = UnityEngine.Random.Range(0,100);
						if( rnd < 80 ){
							fExpect_Distance = Random.Range(262.0f,275.0f);
						}else{
							rnd -= 80;
							if( rnd < 16 ){
								fExpect_Distance = Random.Range(275.0f,285.0f);
							}else{
								rnd -= 16;
								if( rnd < 3 ){
									fExpect_Distance = Random.Range(285.0f,291.0f);
								}else{
									fExpect_Distance = Random.Range(291.0f,295.27f);
								}
							}
						}
					}
					
					WellMadeFishingGut.shared.DoCasting(vCastingPoint);
					
					{//focusRect
						Vector2 vFocusPoint = BF2Screen.FlipY(vCastingPoint);
						// Measured in flipped coordinates, the point is pushed out to a 3:2 ratio
						// by raising the coordinate that is short of it. E.g. (300, 300): 100 <
						// 150, so x becomes 450.
						if( vFocusPoint.x/3.0f < vFocusPoint.y/2.0f ){
							vFocusPoint.x = vFocusPoint.y/2.0f*3.0f;
						}else{
							vFocusPoint.y = vFocusPoint.x/3.0f*2.0f;
						}
						vFocusPoint = BF2Screen.FlipY(vFocusPoint);
						float fFocusRight = 120.0f;
						float fFocusTop = 80.0f;
						
						// The rect runs from the left edge to 120 past the point, and from 80
						// above it down to 640, then is clamped to 0 at the top and 960 at the
						// right.
						rcFocusRect = new SERect(0.0f,vFocusPoint.y-fFocusTop,vFocusPoint.x+fFocusRight,640.0f);
						
						if( rcFocusRect.top < 0 ){
							rcFocusRect.top = 0;
						}
						if( rcFocusRect.right > 960 ){
							rcFocusRect.right = 960;
						}
						BF2Stage.shared.GetCurrentMap().stageTransform.FocusRect(rcFocusRect,-1000,1.5f);
					}
					
					FishingFloatAni.shared.SetThrow();
					
				}break;
			}
            
        }
    }
    public override void PlayEnd()
    {
    }
    public override void FishingGutStateChange(enFISHING_GUT_STATE prevState, enFISHING_GUT_STATE newState)
    {
    }
	
}
