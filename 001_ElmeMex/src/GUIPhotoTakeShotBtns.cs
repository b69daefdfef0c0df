/*
 * Overlays the take-shot screen with exit, shutter and camera-toggle buttons on a panel under
 * GUIPhotoTakeShotCustum.shared. The shutter hides this panel, renders the main camera into a
 * temporary render texture, copies it into a new Texture2D, hides the preview panel and hands the
 * image to GUIPhotoTakeShotPrint.shared.Print.
 */
using UnityEngine;
using System;

public class GUIPhotoTakeShotBtns : MonoBehaviour {
	public static GUIPhotoTakeShotBtns shared = null;

    protected internal PlayObjectPanel panel;

	SpritePlay sprExit;
	SpritePlay sprTakeShot;
	SpritePlay sprToggle;

	void Awake () {
		shared = this;

        panel = PlayObjectPanel.CreatePanel( GUIPhotoTakeShotCustum.shared, "GUIPhotoTakeShotBtns" );
		
		sprExit = GUIHelperClass.CreateButton(panel, enGUI_GLOBAL_DIALOG_BTN.NO, 401010160);
        sprExit.SetPosition(160, 590);

        sprTakeShot = GUIHelperClass.CreateButton(panel, enGUI_GLOBAL_DIALOG_BTN.YES, 409010010);
        sprTakeShot.SetPosition(800, 590);

		sprToggle   = GUIPhotoStudioMain.CreatePhotoSprite( panel, enPHOTOSTUDIO_SPR.TOGGLE );
		// Negative X scale mirrors the toggle sprite horizontally.
		sprToggle.SetScale(-1,1);
		sprToggle.SetPosition(100, 80);

        InputControl.shared.ADD_DelegateMethod(TouchBegin, null, null, 1002);
	}
	
	public void MakePicture(){
        // Hidden first so the buttons stay out of the captured frame; while the panel is inactive
        // TouchBegin ignores every touch.
        panel.gameObject.SetActive(false);

		RenderTexture texScreen = RenderTexture.GetTemporary(Screen.width, Screen.height, 16, RenderTextureFormat.ARGB32);
        Camera.main.targetTexture = texScreen;
        Camera.main.camera.DoClear();
        Camera.main.camera.Render();
        RenderTexture.active = texScreen;

        // ReadPixels copies from the active render texture, which is why RenderTexture.active is
        // set first; Apply uploads the copied pixels.
        Texture2D snapshot = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
        snapshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        snapshot.Apply();

        // The camera is pointed back at the screen before the temporary texture is destroyed.
        Camera.main.targetTexture = null;
        RenderTexture.active = null;
		UnityEngine.Object.DestroyImmediate(texScreen);
		
		GUIPhotoTakeShotPreview.shared.panel.gameObject.SetActive(false);
		GUIPhotoTakeShotPrint.shared.Print( snapshot );
	}

    public bool TouchBegin(Vector2 vLTPos, BF2Touch touch){
        if(false == panel.gameObject.activeSelf){return false;}
        if(sprExit.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate())){
			BF2Sound.PlayButtonPush();
			// Leaving requests the photo studio selection scene.
			BF2SceneAssetBundlePrepare.shared.CheckAssetBundleIfNotThenTryDownload(SCENE_LEVEL_NAME.PHOTO_STUDIO);
			return true;
		}

        if(sprTakeShot.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate())){
			BF2Sound.PlayButtonPush();
			MakePicture();
			return true;
		}

        if(sprToggle.checkBoundaryRectWithPoint(touch.GetLTScreenPositionRate())){
			BF2Sound.PlayButtonPush();
			// Without a webcam stream only the sound plays.
			if(null != WebCamStreamTexture.shared){
				WebCamStreamTexture.shared.Toggle();
			}
			return true;
		}
        return false;
    }
	
	void OnDestroy () {
		shared = null;
		InputControl.shared.DEL_DelegateMethod(1002);
	}
}
