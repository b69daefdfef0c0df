/*
 * Shows the captured photo as a printout and offers sharing it, saving it to the album, retaking
 * it or going back. Print takes ownership of the texture and maps it onto track 0 of the printing
 * animation. It then opens the panel, restarts the flash and print animations, stops the camera
 * stream and asks the Android plugin to play a shutter sound. Touches are taken only while the
 * panel is active and aniPrint.bEndAnimation is true, and the retake button also needs
 * bShutterEffectEnd. Awake builds every element inside a hidden panel and registers touch and back
 * handlers under key 1003, which OnDestroy removes.
 */
using UnityEngine;


public class GUIPhotoTakeShotPrint : MonoBehaviour {
	public static GUIPhotoTakeShotPrint shared = null;
	
	PlayObjectPanel panel;
	SETextMesh_Play textNotice;
	SpritePlay		sprBG;
	SpritePlay		sprWindowLayout;
	
	AnimationPlay aniPrint;
	
	SpritePlay		sprFacebook;
	SpritePlay		sprSaveToAlbum;
	SETextMesh_Play textRetryPhoto;
	
	AnimationPlay	aniCamera;
	SpritePlay		sprBack;
	
	AnimationPlay	aniFlash;
	
	/// <summary>
	/// This component owns the texture: Print and OnDestroy destroy the one held here, so a caller
	/// must not destroy a texture it has passed in.
	/// </summary>
	Texture2D		texPrint = null;
	
	public void Print(Texture2D texPrint_) {
		if(texPrint != null)
			DestroyImmediate(texPrint);
		texPrint = texPrint_;
		
		// A temporary mask sprite only lends its sprite data to track 0, and it is destroyed once
		// the track has been set up.
		SpritePlay tempSprPlay = SpritePlay.CreateMask();
		aniPrint.GetAniTrackSpritePlay(0).SetSpriteData(tempSprPlay.GetSpriteData());
		aniPrint.GetAniTrackSpritePlay(0).SetMotion(0);
		
		texPrint.filterMode = FilterMode.Bilinear;
		aniPrint.GetAniTrackSpritePlay(0).renderer.material.mainTexture = texPrint;
		// 160*3 gives -480 and 160*6 gives 960, so the photo is scaled to 960 by 640 pixels and
		// shifted by half of each side.
		aniPrint.GetAniTrackSpritePlay(0).SetPosition(-160f*3f, -320f);
		aniPrint.GetAniTrackSpritePlay(0).SetScalePixel(160f*6f, 320f*2f);
		tempSprPlay.Destroy();
		
		
		panel.gameObject.SetActive(true);
		
		aniPrint.SetFrameZero();
		// CheckInputEnable accepts touches while this is true, and PlayEndDelegate_Flash clears it
		// when the flash finishes.
		aniPrint.bEndAnimation = true;
		aniPrint.SetMaxLoopCnt(1);
		aniPrint.playEndDelegate = PlayEndDelegate_Print;
		
		aniFlash.SetFrameZero();
		aniFlash.bEndAnimation = false;
		aniFlash.SetMaxLoopCnt(1);
		aniFlash.playEndDelegate = PlayEndDelegate_Flash;
		aniFlash.gameObject.SetActive(true);
		
		// The live camera stays stopped while the print is shown, and the retake button plays it
		// again.
		if(WebCamStreamTexture.shared != null)
			WebCamStreamTexture.shared.Stop();
		
		using (AndroidJavaClass jc = new AndroidJavaClass("com.elmemex.support.UnitySupportPlugin") )
		{
			if(jc == null)
			{
				Debug.Log("com.elmemex.support.UnitySupportPlugin is null");
				// Without the plugin no shutter callback will come, so the retake button is
				// unlocked at once.
				bShutterEffectEnd = true;
			}
			else
			{
				bShutterEffectEnd = false;
				AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("instance");
				jo.Call("shootSound");
			}
		}		
	}
	
