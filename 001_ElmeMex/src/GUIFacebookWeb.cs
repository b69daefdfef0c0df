/*
 * Each frame, the main camera and any zoom camera are drawn into an off-screen texture, copied
 * into a readable texture, and shown as a sprite inside a framed page of clickable Facebook-themed
 * buttons. LateUpdate does that capture and then handles clicks on the buttons. RootRenderObject
 * uses the bRenderTarget flag, true only during the capture, to choose its branch: draw the given
 * manager with the current camera's matrix, or lay out and draw the page around the captured
 * image. FixedUpdate advances the animations and refreshes the invite-friends counter when the
 * server's count changes. Create builds the instance, which then survives scene loads.
 */
using System;
using BFProtocol;
using Holoville.HOTween;
using Smart;
using UnityEngine;

public class GUIFacebookWeb : PlayObjectPanel
{
	/// <summary>
	/// Set in Awake to the most recently created instance, so other code reaches the panel through
	/// it.
	/// </summary>
	public static GUIFacebookWeb shared = null;

	/// <summary>
	/// The GPU target the cameras draw into during the capture in LateUpdate.
	/// </summary>
	private RenderTexture renderTexture;
	/// <summary>
	/// A CPU-side copy filled by ReadPixels from renderTexture; it is the texture sprCurrentRender
	/// shows.
	/// </summary>
	private Texture2D renderTexTex;
	private SpritePlay sprCurrentRender;
	private SpritePlay sprEntireBlack;

	private AnimationPlay aniBG;
	private AnimationPlay aniCloud;
	private AnimationPlay aniFrame;

	private AnimationPlay aniLogo;
	private AnimationPlay aniFanPage;
	private AnimationPlay aniLike;
	private AnimationPlay aniInviteFriends;
	private AnimationPlay aniShop;
	private AnimationPlay aniIphone;
	private AnimationPlay aniGoogle;
	private AnimationPlay aniElectra;
	private AnimationPlay aniWord;

	/// <summary>
	/// Capture size is 960x640, while the on-screen sprite is drawn at RenderWidth x RenderHeight
	/// (960x600), so the shown image is squeezed 40 pixels shorter.
	/// </summary>
	protected internal int RenderTextureWidth = 960;
	protected internal int RenderTextureHeight = 640;
	protected internal int RenderWidth = 960;
	protected internal int RenderHeight = 600;
	/// <summary>
	/// Pixel gap above the shown image, used both to place sprCurrentRender and in GetRenderLTPos.
	/// </summary>
	protected internal float fTopMargin = 115;

	/// <summary>
	/// True only between the start and end of the capture in LateUpdate; RootRenderObject reads it
	/// to pick its branch.
	/// </summary>
	public bool bRenderTarget = false;
	/// <summary>
	/// Counts down by frame time; a click is handled only when it is at or below zero, and each
	/// action sets it to 1, ignoring further clicks for about a second.
	/// </summary>
	private float fTouchDelay;
	/// <summary>
	/// Starts at -1 so the first FixedUpdate while logged in sees a change and builds the counter
	/// text, unless the server count is also -1.
	/// </summary>
	public int lastCntInviteFriend = -1;
	
	/// <summary>
	/// Only adds the component; all setup happens in the Awake this triggers.
	/// </summary>
	public static void Create()
	{
		GameObject gmoButton = new GameObject("GUIFacebookWeb");
		gmoButton.AddComponent<GUIFacebookWeb>();
	}

