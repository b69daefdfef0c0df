/*
 * Takes a photo of another scene while the player keeps seeing a frozen image of the current
 * screen. MakeSnapshot creates the object, and its Awake at once captures the screen into tex,
 * mutes sound, blocks input, speeds up time and shows the capture with a waiting dialog. The asset
 * bundle callback either undoes all of that or moves to the target scene. FixedUpdate then waits
 * for loading to end and a random delay to pass, grabs the stage snapshot, requests the
 * PHOTO_TAKE_SHOT scene, and on arriving there restores settings and destroys itself.
 */
using UnityEngine;

public class PhotoStudioMakeSnapshot : MonoBehaviour
{
	public static PhotoStudioMakeSnapshot shared;
	
	private PlayObjectSingleRender pob_SingleRender;
	
	protected internal Texture textureSnapshot;
	
	private string strTargetScene;
	
	private float fBakBGMVolume;
	private float fBakEffectVolume;
	
	/// <summary>
	/// Static because the static callback clears it; FixedUpdate does nothing while it is true,
	/// that is, until the target scene has been permitted.
	/// </summary>
	private static bool bPrepare = true;
	
	private int bakCullingMask;
	
	private Texture2D tex;
	
	public static void MakeSnapshot( string targetScene )
	{
		GameObject go = new GameObject("PhotoStudioMakeSnapshot");
		// AddComponent runs Awake right away, so shared is set and the screen captured before the
		// asset check below can call back.
		go.AddComponent<PhotoStudioMakeSnapshot>().strTargetScene = targetScene;
		
		bPrepare = true;
		BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(
			new System.Action<bool>(MakeSnapShotPreapre), targetScene );
	}
	
	private static void MakeSnapShotPreapre( bool bPermit )
	{
		// Refused: the scene change is abandoned, so settings are restored here, and OnDestroy
		// turns input back on.
		if( bPermit == false )
		{
			shared.RestoreSettings();
			Destroy( shared.gameObject );
			return;
		}
		
		bPrepare = false;
		BF2SceneLevel.shared.GotoNextScene( shared.strTargetScene );
	}
	
	// Awake
	void Awake()
	{
		shared = this;
		
		// Keeps this component alive through GotoNextScene, since the waiting and snapshot happen
		// in the next scene.
		DontDestroyOnLoad(this);
		
		// Makes the load and the wait below pass about ten times faster in real time;
		// RestoreSettings sets it back to 1.
		Time.timeScale = 10f;
		InputControl.shared.InputDisable();
		
		// 기존 사운드를 얻어둔다.
		fBakBGMVolume = SettingInfo.shared.fBGMVolume;
		fBakEffectVolume = SettingInfo.shared.fEffectVolume;
		
		// 사운드를 끈다.
		SettingInfo.shared.fBGMVolume = 0;
		SettingInfo.shared.fEffectVolume = 0;
		
		// The main camera renders once into a temporary texture, which is made active so
		// ReadPixels copies it into tex; the camera and active target are then cleared before the
		// temporary texture is freed.
		RenderTexture tempRenderTexture = RenderTexture.GetTemporary(Screen.width, Screen.height, 16, RenderTextureFormat.ARGB32);
		Camera.main.targetTexture = tempRenderTexture;
		Camera.main.camera.DoClear();
		Camera.main.camera.Render();
		
		RenderTexture.active = tempRenderTexture;
		
		tex = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
		
		tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		tex.Apply();
		
		Camera.main.targetTexture = null;
		RenderTexture.active = null;
		DestroyImmediate(tempRenderTexture);
		
		// 사운드가 변경된 사항이 있다면 업데이트
		if( BGMScript.shared != null )
		{
			BGMScript.shared.ChangedSettingInfo();
		}
		
		// 찍은 이미지를 화면에 표시한다.
		bakCullingMask = StageCamera.shared.camera.cullingMask;
		// Hiding the live stage leaves only the captured image, drawn at 960 by 640 centred on
		// 480, 320.
		StageCamera.shared.camera.cullingMask = 0;
		
		// Starting from 2, the delay ends up between 2 and 4 seconds of scaled game time.
		fWaitingTime += Random.Range( 0f, 2f );
		
		pob_SingleRender = gameObject.AddComponent<PlayObjectSingleRender>();
		SpritePlay sp = SpritePlay.CreateEntireImage(pob_SingleRender);
		sp.renderer.material.mainTexture = tex;
		sp.SetScalePixel(960, 640);
		sp.SetPosition(480, 320);
		sp.SetColor(Color.white);
		
		GUIGlobalWaiting.Create( 409020060, pob_SingleRender );
	}
	
