/*
 * Runs a one-off Toby event in which an animated character waits, appears, swims toward the lure
 * and steals when it touches it. Create builds the GameObject, and Awake chooses the animation
 * file and the starting clip. FixedUpdate handles the idle delay, the scaling, the swimming and
 * the hit test. SetState switches visuals and side effects, and PlayEndDelegate moves from the
 * intro clip to swimming or destroys the object after an exit clip. This class never sets OUT,
 * STEALING_FAIL or STEALING_SUCCESS itself; those arrive through the public SetState.
 */
using UnityEngine;


public class StageTobySteal : MonoBehaviour
{
	public static StageTobySteal shared = null;
	
	AnimationPlay toby;

	public enTOBY_STEAL_STATE state;

	/// <summary>
	/// Seconds before the character switches from IDLE to COME. Once it reaches zero it is never
	/// counted down again.
	/// </summary>
	float fStayIdleTime = 3.0f;
	
	/// <summary>
	/// Removes the animation and then the whole GameObject through shared, which Awake set to this
	/// instance.
	/// </summary>
	void Hide()
	{
		toby.Destroy();
		DestroyImmediate(shared.gameObject);
	}

	public static void Create()
	{
		// AddComponent runs Awake immediately, so shared is set as soon as Create returns.
		GameObject go = new GameObject("StageTobySteal");		
		go.AddComponent<StageTobySteal>();
	}

	void Awake()
	{
		shared = this;

		BF2Stage_Map_Layer layer = BF2Stage.shared.GetCurrentMap().GetStageMapLayer(BF2STAGE_LAYER.C);		
		string aniTobyFileName = BF2FilePath.MINIGAME + "MINI_TOBY.ANI";
		if(StageManager.shared.tableStage.UITheme  == (uint)enBACKGROUND_MODE.PRESENTATION) {
			aniTobyFileName = BF2FilePath.MINIGAME + "MINI_TOBY_PRE.ANI";
		}
		// A lure y below the screen centre y picks clip 37, otherwise 34. The swim clips 39 and 36
		// follow the same rule.
		if(WellMadeFishingGut.shared.vLure.y < BF2Screen.center.y) {
			toby = AnimationPlay.CreateAnimationPlay(layer.stageTransform, aniTobyFileName, 37);
		} else {
			toby = AnimationPlay.CreateAnimationPlay(layer.stageTransform, aniTobyFileName, 34);
		}		
		toby.bEndAnimation = false;
		toby.SetMaxLoopCnt(1);
		toby.SetPosition(BF2Screen.center);
		// Stays hidden until COME activates it. PlayEndDelegate is how finished clips advance the
		// state.
		toby.gameObject.SetActive(false);
		toby.playEndDelegate = PlayEndDelegate;
		SetState(enTOBY_STEAL_STATE.IDLE);
	}
	
	public void PlayEndDelegate(PlayObjectBase obj)
	{
		// Intro clips 34 and 37 lead to swimming. Exit clips 35, 38 and 40 and steal clip 33 end
		// the event.
		if(toby.CurrAniIdx == 34 || toby.CurrAniIdx == 37) {
			SetState(enTOBY_STEAL_STATE.SWIM);	
		}
		
		if(toby.CurrAniIdx == 35 || toby.CurrAniIdx == 38 || toby.CurrAniIdx == 40 || toby.CurrAniIdx == 33) {
			Hide();
		}
	}	
		
	void FixedUpdate()
	{		
		// Scale is 0.5 + (1 − 2·power)·0.5. A power of 0 gives 1.0, and 0.25 gives 0.75.
		float fPower = CELL_CASTING_POWER.GetCastingPower(toby.GetPosition()).y;
		float fTemp = 1.0f - fPower * 2.0f; 
		float fScale = 0.5f + fTemp * 0.5f;

		toby.SetScale(fScale);
		
		if(fStayIdleTime > 0.0f) {
			fStayIdleTime -= Time.deltaTime;
			if(fStayIdleTime <= 0.0f) {
				SetState(enTOBY_STEAL_STATE.COME);		
			}
		}
		
		if(state == enTOBY_STEAL_STATE.SWIM) {
			// Moves a fixed 0.6 units toward the lure every physics step.
			toby.SetPosition(toby.GetPosition() + (WellMadeFishingGut.shared.vLure - toby.GetPosition()).normalized * 0.6f);
			
			int aniComeIdx = 0;
			if(WellMadeFishingGut.shared.vLure.y < BF2Screen.center.y) {
				aniComeIdx = 39;
			} else {
				aniComeIdx = 36;
			}
			// The swim clip is reset only when the lure changes screen half, so the playing clip
			// is not restarted every step.
			if(toby.CurrAniIdx != aniComeIdx) {
				toby.SetAnimation(aniComeIdx);	
				toby.bEndAnimation = false;
				toby.SetMaxLoopCnt(0);
			}
			// No steal is checked while the fish is head-shaking. Otherwise the lure is converted
			// into the layer's local space before the hit test.
			if(SmartFish.shared.state != enSMART_FISH_ACTION_STATE.HEAD_SHAKE) {
				BF2Stage_Map_Layer layer = BF2Stage.shared.GetCurrentMap().GetStageMapLayer(BF2STAGE_LAYER.C);
				Vector2 vRectLocalPos = layer.stageTransform.aniMatrix.MultiplyVector2(WellMadeFishingGut.shared.vLure);
				if(toby.checkBoundaryRectWithPoint(vRectLocalPos)) {
					SetState(enTOBY_STEAL_STATE.STEALING);			
					toby.gameObject.SetActive(false);
				}
			}
		}
	}
	
