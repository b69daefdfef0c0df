/*
 * Runs the intro scene: it plays the logo animation once, starts the play-object root, seeds
 * Unity's random generator and starts a login check. When the animation ends, its end callback
 * moves on to the main title scene. The first FixedUpdate tick turns on the stage camera and
 * blacks out the main camera's background.
 */
using UnityEngine;

public class IntroManager : MonoBehaviour
{
	public static IntroManager shared;

	AsyncOperation			asyncOperator;
	bool								bFirstCall	= true;

	void	Awake()
	{
		shared = this;
	}

	void	Start()
	{
		AnimationPlay	anim	= AnimationPlay.CreateAnimationPlay( PlayObjectRoot.shared, BF2FilePath.BUILTIN + @"INTRO/LOGO_TITLE_WHITE.ANI", 0 );
		anim.playEndDelegate	= PlayEndDelegate;
		anim.SetPosition( 480.0f, 320.0f );
		// With a loop limit of one, the animation ends after a single pass, so PlayEndDelegate
		// runs once.
		anim.SetMaxLoopCnt(1);

		PlayObjectRoot.shared.FixedPlay();
		PlayObjectRoot.shared.FixedUpdate();

		PlayObjectRoot.shared.enabled		= true;
		
		// Casting the ticks to int keeps only the low 32 bits, so the seed differs on every
		// launch.
		UnityEngine.Random.seed = (int)SEDateTime.UtcNow.Ticks;

		GUIGlobalLoginCheck.LoginCheck(null, true);
	}
	
	void FixedUpdate()
	{
		if( bFirstCall )
		{
			StageCamera.shared.camera.enabled	= true;

			Camera.main.backgroundColor				= Color.black;

			bFirstCall												= false;
		}
	}

	public void PlayEndDelegate(PlayObjectBase obj)
	{
		BF2SceneLevel.shared.GotoNextScene(SCENE_LEVEL_NAME.MAIN_TITLE);
	}

	void	OnDestroy()
	{
		shared	= null;
	}

}