	protected override void Awake()
	{
		base.Awake();
		shared = this;

		// Every piece of the page is one animation index of the same skin file; the background and
		// cloud are moved 6 pixels up.
		aniBG = AnimationPlay.CreateAnimationPlay(this, BF2FilePath.BUILTIN + "PAGE/FACEBOOK_SKIN.ANI", 18);
		aniBG.SetPosition(0, -6);
		aniCloud = AnimationPlay.CreateAnimationPlay(this, BF2FilePath.BUILTIN + "PAGE/FACEBOOK_SKIN.ANI", 16 );
		aniCloud.SetPosition(0, -6);
		aniFrame = AnimationPlay.CreateAnimationPlay(this, BF2FilePath.BUILTIN + "PAGE/FACEBOOK_SKIN.ANI", 17 );

		// RenderTexutre
		renderTexture = RenderTexture.GetTemporary(RenderTextureWidth, RenderTextureHeight, 16, RenderTextureFormat.Default, RenderTextureReadWrite.Linear);
		renderTexTex = new Texture2D(RenderTextureWidth, RenderTextureHeight, TextureFormat.ARGB32, false);
		renderTexTex.wrapMode = TextureWrapMode.Clamp;
		sprCurrentRender = SpritePlay.CreateEntireImage(this);
		sprCurrentRender.SetbAnimationEnd(true);
		sprCurrentRender.renderer.material.mainTexture = renderTexTex;
		sprCurrentRender.renderer.material.shader = BF2ShaderLink.shared.shader_ElmeMex_Sprite2DNone;
		sprCurrentRender.SetColor(Color.white);
		sprCurrentRender.gameObject.transform.parent = gameObject.transform;
		// On Direct3D outside the editor the sprite gets a negative Y scale, flipping the captured
		// image vertically; RootRenderObject repeats the same test when it rescales.
		if(SystemInfo.graphicsDeviceVersion.Contains("Direct3D") && !UnityEngine.Application.isEditor)
		{
			sprCurrentRender.SetScalePixel(RenderTextureWidth , -RenderTextureHeight);
		}
		else
		{
			sprCurrentRender.SetScalePixel(RenderTextureWidth , RenderTextureHeight);
		}	
	
		// Created hidden, black and capture-sized; nothing in this class activates it.
		sprEntireBlack = SpritePlay.CreateEntireImage();
		sprEntireBlack.gameObject.SetActive(false);
		sprEntireBlack.renderer.material.shader = BF2ShaderLink.shared.shader_ElmeMex_Sprite2DNone;
		sprEntireBlack.SetColor(Color.black);
		sprEntireBlack.SetScalePixel(RenderTextureWidth, RenderTextureHeight);
		sprEntireBlack.gameObject.transform.parent = gameObject.transform;
		sprEntireBlack.UpdateAniMatrix();
		

		aniLogo = AnimationPlay.CreateAnimationPlay(this, BF2FilePath.BUILTIN + "PAGE/FACEBOOK_SKIN.ANI", 1 );
		aniFanPage = AnimationPlay.CreateAnimationPlay(this, BF2FilePath.BUILTIN + "PAGE/FACEBOOK_SKIN.ANI", 3 );
		// A button takes a click only while bEndAnimation is true; the click sets it false and
		// limits the animation to one loop, and bLoopEndToFirstFrame returns it to its first
		// frame.
		aniFanPage.bEndAnimation = true;
		aniFanPage.bLoopEndToFirstFrame = true;
		aniLike = AnimationPlay.CreateAnimationPlay(this, BF2FilePath.BUILTIN + "PAGE/FACEBOOK_SKIN.ANI", 5 );
		aniLike.bEndAnimation = true;
		aniLike.bLoopEndToFirstFrame = true;
		aniInviteFriends = AnimationPlay.CreateAnimationPlay(this, BF2FilePath.BUILTIN + "PAGE/FACEBOOK_SKIN.ANI", 7 );
		aniInviteFriends.bEndAnimation = true;
		aniInviteFriends.bLoopEndToFirstFrame = true;
		aniShop = AnimationPlay.CreateAnimationPlay(this, BF2FilePath.BUILTIN + "PAGE/FACEBOOK_SKIN.ANI", 9 );
		aniShop.bEndAnimation = true;
		aniShop.bLoopEndToFirstFrame = true;
		aniIphone = AnimationPlay.CreateAnimationPlay(this, BF2FilePath.BUILTIN + "PAGE/FACEBOOK_SKIN.ANI", 11 );
		aniIphone.bEndAnimation = true;
		aniIphone.bLoopEndToFirstFrame = true;
		aniGoogle = AnimationPlay.CreateAnimationPlay(this, BF2FilePath.BUILTIN + "PAGE/FACEBOOK_SKIN.ANI", 13 );
		aniGoogle.bEndAnimation = true;
		aniGoogle.bLoopEndToFirstFrame = true;
		aniElectra = AnimationPlay.CreateAnimationPlay(this, BF2FilePath.BUILTIN + "PAGE/FACEBOOK_SKIN.ANI", 15 );
		aniWord = AnimationPlay.CreateAnimationPlay(this, BF2FilePath.BUILTIN + "PAGE/FACEBOOK_SKIN.ANI", 14 );

		// Keeps the panel and its textures alive across scene loads.
		DontDestroyOnLoad(this.gameObject);
		
	}