	/// <summary>
	/// Stays false from the plugin call until ShutterEffectEndFromPlugin runs, and the retake
	/// button waits for it.
	/// </summary>
	bool bShutterEffectEnd = false;
	void ShutterEffectEndFromPlugin(string temp) {
		bShutterEffectEnd = true;
	}
	
	void PlayEndDelegate_Flash(PlayObjectBase obj) {
		aniPrint.bEndAnimation = false;
		
		aniFlash.gameObject.SetActive(false);
	}
	
	void PlayEndDelegate_Print(PlayObjectBase obj) {
		
	}
	
	/// <summary>
	/// Grants achievement 701010100 only when it is not yet complete, so later confirmations change
	/// nothing.
	/// </summary>
	bool ResultSuccessConfirm() {
		
		if(UserAchievement.shared.GetAchievementState(701010100) != enACHIEVEMENT_STATE.COMPLETE)
		{
			UserAchievement.shared.SetComplete(701010100);
			GUIAchievementReward.shared.SetupReward(701010100);
		}
		return true;
	}
	
	void PublishPictureResult(bool bResult) {
		// The waiting overlay opened by the Facebook button stays up until the publish result
		// arrives here.
		GUIGlobalWaiting.Hide();
		
		if(bResult) {
			GUIGlobalDialog.Create_Confirm(ResultSuccessConfirm)
				.Show(409060060);
		}
		else {
			GUIGlobalDialog.Create_Confirm(null)
				.Show(409060070);
		}
	}
	
	bool BackPressed() {
		if( !CheckInputEnable() )
			return false;
        
		BF2Sound.PlayButtonPush();
		// The asset bundle check for the photo studio scene is the only action, and the key is
		// reported as handled.
		BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.PHOTO_STUDIO);
		