    public void SetState(enTOBY_STEAL_STATE state_)
    {		
		// Setting the current state again does nothing, so entry effects never repeat.
		if(state == state_) {
			return;
		}		
		state = state_;		
		switch(state) {
		case enTOBY_STEAL_STATE.SWIM:
			{
				ProAngler.shared.aniExclamation.gameObject.SetActive(true);
				ProAngler.shared.aniExclamation.bEndAnimation = false;	
				ProAngler.shared.aniExclamation.SetAnimation(ProAngler.shared.aniExclamation.CurrAniIdx);
				ProAngler.shared.aniExclamation.SetMaxLoopCnt(1);
				if(ProAssistant.shared != null) {
					ProAssistant.shared.aniExclamation.gameObject.SetActive(true);
					ProAssistant.shared.aniExclamation.bEndAnimation = false;
					ProAssistant.shared.aniExclamation.SetAnimation(ProAssistant.shared.aniExclamation.CurrAniIdx);	
					ProAssistant.shared.aniExclamation.SetMaxLoopCnt(1);
					ProAssistant.HideSpeech();
					if(StageManager.shared.assistant == enASSISTANT.AL) {
						ProAssistant.Speech(407500040);							
					} else {
						ProAssistant.Speech(407500041);	
					}
				}
			} 
			break;
		case enTOBY_STEAL_STATE.STEALING:
			{
				WellMadeFishingGut.shared.AddTension(0.3f);
				toby.gameObject.SetActive(false);
				SESoundManager.shared.PlayClip(enSoundType.NPC, 30);
			}
			break;
		case enTOBY_STEAL_STATE.COME:
			{
				toby.gameObject.SetActive(true);	
			}
			break;
		case enTOBY_STEAL_STATE.OUT:
			{
				toby.gameObject.SetActive(true);	
				// The exit clip depends on the current clip: 36 or 34 leads to 35, and any other
				// clip leads to 38.
				if(toby.CurrAniIdx == 36 || toby.CurrAniIdx == 34) {
					toby.SetAnimation(35);	
				} else {
					toby.SetAnimation(38);	
				}
				toby.bEndAnimation = false;
				toby.SetMaxLoopCnt(1);
				
				if(GUIStageSinglePoint.shared != null) {
					GUIStageSinglePoint.shared.CreateBigBonusEffect(PlaySinglePointInfo.shared.tobyOut_Bonus, toby.GetWorldPosition());				
				}
			}
			break;
		case enTOBY_STEAL_STATE.STEALING_FAIL:
            {
                // Disabling the component stops FixedUpdate, so scaling and swimming no longer
                // move the character while the fail clip plays.
                this.enabled = false;
			    toby.SetActiavteWithDelay(0.03f);
                toby.SetPosition(WellMadeFishingGut.shared.vLure);
                Vector2 vScale = toby.GetScale();
                toby.SetScale(Mathf.Abs(vScale.x), Mathf.Abs(vScale.y));
                toby.SetAnimation(40);	
                toby.UpdateAnimationRecursively();	
			    toby.bEndAnimation = false;
			    toby.SetMaxLoopCnt(1);
			
			    if(GUIStageSinglePoint.shared != null) {
				    GUIStageSinglePoint.shared.CreateBigBonusEffect(PlaySinglePointInfo.shared.tobyOut_Bonus, toby.GetWorldPosition());	
				    FishingSilhouetteAni.shared.SetNormal();
			    }
            }
			break;
		case enTOBY_STEAL_STATE.STEALING_SUCCESS:
			{	
				toby.gameObject.SetActive(true);		
				toby.SetPosition(WellMadeFishingGut.shared.vLure);
				toby.SetAnimation(33);	
				toby.bEndAnimation = false;
				toby.SetMaxLoopCnt(1);
			}
			break;		
		}
	}
	
	/// <summary>
	/// During application quit, shared is kept.
	/// </summary>
	void OnDestroy()
	{
		if(BF2Global.bOnApplicationQuit) {
			return;
		}		
		shared = null;
	}	
}