	/// <summary>
	/// Callback given to friendRequestRandom. Counts of zero or less are ignored; otherwise action
	/// 2 is sent with the count, e.g. 3 invited sends DoAction(handler, 2, 3, 0, 0, 0), with the
	/// world-map button's handler as the callback when that object exists and null otherwise.
	/// </summary>
	void facebookFriendRequestResult ( int invitedCount )
	{
		if( invitedCount <= 0 )	return;
		if( GUIWorldMapWholeViewBtns.shared != null )
		{
			PacketHandler_Action.DoAction( GUIWorldMapWholeViewBtns.shared.DoAction_InviteResult , 2 , (uint)invitedCount , 0 , 0 , 0 );
		}
		else
		{
			PacketHandler_Action.DoAction( null , 2 , (uint)invitedCount , 0 , 0 , 0 );
		}
	}
	
	void LateUpdate()
	{
		// Capture order: resize the camera, raise bRenderTarget, hide the full-screen fade so it
		// is left out, render into the texture, read it back, then restore the camera, flag and
		// fade.
		StageCamera.shared.SetResizeCamera();

		bRenderTarget = true;
		bool bEntireFadeSEActive = SEEntireFade.Shared().gameObject.activeSelf;
		SEEntireFade.Shared().gameObject.SetActive(false);

		// targetTexture is cleared right after Render so the main camera's normal drawing goes to
		// the screen again.
		Camera.main.targetTexture = renderTexture;
		Camera.main.Render();
		Camera.main.targetTexture = null;

		// Making the target active is what lets ReadPixels below read from it; the zoom camera
		// draws on top of the main camera's image in the same texture.
		RenderTexture.active = renderTexture;
		if( FloatZoomCamera.shared != null )
		{
			FloatZoomCamera.shared.camera.targetTexture = renderTexture;
			FloatZoomCamera.shared.camera.Render();
			FloatZoomCamera.shared.camera.targetTexture = null;
		}

		// Copies the whole 960x640 target into renderTexTex; Apply uploads it so the sprite shows
		// this frame's capture.
		renderTexTex.ReadPixels(new Rect(0, 0, RenderTextureWidth, RenderTextureHeight), 0, 0);
		renderTexTex.Apply();
		Camera.main.targetTexture = null;
		RenderTexture.active = null;

		bRenderTarget = false;

		StageCamera.shared.SetRegularCamera();
		// Restores the fade object to the active state saved before the capture.
		SEEntireFade.Shared().gameObject.SetActive(bEntireFadeSEActive);

		fTouchDelay -= Time.deltaTime;
		BF2Touch touch = InputControl.GetTouchInEditor();
		// A click counts only when there is a touch, Fire1 was pressed this frame, the waiting
		// dialog exists and is not waiting, and the delay has run out; if the waiting dialog is
		// absent, no click is handled.
		if( touch != null && Input.GetButtonDown("Fire1") && GUIGlobalWaitingServerResponse.Shared() != null && GUIGlobalWaitingServerResponse.Shared().IsWaiting() == false && fTouchDelay <= 0 )
		{
			// Flips Y to a top-down origin for the boundary checks; e.g. on a 768-pixel-high
			// screen y 100 becomes 668.
			touch.position.y = Screen.height - touch.position.y;

			// The else-if chain handles at most one target per click, so the order decides
			// overlaps; the fan page and like buttons also accept hits on their named tracks of
			// aniWord.
			if( ( aniFanPage.checkBoundaryRectWithPoint( touch.position ) || aniWord.GetPlayObjectBaseBackTrackForName("fanpage").checkBoundaryRectWithPoint( touch.position ) ) && aniFanPage.bEndAnimation == true )
			{
				aniFanPage.bEndAnimation = false;
				aniFanPage.SetMaxLoopCnt( 1 );
				// ExternalEval runs JavaScript in the host web page, here opening a new browser
				// tab.
				Application.ExternalEval("window.open('https://www.facebook.com/megafishinggame','_blank')");
				fTouchDelay = 1;
			}
			else if( ( aniLike.checkBoundaryRectWithPoint(touch.position) || aniWord.GetPlayObjectBaseBackTrackForName("like").checkBoundaryRectWithPoint(touch.position) ) && aniLike.bEndAnimation == true )
			{
				aniLike.bEndAnimation = false;
				aniLike.SetMaxLoopCnt( 1 );
				Application.ExternalEval("window.open('http://www.facebook.com/plugins/likebox.php?href=https%3A%2F%2Fwww.facebook.com%2Fmegafishinggame&width=550&height=290&colorscheme=light&show_faces=true&header=true&stream=false&show_border=true&appId=YOUR_FACEBOOK_APP_ID','_blank')");
				fTouchDelay = 1;
			}
			else if( aniInviteFriends.checkBoundaryRectWithPoint(touch.position) && aniInviteFriends.bEndAnimation == true )
			{
				aniInviteFriends.bEndAnimation = false;
				aniInviteFriends.SetMaxLoopCnt( 1 );
				// Without both a server login and a Facebook login the animation still plays, but
				// no request is made and the delay is not set.
				if( BFProxyServer.shared != null && BFProxyServer.shared.Server.IsLogin && FB.IsLoggedIn )
				{
					// 5명이상의 친구목록 출력
					BF2FacebookHandler.shared.friendRequestRandom( facebookFriendRequestResult , 5 );
					fTouchDelay = 1;
				}
			}
			else if( aniShop.checkBoundaryRectWithPoint(touch.position) && aniShop.bEndAnimation == true )
			{
				aniShop.bEndAnimation = false;
				aniShop.SetMaxLoopCnt( 1 );
				// The shop opens only if no shop, loading screen or intro is up, the server is
				// logged in and input is enabled; the nested checks below add further screen
				// states. If any fails, the button animates but nothing opens and no delay is set.
				if( MainShopCategoryUI.shared == null && LoadingManager.shared == null && BFProxyServer.shared != null && BFProxyServer.shared.Server.IsLogin && InputControl.shared.GetInputDisableCount() <= 0 && IntroManager.shared == null )																								
				{
					if( StageCustumMainMenuTitle.shared == null || StageCustumMainMenuTitle.bTryMainTitleNoticeDialogEnd == true )
					{
						if( MainMenuManager.shared == null || 
						    MainMenuManager.shared.mainMenuNextLevel == MainMenuManager.shared.mainMenuLevel )
					    {
							if( AquariumEditorUI.shared == null )
							{
								if( SEEntireFade.Shared() == null || SEEntireFade.Shared().gameObject.activeSelf == false )
								{
									if( GUIPopupFishingBelsaFen.shared == null || GUIPopupFishingBelsaFen.shared.enabled == false )
									{			
										if( AquariumPlay.shared != null )
										{
											// Aquarium UIs are hidden before the shop is created
											// on top of them.
											AquariumPlay.shared.HideAquariumMainUIs( true );
										}
										// ITEM
										MainShopCategoryUI ui =	MainShopCategoryUI.CreateCategoryUI_DefaultCategoryOption( null , new SHOP_TAB_INDEX[] {SHOP_TAB_INDEX.ITEM, SHOP_TAB_INDEX.MAP, SHOP_TAB_INDEX.MEMBERS, SHOP_TAB_INDEX.BANK} );
										// The shop is built with four tabs and opened on ITEM.
										ui.CategoryIndex = SHOP_TAB_INDEX.ITEM;
										fTouchDelay = 1;
									}
								}
							}
					    }
					}
				}
			}
			else if( aniIphone.checkBoundaryRectWithPoint(touch.position) && aniIphone.bEndAnimation == true )
			{
				aniIphone.bEndAnimation = false;
				aniIphone.SetMaxLoopCnt( 1 );
				// These store links work like the fan page button: gated by their own animation
				// and one loop per click.
				Application.ExternalEval("window.open('https://bit.ly/megafishing_ios_link','_blank')");
				fTouchDelay = 1;
			}
			else if( aniGoogle.checkBoundaryRectWithPoint(touch.position) && aniGoogle.bEndAnimation == true )
			{
				aniGoogle.bEndAnimation = false;
				aniGoogle.SetMaxLoopCnt( 1 );
				Application.ExternalEval("window.open('https://play.google.com/store/apps/details?id=com.elmemex.bigfish2free','_blank')");
				fTouchDelay = 1;
			}
			else if( aniWord.GetPlayObjectBaseBackTrackForName("www").checkBoundaryRectWithPoint(touch.position)  )
			{
				Application.ExternalEval("window.open('http://www.examplestudio.example','_blank')");
				fTouchDelay = 1;
			}
			else if( aniWord.GetPlayObjectBaseBackTrackForName("policy").checkBoundaryRectWithPoint(touch.position)  )
			{
				Application.ExternalEval("window.open('http://www.examplestudio.example/best/support_en_2.html','_blank')");
				fTouchDelay = 1;
			}
			else if( aniWord.GetPlayObjectBaseBackTrackForName("email").checkBoundaryRectWithPoint(touch.position)  )
			{
				Application.ExternalEval("window.open('mailto:support@examplestudio.example','_blank')");
				fTouchDelay = 1;
			}
		}
	}