	// OnLevelWasLoaded
	void OnLevelWasLoaded()
	{
	}
	
	// FixedUpdate
	void FixedUpdate()
	{
		if( FloatZoomCamera.shared != null )
		{
			FloatZoomCamera.shared.camera.cullingMask = 0;
		}
		
		if( bPrepare == false )
		{
			// Acts only after loading has finished; the first branch handles the target scene, the
			// second the take-shot scene that follows.
			if( LoadingManager.shared == null )
			{
				if( BF2SceneLevel.shared.CurrentScene.Contains( strTargetScene ) == true )
				{
					if( fTime < fWaitingTime )
					{
						fTime += Time.deltaTime;
						if( fTime >= fWaitingTime )
						{
							// The stage is shown only for the snapshot grab and hidden again right
							// after, so the frozen image stays on screen until the next scene.
							StageCamera.shared.camera.cullingMask = bakCullingMask;
							
							// 사진 스냅샷 준비
							PrepareSnapShot();
							
							textureSnapshot = BF2Stage.shared.GetCurrentMap().stageTransform.GetSnapshotTexture();
							
							StageCamera.shared.camera.cullingMask = 0;
							
							BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(
								SCENE_LEVEL_NAME.PHOTO_TAKE_SHOT );
						}
					}
				}
				// 촬영한 사진으로 간다.
				else if( BF2SceneLevel.shared.CurrentScene.Contains( SCENE_LEVEL_NAME.PHOTO_TAKE_SHOT ) == true )
				{
					// The snapshot has been taken and the take-shot scene is current, so the
					// temporary settings end here.
					RestoreSettings();
					
					DestroyImmediate( gameObject );
				}
			}
		}
	}
	
	// Undoes the volume, culling and time scale changes made for the snapshot.
	void RestoreSettings()
	{
		SettingInfo.shared.fBGMVolume = fBakBGMVolume;
		SettingInfo.shared.fEffectVolume = fBakEffectVolume;
		
		StageCamera.shared.camera.cullingMask = bakCullingMask;
		Time.timeScale = 1f;
		
		// 사운드가 변경된 사항이 있다면 업데이트
		if( BGMScript.shared != null )
		{
			BGMScript.shared.ChangedSettingInfo();
		}
	}
	
	// PrepareSnapShot
	void PrepareSnapShot()
	{
		// Only the world map needs its stage floats and the air balloon and shop buttons hidden
		// before the shot.
		if( strTargetScene == SCENE_LEVEL_NAME.WORLD_MAP )
		{
			foreach( AnimationPlay aniPlay in WorldMapSelect.shared.dicStageFloat.Values )
			{
				if( null == aniPlay )	continue;
				
				aniPlay.gameObject.SetActive( false );
			}
		
			GUIWorldMapWholeViewBtns.shared.play_AirBalloon.gameObject.SetActive( false );
			GUIWorldMapWholeViewBtns.shared.play_Shop.gameObject.SetActive( false );
		}
	}
	
	private float fTime = 0;
	private float fWaitingTime = 2f;
	
	// OnDestroy
	void OnDestroy()
	{
		shared = null;
		
		// The screen capture is owned by this object and freed with it.
		DestroyImmediate(tex);
		
		InputControl.shared.InputEnable();
	}
}
