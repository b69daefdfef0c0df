/*
 * Plays a boss-fish animation at a random spot together with a light animation on the current
 * stage map. Awake creates both hidden and inserts them into layers B2 and F1, so BF2Stage.shared
 * and its map must exist first. Show plays the fish once and turns the light on; the end callbacks
 * hide the fish and switch the light from clip 7 to clip 0.
 */
using UnityEngine;

public class StageBossFishEvent : MonoBehaviour 
{
	public static StageBossFishEvent shared;
	
	protected internal AnimationPlay aniBossFish;
	protected internal AnimationPlay aniLight;
	
	void Awake()
	{
		shared = this;	
		
		aniBossFish = AnimationPlay.CreateAnimationPlay(BF2FilePath.MINIGAME +  "MINI_BOSS_FISH.ANI");
		aniBossFish.playEndDelegate = PlayEndDelegate;
		
		aniBossFish.gameObject.SetActive (false);
		
		aniLight = AnimationPlay.CreateAnimationPlay (BF2FilePath.LOCALMAP + "LOCAL_09_CAVE/LOCAL_09_CAVE.ANI", 7);
		aniLight.playEndDelegate = PlayEndDelegate_Light;
		aniLight.SetPosition (BF2Screen.center);
		aniLight.SetMaxLoopCnt (1);
		aniLight.gameObject.SetActive (false);
	
		BF2Stage.shared.GetCurrentMap().InsertCustumObjectToLast(BF2STAGE_LAYER.B2, aniBossFish);
		BF2Stage.shared.GetCurrentMap().InsertCustumObjectToLast(BF2STAGE_LAYER.F1, aniLight);
		
	}
	
	public void PlayEndDelegate_Light( PlayObjectBase obj )
	{
		// Only the end of clip 7 switches to clip 0 with loop count 0; Show never resets the
		// light, so later calls keep clip 0.
		if( aniLight.CurrAniIdx == 7 )
		{
			aniLight.SetAnimation( 0 );
			aniLight.bEndAnimation = false;
			aniLight.SetMaxLoopCnt (0);
		}
	}
	
	public void PlayEndDelegate( PlayObjectBase obj )
	{
		aniBossFish.gameObject.SetActive (false);
	}
	
	public void Show()
	{
		Vector2[] pos = 
		{
				new Vector2( 600, 290 ),	new Vector2( 350, 380 ),	new Vector2( 640, 380 )
		};
		
		// Random.Range with int bounds excludes the maximum, so one of the three positions and
		// clip 0 or 1 is picked.
		aniBossFish.SetPosition(pos[Random.Range (0, 3 )]);
		aniBossFish.SetAnimation (Random.Range (0, 2));
		aniBossFish.bEndAnimation = false;
		aniBossFish.SetMaxLoopCnt (1);
		aniBossFish.gameObject.SetActive(true);
			
		aniLight.gameObject.SetActive (true);
	}
	
	void OnDestroy()
	{
		shared = null;
	}
}