	/// <summary>
	/// Top-left of the shown image in screen pixels: centred horizontally, e.g. a 1280-wide screen
	/// gives (160, 115).
	/// </summary>
	public Vector2 GetRenderLTPos()
	{
		return new Vector2( Screen.width / 2.0f - RenderTextureWidth / 2.0f , fTopMargin );
	}

	/// <summary>
	/// During the capture, or whenever the main camera targets a texture, this builds the
	/// view-projection matrix from the current camera and draws pom. Only when the main camera
	/// draws to the screen does it lay out the page, and in any other case it draws nothing.
	/// </summary>
	public void RootRenderObject( PlayObjectManager pom )
	{
		if( bRenderTarget )
		{					
			// Passing whether the camera has a target texture lets GetGPUProjectionMatrix adjust
			// the projection for rendering into a texture.
			Matrix4x4 VP = GL.GetGPUProjectionMatrix(Camera.current.projectionMatrix, Camera.current.targetTexture != null ) * Camera.current.worldToCameraMatrix;
			PlayObjectRoot.matVP = VP;
			pom.OnRenderObject();
		}
		else if( Camera.main.targetTexture != null )
		{	
			Matrix4x4 VP = GL.GetGPUProjectionMatrix(Camera.current.projectionMatrix, Camera.current.targetTexture != null ) * Camera.current.worldToCameraMatrix;
			PlayObjectRoot.matVP = VP;
			pom.OnRenderObject();

		}
		else if( Camera.main == Camera.current )
		{
			Matrix4x4 VP = GL.GetGPUProjectionMatrix(Camera.current.projectionMatrix, Camera.current.targetTexture != null ) * Camera.current.worldToCameraMatrix;
			PlayObjectRoot.matVP = VP;
			if(SystemInfo.graphicsDeviceVersion.Contains("Direct3D") && !UnityEngine.Application.isEditor)
			{
				sprCurrentRender.SetScalePixel( RenderWidth , -RenderHeight );
			}
			else
			{
				sprCurrentRender.SetScalePixel( RenderWidth , RenderHeight );
			}
			// Centres the sprite horizontally with its top at fTopMargin, so its centre Y is 115 +
			// 300 = 415.
			sprCurrentRender.SetPosition( Screen.width / 2.0f  , fTopMargin + RenderHeight / 2.0f );

			// Outside scene 0 the full page is drawn; in scene 0 only the captured image is shown.
			if( Application.loadedLevel != 0 )
			{
				// Scale is reset to 1 first so the BG track's size is unscaled; scaling by
				// screen/size then stretches it to fill, e.g. a 1024x640 BG on a 1280x800 screen
				// gives 1.25 on both axes.
				aniBG.SetScale( 1 );
				aniBG.UpdateAnimationRecursively();
				Vector2 vecAniSize = aniBG.GetAniTrackPlayObjectBaseForName( "BG" ).GetSize();	
				float fScaleX = Screen.width / vecAniSize.x;
				float fScaleY = Screen.height / vecAniSize.y;

				aniBG.SetScale(fScaleX, fScaleY);
				aniCloud.SetScale(fScaleX, fScaleY);
				// The frame and buttons are placed 180 or 181 pixels left of the image's left
				// edge; on a 1280-wide screen that is 640 - 480 - 180 = -20.
				aniFrame.SetPosition( Screen.width / 2.0f - RenderWidth / 2.0f - 181 , 0 );			

				aniLogo.SetPosition( Screen.width / 2.0f - RenderWidth / 2.0f - 180 , 0 );
				aniFanPage.SetPosition( Screen.width / 2.0f - RenderWidth / 2.0f - 180 , 0 );
				aniLike.SetPosition( Screen.width / 2.0f - RenderWidth / 2.0f - 180 , 0 );
				aniInviteFriends.SetPosition( Screen.width / 2.0f - RenderWidth / 2.0f - 180 , 0 );
				aniShop.SetPosition( Screen.width / 2.0f - RenderWidth / 2.0f - 180 , 0 );		
				aniIphone.SetPosition( Screen.width / 2.0f - RenderWidth / 2.0f - 180 , 0 );
				aniGoogle.SetPosition( Screen.width / 2.0f - RenderWidth / 2.0f - 180 , 0 );
				aniElectra.SetPosition( Screen.width / 2.0f - RenderWidth / 2.0f - 180 , 0 );
				aniWord.SetPosition( Screen.width / 2.0f - RenderWidth / 2.0f - 180 , 0 );
				
				// Draws the panel's own objects, which include the page animations and the
				// captured sprite.
				playObjectManager.UpdateAnimationRecusively();
				playObjectManager.OnRenderObject();
			}
			else
			{
				sprCurrentRender.UpdateAnimationRecursively();
				sprCurrentRender.PlayRenderObject();
			}
		}
	}
	void FixedUpdate()
	{
		aniBG.FixedPlay();
		// aniBG is advanced on its own call, next to the panel's manager.
		playObjectManager.FixedPlay();

		// Reacts only when logged in and the invite count differs from the last one seen; the
		// counter text is created once, offset and hidden, then shown or hidden below.
		if( BFProxyServer.shared != null && BFProxyServer.shared.Server.IsLogin && lastCntInviteFriend != BFProxyServer.shared.Server.Me.CntInviteFriend )
		{
			lastCntInviteFriend = BFProxyServer.shared.Server.Me.CntInviteFriend;
			if( aniInviteFriends.GetTextMesh_Play() == null )
			{
				aniInviteFriends.CreateText( 401040540u );

				aniInviteFriends.GetTextMesh_Play().SetPosition( 80 , -15 );
				aniInviteFriends.GetTextMesh_Play().gameObject.SetActive( false );
			}
			// Under 25 invites it shows (25 - count) * 10, e.g. 7 invites shows 180; at 25 or more
			// the text is hidden.
			if( BFProxyServer.shared.Server.Me.CntInviteFriend < 25 )
			{
				aniInviteFriends.GetTextMesh_Play().gameObject.SetActive( true );
				aniInviteFriends.GetTextMesh_Play().textMesh.SetAppendFormatInTable( 0 , (25 - BFProxyServer.shared.Server.Me.CntInviteFriend) * 10  );
			}
			else
			{
				aniInviteFriends.GetTextMesh_Play().gameObject.SetActive( false );
			}			
		}
	}

	protected override void OnDestroy()
	{
		// During application quit the base cleanup is skipped.
		if( BF2Global.bOnApplicationQuit == true )	return;
		base.OnDestroy();
	}
}
