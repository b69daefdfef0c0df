/*
 * Builds the post-capture preview from a live webcam sprite, the captured snapshot stretched over
 * the screen, and the animation chosen by GUIPhotoStudioMain.selectID. Awake scans the animation's
 * first track sprite for near-white, nearly transparent pixels, maps each into screen space and
 * clears a square around it in the snapshot, then centers the webcam sprite on the bounding box of
 * those points. SetCamSize sizes the webcam sprite from that box, and FixedUpdate reapplies it.
 */
using UnityEngine;
using System;

//写真撮った後のプレビュー
public class GUIPhotoTakeShotPreview : MonoBehaviour {
	public static GUIPhotoTakeShotPreview shared = null;

    protected internal PlayObjectPanel panel;

	SpritePlay sprSnapShot;
    Texture2D  textureSnapshot;

    /// <summary>
    /// 主人公の魚の画像
    /// </summary>
    SpritePlay sprBigFish2;

    /// <summary>
    /// カメラ解像度
    /// </summary>
    Vector2 camSize;

    SpritePlay sprCamTexture;

	void Awake () {
		shared = this;
		
        panel = PlayObjectPanel.CreatePanel( GUIPhotoTakeShotCustum.shared, "GUIPhotoTakeShotPreview" );

		WebCamStreamTexture.Create();
		WebCamStreamTexture.shared.Play();
		
		//カメラ画像
        sprCamTexture = WebCamStreamTexture.shared.spr;
        panel.playObjectManager.InsertToLast( sprCamTexture );
		sprCamTexture.gameObject.SetActive(true);
	
		//スナップショット
	    sprSnapShot = SpritePlay.CreateEntireImage( panel ); 
	    // Kept so the pixel edits below go to the texture the snapshot sprite shows, and so
	    // OnDestroy can destroy it.
	    textureSnapshot = PhotoStudioMakeSnapshot.shared.textureSnapshot as Texture2D;
	    sprSnapShot.renderer.material.mainTexture = PhotoStudioMakeSnapshot.shared.textureSnapshot;
		sprSnapShot.SetScalePixel(BF2Global.ScreenW,BF2Global.ScreenH);
		sprSnapShot.SetPosition(BF2Global.ScreenW / 2f, BF2Global.ScreenH / 2f);
		sprSnapShot.SetColor(Color.white);
		
		//フォトアニメーションを描画
		enPHOTOSTUDIO_ANI aniIndex = GUIPhotoStudioMain.GetAniForID( GUIPhotoStudioMain.selectID );
		AnimationPlay ani = GUIPhotoStudioMain.CreatePhotoAnimation( panel, aniIndex );
		ani.SetPosition(BF2Global.ScreenW / 2f, BF2Global.ScreenH / 2f);
		// Updated once so the track sprite's frame, sprite info and matrix are current before they
		// are read.
		ani.UpdateAnimationRecursively();
		Texture2D texSrc = ani.GetAniTrackSpritePlay( 0 ).renderer.material.mainTexture as Texture2D;
		// The scan reads this copy decoded from the track texture's PNG bytes, not the track
		// texture itself.
		byte[] texFile = texSrc.EncodeToPNG();
        Texture2D tmpTexture = new Texture2D(texSrc.width, texSrc.height, TextureFormat.BGRA32, false);
        tmpTexture.LoadImage(texFile);
        var currentSprInfo = ani.GetAniTrackSpritePlay( 0 ).currentSprInfo;
        var currentSet = ani.GetAniTrackSpritePlay( 0 ).currentFrameSet;
        var currentMatrix = ani.GetAniTrackSpritePlay( 0 ).aniMatrix;
        float halfWidth = tmpTexture.width / 2f;
        float halfHeight = tmpTexture.height / 2f;
        float rateSnapW = textureSnapshot.width / BF2Global.ScreenW;
        float rateSnapH = textureSnapshot.height / BF2Global.ScreenH;

        Color color0 = new Color(1f, 1f, 1f, 0f);
        //写真の主役のテクスチャで白い部分を除去
        int destndPosX = (int)(currentSprInfo.textureX_U * tmpTexture.width);
        int destndEndX = destndPosX + (int)(currentSprInfo.textureWidth_U * tmpTexture.width);
        int destndPosY = (int)(currentSprInfo.textureY_V * tmpTexture.height);
        int destndEndY = destndPosY + (int)(currentSprInfo.textureHeight_V * tmpTexture.height);
        int srcPosY = tmpTexture.height - destndEndY;
        int srcEndY = tmpTexture.height - destndPosY;

        //写真のスナップショットの透明部分を不透明にする
        for(int x = 0; x < textureSnapshot.width; ++x){
            for(int y = 0; y < textureSnapshot.height; ++y){
                Color color = textureSnapshot.GetPixel(x,y);
                // Every pixel is made opaque so only the squares cleared below end up transparent.
                color.a = 1;
                textureSnapshot.SetPixel(x,y,color);
            }
        }
        textureSnapshot.wrapMode = TextureWrapMode.Clamp;

        const float SndPosMax = 6;

        // Sentinels for the bounding box of matched points, which sets the webcam sprite's
        // position and size.
        float minX = 1000, minY = 1000;
        float maxX = -1000, maxY = -1000;
        //写真の主役のテクスチャで白い部分を除去
        for(int oldX = destndPosX; oldX < destndEndX; ++oldX){
            for(int oldY = srcPosY; oldY < srcEndY; ++oldY){
                Color texSrcColor;
                try{
                    texSrcColor = tmpTexture.GetPixel(oldX, oldY);
                }catch{continue;}
                // Matches pixels whose RGB channels all exceed 0.9 and whose alpha is above 0 but
                // below 0.1; fully transparent pixels are excluded.
                if(texSrcColor.r > 0.9f && texSrcColor.g > 0.9f && texSrcColor.b > 0.9f && 0 != texSrcColor.a && texSrcColor.a < 0.1f){
                    // Offsets from the sprite center with Y pointing up, shifted by the frame's
                    // move and transformed by the track matrix into screen space.
                    float x = oldX - destndPosX - currentSprInfo.halfWidth;
                    float y = currentSprInfo.halfHeight - (oldY - srcPosY);
                    Vector2 v = new Vector2(
                        x + currentSet.moveX,
                        y + currentSet.moveY
                    );
                    v = currentMatrix.MultiplyVector2( v );
                    if(v.x < minX){ minX = v.x;}
                    if(v.x > maxX){ maxX = v.x;}
                    if(v.y < minY){ minY = v.y;}
                    if(v.y > maxY){ maxY = v.y;}
                    // Clears a 12-unit square around the point, scaled to snapshot pixels, with
                    // rows flipped and swapped so the row loop runs low to high. Example: rate 2,
                    // point (100, 50), snapshot height 1280: columns 188 to 212; rows 88 and 112
                    // flip to 1192 and 1168, and the swap gives 1168 to 1192.
                    int rateScrW1 = (int)((v.x - SndPosMax) * rateSnapW);
                    int rateScrH1 = (int)((v.y - SndPosMax) * rateSnapH);
                    int rateScrW2 = rateScrW1 + (int)((SndPosMax*2) * rateSnapW);
                    int rateScrH2 = rateScrH1 + (int)((SndPosMax*2) * rateSnapH);
                    rateScrH1 = textureSnapshot.height - rateScrH1;
                    rateScrH2 = textureSnapshot.height - rateScrH2;
                    BF2Math.Swap(ref rateScrH1, ref rateScrH2);
                    for(; rateScrW1 < rateScrW2; ++rateScrW1){
                        for(int texY = rateScrH1; texY < rateScrH2; ++texY){
                            textureSnapshot.SetPixel(rateScrW1, texY, color0);
                        }
                    }
                }
            }
        }
        textureSnapshot.Apply();
        SERect rect = new SERect(minX, minY, maxX, maxY);
        sprCamTexture.SetPosition(rect.center);

        //カメラ解像度をスナップショット解像度に合わせる．
        //スナップショットとカメラの比率が違う場合は，1辺をカメラ解像度に合わせ，比率が同じになるように拡張
        camSize = rect.Size;
        if(camSize.x < camSize.y){ //横より縦が大きい場合
            camSize.x = BF2Global.ScreenW * (camSize.y / BF2Global.ScreenH);
        }else{
            camSize.y = BF2Global.ScreenH * (camSize.x / BF2Global.ScreenW);
        }

        SetCamSize();
	}

