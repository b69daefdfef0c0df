/*
 * Plays the opening animation once on the static aniAL, which must be assigned before this
 * component wakes, while waves are raised and input outside dialogs is blocked. When that
 * animation ends, it switches to the end animation, resets the waves, and destroys this component;
 * OnDestroy then re-enables input and saves that the opening was seen.
 */
using UnityEngine;

public class WorldMap_Opening_AL : MonoBehaviour {
	public static AnimationPlay aniAL = null;

	// Use this for initialization
	void Awake () {
		aniAL.SetAnimation( 1);
		aniAL.bEndAnimation = false;
		aniAL.playEndDelegate = new PlayEndDelegate(PlayEndDelegate);
		aniAL.SetMaxLoopCnt(1);
		
		WorldMapManager.shared.SetWaveEffect( 99999f);
		InputControl.shared.InputDisableExceptDialog();
	}
	
	
	
	void PlayEndDelegate( PlayObjectBase obj)
	{
		if( aniAL == obj)
		{
			aniAL.SetAnimation( 3);
			aniAL.bEndAnimation = true;
			WorldMapManager.shared.SetWaveEffect( 0);
			
			Destroy(this);
		}
	}
	
	void OnDestroy()
	{
		if( true == BF2Global.bOnApplicationQuit) {
			return;
		}
		
		InputControl.shared.InputEnableExceptDialog();
		UserStageInfo.shared.theme1_CustumInfo.bAL_Opening = true;
		UserStageInfo.shared.SaveToLocal();
	}
}
