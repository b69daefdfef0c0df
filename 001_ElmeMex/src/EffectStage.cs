/*
 * On Awake, adds the effect components that fit the current stage. Every stage gets the timing
 * effect, and all but the shark minigame get water splash. Minigames add the shark or tube effect
 * by type, plus the casting target. Normal stages get the casting target and both fish-group
 * effects. AddComponent runs each component's Awake at once, so their singletons exist when this
 * returns.
 */
using UnityEngine;


public class EffectStage : MonoBehaviour {
	public EffectStage ()
	{
		
	}
	
	void Awake ()
	{
		this.gameObject.AddComponent <EffectTimingEffect> ();
		if (StageManager.shared.minigameType != enMINIGAME_TYPE.SHARK)
			this.gameObject.AddComponent <EffectWaterSplash> ();
		if (StageManager.shared.bMinigame) {
			if (StageManager.shared.minigameType == enMINIGAME_TYPE.SHARK)
					this.gameObject.AddComponent <EffectMinigameShark> ();
			if (StageManager.shared.minigameType == enMINIGAME_TYPE.CASTING)
					this.gameObject.AddComponent <EffectTube> ();
				
			this.gameObject.AddComponent <EffectCastingTarget> ();
		} else {
			this.gameObject.AddComponent <EffectCastingTarget> ();
			this.gameObject.AddComponent <EffectFishGroup>();
			this.gameObject.AddComponent <EffectBonusFishGroup>();
		}
	}
	
	void Update ()
	{
		
	}
}