		return true;
	}
	
	bool CheckInputEnable() {
		if( !panel.gameObject.activeSelf)
			return false;
		
		if( !aniPrint.bEndAnimation )
			return false;
		
		return true;
	}
	
	/// <summary>
	/// Buttons are tested in the order Facebook, save, retake, back, and the first hit consumes the
	/// touch. texPrint is set whenever CheckInputEnable passes, because only Print opens the panel.
	/// </summary>
	public bool TouchBegin(Vector2 vLTPos, BF2Touch touch) {
		if( !CheckInputEnable() ) return false;

		if( sprFacebook.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()) ) {
			BF2Sound.PlayButtonPush();
			GUIGlobalWaiting.Create(409020080);
			BF2TableElementString eString = BF2Table.shared.GetElement_STRING(409020070);
			// The TSTORE market uses a different caption string.
			if(BF2Global.serviceMarket == enSERVICE_MARKET.TSTORE) {
				eString = BF2Table.shared.GetElement_STRING(409020075);
			}
			
			BF2FacebookHandler.shared.publishPicture(
				PublishPictureResult, 
				eString.GetString(), 
				texPrint.EncodeToPNG());
			return true;
		}
		
		// SaveToAlbum --
		if(sprSaveToAlbum.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()) ) {
			BF2Sound.PlayButtonPush();
			BF2FilePath.SaveToPhotoAlbum("BigFish2_Studio", texPrint);
			
			GUIGlobalDialog.Create_Confirm(null)
				.Show(409060080);
			
			return true;
		}
		
		// RetryPhoto --
		if(aniCamera.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate()) ) {
			BF2Sound.PlayButtonPush();
			
			// Before the shutter effect ends, a tap on retake only plays the sound, and the touch
			// is still consumed.
			if(bShutterEffectEnd) {
				panel.gameObject.SetActive(false);
				
				if(WebCamStreamTexture.shared != null)
					WebCamStreamTexture.shared.Play();
				
				// Shows the preview and button panels again so that another shot can be taken.
				GUIPhotoTakeShotPreview.shared.panel.gameObject.SetActive(true);
				GUIPhotoTakeShotBtns.shared.panel.gameObject.SetActive(true);
			}
			return true;
		}
		
		// Back Button
		if(sprBack.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate())) {
			BackPressed();
			return true;
		}
		return false;
	}
	
	void Awake() {
		shared = this;
		
		// Create All object
		sprBG = GUIPhotoStudioMain.CreatePhotoSprite(GUIPhotoTakeShotCustum.shared, enPHOTOSTUDIO_SPR.BG);
		sprBG.SetPosition(960/2, 640/2);
		sprBG.SetScale(10000, 10000);
		
		panel = PlayObjectPanel.CreatePanel(GUIPhotoTakeShotCustum.shared, "GUIPhotoTakeShotPrint");
		
		textNotice = SETextMesh_Play.CreateTextMeshPlay(panel, 409040340);
		textNotice.SetLeftCenterAlignment();
		textNotice.SetPosition( 48, 54 );
		
		sprWindowLayout = GUIPhotoStudioMain.CreatePhotoSprite(panel, enPHOTOSTUDIO_SPR.WINDOW_LAYOUT);
		sprWindowLayout.SetPosition(480f, 640f/2f-18f);
		
		sprFacebook = GUIPhotoStudioMain.CreatePhotoSprite(panel, enPHOTOSTUDIO_SPR.FACEBOOK);
		sprFacebook.SetPosition(676, 250f);
		sprFacebook.CreateText(409040350);
		sprFacebook.GetTextMesh_Play().SetLeftCenterAlignment();
		sprFacebook.GetTextMesh_Play().SetPosition(63, 0);
		
		sprSaveToAlbum = SpritePlay.CreateSpritePlay(panel, BF2FilePath.PHOTOSTUDIO + "MINI_PHOTOSTUDIO_SAVE.ISP");
		sprSaveToAlbum.SetPosition(676, 366f);
		sprSaveToAlbum.CreateText(409040355);
		sprSaveToAlbum.GetTextMesh_Play().SetLeftCenterAlignment();
		sprSaveToAlbum.GetTextMesh_Play().SetPosition(63, 0);
		
		textRetryPhoto = SETextMesh_Play.CreateTextMeshPlay(panel, 409040360);
		textRetryPhoto.SetLeftCenterAlignment();
		textRetryPhoto.SetPosition(60, 640-70);
		
		
		
		aniCamera = GUIPhotoStudioMain.CreatePhotoAnimation(panel, enPHOTOSTUDIO_ANI.CAMERA);
		aniCamera.SetPosition(823, 575);
		
		sprBack = SpritePlay.CreateSpritePlay(panel, BF2FilePath.BUILTIN +"UI/UI_BACK_BUTTON.ISP");
		sprBack.SetPosition(864+21f, 50);
		
		
		aniPrint = GUIPhotoStudioMain.CreatePhotoAnimation(panel, enPHOTOSTUDIO_ANI.PRINTING);
		aniPrint.bEndAnimation = false;
		aniPrint.SetMaxLoopCnt(1);
		aniPrint.SetPosition(480f, 320f);
		
		
		
		aniFlash = GUIPhotoStudioMain.CreatePhotoAnimation(panel, enPHOTOSTUDIO_ANI.FLASH);
		aniFlash.bEndAnimation = false;
		aniFlash.SetMaxLoopCnt(1);
		aniFlash.SetPosition(480f, 320f);

		panel.UpdateAnimationRecursively();
		// One animation update lays out every element, and then the panel stays hidden until Print
		// opens it.
		panel.gameObject.SetActive(false);
		
		InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, 1003);
		InputControl.shared.ADD_DelegateMethod_BackPressed(BackPressed, 1003);
	}
	
	void OnDestroy() {
		if(texPrint != null) {
			DestroyImmediate(texPrint);
		}
		shared = null;
		
		InputControl.shared.DEL_DelegateMethod(1003);
		InputControl.shared.DEL_DelegateMethod_BackPressed(1003);
	}
}