    void FixedUpdate(){
        SetCamSize();
    }

    /// <summary>
    /// Scales the box by 2 for the front camera and 3 otherwise (including when no stream exists),
    /// uses the full screen once the width reaches the screen width, and negates X in LandscapeLeft
    /// or Y otherwise.
    /// </summary>
    public void SetCamSize(){
        Vector2 checkCamSize;
        bool bFront = false;
		if(null != WebCamStreamTexture.shared){
			bFront = WebCamStreamTexture.shared.isFront();
		}

        if(bFront){
            checkCamSize = camSize * 2;
        }else{
            checkCamSize = camSize * 3;
        }
        if(BF2Global.ScreenW <= checkCamSize.x){
            checkCamSize.x = BF2Global.ScreenW;
            checkCamSize.y = BF2Global.ScreenH;
        }
        if(Screen.orientation == ScreenOrientation.LandscapeLeft){
            sprCamTexture.SetScalePixel(-checkCamSize.x, checkCamSize.y);
        }else{
            sprCamTexture.SetScalePixel(checkCamSize.x, -checkCamSize.y);
        }
    }
	
	void OnDestroy () {
		shared = null;
        // Destroys the snapshot texture edited in Awake, the object obtained from
        // PhotoStudioMakeSnapshot.shared.
        UnityEngine.Object.DestroyImmediate(textureSnapshot);
	}
}
