/*
 * Creates the blue hole opening animation on the current map, holding waves high and input outside
 * dialogs blocked while it plays. When it ends, the animation and this component are destroyed.
 */
using UnityEngine;

public class WorldMap_Opening_BlueHole : MonoBehaviour {
	AnimationPlay aniOpening = null;
	// Use this for initialization
	void Awake () {
		aniOpening =  AnimationPlay.CreateAnimationPlay( BF2Stage.shared.GetCurrentMap().stageTransform, BF2FilePath.WORLDMAP+"PRESENT/WORLDMAP_BLUEHOLE_OPEN.ANI", 0);
		aniOpening.playEndDelegate = PlayEndDelegate;
		
		WorldMapManager.shared.SetWaveEffect( 99999f);
		InputControl.shared.InputDisableExceptDialog();
	}
	
	void PlayEndDelegate( PlayObjectBase obj)
	{
		WorldMapManager.shared.SetWaveEffect( 0.0f);
		aniOpening.Destroy();
		Destroy(this);
	}
	
	void OnDestroy()
	{
		if( true == BF2Global.bOnApplicationQuit) {
			return;
		}
		
		// Except during application quit, teardown re-enables input, saves the opening as seen,
		// and creates the follow-up world map animation after the opening animation is gone.
		InputControl.shared.InputEnableExceptDialog();
		UserStageInfo.shared.theme1_CustumInfo.bBlueHoleOpening = true;
		UserStageInfo.shared.SaveToLocal();
		
		AnimationPlay.CreateAnimationPlay( BF2Stage.shared.GetCurrentMap().stageTransform, BF2FilePath.WORLDMAP + "PRESENT/WORLDMAP_301010080_0.ANI", 0);
	}
}
