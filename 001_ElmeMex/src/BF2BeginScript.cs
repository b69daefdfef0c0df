/*
 * Disables the stage camera on creation, then each fixed step waits until SEFacebook.shared is
 * enabled and ExpansionGoogleDownloader.bCompleted is set before loading INTRO_PLAY, quitting if
 * no level load starts.
 */
using System;
using UnityEngine;

public class BF2BeginScript : MonoBehaviour
{
	private AnimationPlay				aniToby;
	private SpritePlay					sprLoading;

	public UnityEngine.Object[]			assets	= null;
	
	private		void	Awake()
	{
		// 만들어지자마자 꺼준다
		StageCamera.shared.camera.enabled = false;
	}

	private		void	Start()
	{}
	
	private		void	FixedUpdate()
	{
		if (SEFacebook.shared.enabled == true && ExpansionGoogleDownloader.bCompleted)
		{
			Application.LoadLevel ( "INTRO_PLAY" );
			
			if( Application.isLoadingLevel == false )
			{
				Debug.Log( "LoadNextScene Failed" );
				Application.Quit();
			}
		}

	}
}
