/*
 * Stage root that acts as a camera over a 960 by 640 design space. FocusRect maps any rectangle of
 * that space onto the full view by setting this object's position and scale, either at once or
 * tweened over frames by SmoothSpeed. SetDrawRect also shrinks the view into a screen rectangle
 * through matScreen. FixedPlay drives it each fixed tick under a nesting pause count and a
 * fractional play speed, updating the focus, then the animation matrix, then the child objects.
 * Static image mode swaps the children for a snapshot quad and fades it, and unsetting fades back
 * and restores them.
 */
using UnityEngine;

public class BF2Stage_Transform : PlayObjectBase, IPlayObjectManager
{
	/// <summary>
	/// Kept as the inverse of aniMatrix, refreshed every time UpdateAniMatrix runs.
	/// </summary>
	public Matrix2D matAniMatrix_Inverse;
	private bool 	bFocusScreen=false;
	public Vector2	vFromPosition=Vector2.zero;
	public Vector2	vFromScale=Vector2.one;
	public Vector2	vFocusToPosition=Vector2.zero;
	public Vector2	vFocusToScale=Vector2.one;
	/// <summary>
	/// Target offset of the screen rectangle set by SetDrawRect, used only while bFocusScreen is
	/// true.
	/// </summary>
	private Vector2	vFocusToScreenPosition=Vector2.zero;
	private Vector2	vFocusToScreenScale=Vector2.zero;
	private Matrix2D matScreen=Matrix2D.Identity;
	/// <summary>
	/// Last requested focus rectangle; the default is the whole design area, which UnFocus returns
	/// to.
	/// </summary>
	public SERect	rcTo=new SERect(0, 0, 960, 640);
	public PlayEndDelegate focusEndDelegate;
	private SmoothSpeed smoothSpeed=new SmoothSpeed();
	/// <summary>
	/// Nesting counter: each Pause needs a matching UnPause before ticks resume.
	/// </summary>
	public int pauseCount=0;
	private float fPlaySpeed = 1;
	bool		bPrevFocusing=false;
	/// <summary>
	/// Carries fractional ticks between calls, so speeds below or above 1 average out.
	/// </summary>
	float		fFixedPlayRemain=0;
	
	bool bIsPlayed;
	
	public BF2Stage_Transform()
	{
		
	}
	
	// Use this for initialization
	protected override void Awake () 
	{
		base.Awake();
	}
	
	protected override void OnDestroy()
	{
		// During application quit the base teardown is skipped.
		if(BF2Global.bOnApplicationQuit)
			return;
		
		base.OnDestroy();
	}
	
	public Matrix2D GetScreenMatrix()
	{
		return matScreen;
	}
	
	public Matrix2D GetTotalMatrix()
	{
		return localMatrix * matScreen;
	}
	
	public Matrix2D GetApplyScreenMatrixInversed()
	{
		// Not a pure getter: it multiplies localMatrix by the inverse screen matrix, stores the
		// product back and returns it.
		return localMatrix =  localMatrix * matScreen.inverse();
	}
	
	public Vector2 GetFocusCenter()
	{
		return rcTo.center;
	}
	
	public void UnFocus(int SmoothLevel, float fTime)
	{
		FocusRect(new SERect(0, 0, 960, 640), SmoothLevel, fTime);
	}
	
	public void SetDrawRect(SERect rc, SERect screen, int SmoothLevel = 0, float fTime = 0f)
	{
		// FocusRect runs first because it resets matScreen and clears bFocusScreen, which are then
		// set here.
		FocusRect(rc, SmoothLevel, fTime);
		bFocusScreen=true;
		
		// A 480 by 320 screen rectangle at (100, 50) gives scale 0.5 each way and offset (100,
		// 50).
		float xs=(float)screen.width/960f;
		float ys=(float)screen.height/640f;
		
		vFocusToScreenPosition=new Vector2(screen.left, screen.top);
		vFocusToScreenScale=new Vector2(xs,ys);
		
		// With no tween time the screen matrix is applied now; otherwise UpdateFocus blends it in.
		if(fTime==0)
		{
			matScreen.Set(vFocusToScreenScale.x, 0, 0, vFocusToScreenScale.y, vFocusToScreenPosition.x, vFocusToScreenPosition.y);
			localMatrix *= matScreen;
		}
	}
	
	public void FocusRect(SERect rc, int SmoothLevel = 0, float fTime = 0f)
	{
		// Example: rc at (240, 160) sized 480 by 320 gives scale 2 each way and position (-480,
		// -320), so that rectangle fills the 960 by 640 view.
		float xs=960f/(float)rc.width;
		float ys=640f/(float)rc.height;
	
		vFocusToPosition=new Vector2(-rc.left*xs, -rc.top*ys);
		vFocusToScale=new Vector2(xs, ys);

		vFromPosition=GetPosition();
		vFromScale=GetScale();
		matScreen.SetIdentity();
		bFocusScreen=false;

		smoothSpeed.Init();
		float fAccelFrame=fTime * BF2Global.GAME_FRAME;
		// A NaN frame count is treated as an instant focus.
		if(float.IsNaN(fAccelFrame))
			fTime=0;
		if(fTime==0)
		{
			// Instant focus: the start and target are made equal and the end delegate is queued
			// right away.
			vFromPosition=vFocusToPosition;
			this.SetPosition(vFocusToPosition);
			vFromScale=vFocusToScale;
			this.SetScale(vFocusToScale);
			if(focusEndDelegate!=null)
				PlayObjectRoot.dicPlayEndDelegate.Add(this, focusEndDelegate);
		}
		else
		{
			// The frame count is the time multiplied by the game frame rate, truncated.
			smoothSpeed.SetSmooth((int)fAccelFrame, 1,SmoothLevel);
		}
		rcTo=rc;
	}
	
	public bool IsFocusing()
	{
		// A nonzero remaining length from SmoothSpeed means a tween is under way.
		return smoothSpeed.GetfTotalLength() != 0;
	}
	
	public void UpdateFocus()
	{
		if(smoothSpeed.GetfTotalLength() != 0)
		{
			smoothSpeed.Play();
			// The factor weights the start value, so 1 gives vFrom and 0 gives the target. For
			// example, scale from 1 to 2 at factor 0.25 gives 1.75.
			SetPosition(vFocusToPosition + (vFromPosition - vFocusToPosition) * smoothSpeed.GetfTotalLength());
			SetScale(vFocusToScale + (vFromScale - vFocusToScale) * smoothSpeed.GetfTotalLength());
			
			if(bFocusScreen)
			{
				Vector2 vScreenPosition=vFocusToScreenPosition + (Vector2.zero - vFocusToScreenPosition) * smoothSpeed.GetfTotalLength();
				// The screen transform eases from identity (offset zero, scale one) toward the
				// SetDrawRect target by the same factor.
				Vector2 vScreenScale=vFocusToScreenScale + (Vector2.one - vFocusToScreenScale) * smoothSpeed.GetfTotalLength();
				matScreen.Set(vScreenScale.x, 0, 0, vScreenScale.y, vScreenPosition.x, vScreenPosition.y);
				localMatrix *= matScreen;
			}
			bPrevFocusing=true;
		}
		else
		{
			// The delegate is queued once, on the first tick after a tween ends, because
			// bPrevFocusing is cleared below.
			if(bPrevFocusing && focusEndDelegate!=null)
				PlayObjectRoot.dicPlayEndDelegate.Add(this, focusEndDelegate);
			
			SetPosition(vFocusToPosition);
			SetScale(vFocusToScale);
			localMatrix *= matScreen;
			bPrevFocusing=false;
		}
	}
	
	public void FixedPlay()
	{
		bIsPlayed = false;
		
		// While paused nothing advances, and isPlayed reports false.
		if(pauseCount > 0)
			return;
		
		fFixedPlayRemain += fPlaySpeed;
		// Speed 0.5 adds half a tick per call, so a step runs every second call.
		if(fFixedPlayRemain < 1)
			return;

		fFixedPlayRemain -= 1;
		
		/////////////////////////////////////////////////////
		
		bIsPlayed = true;
		
		//카메라-트랜스폼
		UpdateFocus();
		// Focus is updated before the matrix is rebuilt, and the children tick after both.
		UpdateAniMatrix();
		//자식들
		playObjectManager.FixedPlay();
		
		////////////////////////////////////
		if(fFixedPlayRemain >= 1)
		{
			// Subtracting the speed cancels the addition at the top of the recursive call, so each
			// extra step costs exactly 1. Speed 2 gives two steps per call and leaves a remainder
			// of 0.
			fFixedPlayRemain -= fPlaySpeed;
			FixedPlay();
		}
	}
	
	public override void UpdateAniMatrix()
	{
		base.UpdateAniMatrix();
		matAniMatrix_Inverse = aniMatrix.inverse ();
	}
	
	public UnityEngine.Texture renderTexture_StaticImage;
	private MonoBehaviour scriptWithSetStaticImageModeComplete;
	private MonoBehaviour scriptWithUnSetStaticImageModeComplete;
	
	public void SetStaticImageMode(float fFadeTime, MonoBehaviour scriptWithSetStaticImageModeComplete_)
	{
		// While the snapshot texture exists the object is already in static mode, so repeated
		// calls do nothing.
		if(renderTexture_StaticImage != null)
			return;
		
		scriptWithSetStaticImageModeComplete = scriptWithSetStaticImageModeComplete_;
		
		renderTexture_StaticImage = GetSnapshotTexture();
		
		//이하 전면화면을 renderTexture로 하는 화면 메쉬물을 붙인다
		MeshRenderer mr = gameObject.AddComponent<MeshRenderer>();
		// The renderer and filter are added to this object itself, and
		// UnSetStaticImageMode_ColorTransitionEnd removes them.
		mr.material = new Material(BF2ShaderLink.shared.shader_ElmeMex_Sprite2DNone);
		mr.gameObject.name = "StaticImage";
		
		mr.material.mainTexture = renderTexture_StaticImage;
		
		Matrix4x4 mWorld = Matrix4x4.identity;
		
		mr.material.SetMatrix ("_DrawMatrix", PlayObjectRoot.matVP * mWorld);
		
		MeshFilter mf = gameObject.AddComponent<MeshFilter>();
		
	    Vector3[] meshVertices = new Vector3[4];
	    Vector2[] textureCoord = new Vector2[4];
		int[] meshIndices = new int[6];
		
		Mesh mesh = new Mesh();
		mesh.name = "StaticImage";
		
	    // The quad covers 960 by 640 with half a unit of overhang on each side, running down from
	    // y 0 to y -640.
	    meshVertices[0] = new Vector3(960 + 0.5f,-640 + -0.5f, 0);
	    meshVertices[1] = new Vector3(   0 -0.5f,-640 + -0.5f, 0);
	    meshVertices[2] = new Vector3(960 + 0.5f,    0 +  0.5f, 0);
	    meshVertices[3] = new Vector3(   0 -0.5f,    0 +  0.5f, 0);
	    
	    textureCoord[0] = new Vector2(1, 0);
	    textureCoord[1] = new Vector2(0, 0);
	    textureCoord[2] = new Vector2(1, 1);
	    textureCoord[3] = new Vector2(0, 1);
	
		// Two triangles, (0,1,2) and (2,1,3), share the diagonal between vertices 1 and 2.
		meshIndices[0] = 0;
		meshIndices[1] = 1;
		meshIndices[2] = 2;
		meshIndices[3] = 2;
		meshIndices[4] = 1;
		meshIndices[5] = 3;
		
        mesh.vertices = meshVertices;
        mesh.uv = textureCoord;
        mesh.uv1 = null;
        mesh.uv2 = null;
        mesh.triangles = meshIndices;
        
        mesh.RecalculateBounds();
        mesh.Optimize();
		
		mf.mesh = mesh;
		// The renderer stays disabled; PlayRenderObject draws it by hand with aniColor as tint.
		mr.enabled = false;
		
		
		//다른 오브젝트 렌더링 끄기
		foreach(PlayObjectBase playObjectBase in playObjectManager.listPlayObjectManager)
		{
			// Every non-null child is deactivated so only the snapshot remains visible.
			if(playObjectBase == null)
				continue;
			
			playObjectBase.gameObject.SetActive(false);
		}
		
		// A positive fade dims to half grey over the given time; otherwise completion is reported
		// immediately.
		if(fFadeTime > 0)
			PlayObjectTransitionColor.CreateTransition(this, new Color(0.5f, 0.5f, 0.5f, 1F), fFadeTime, -1000, SetStaticImageMode_ColorTransitionEnd);
		else
			SetStaticImageMode_ColorTransitionEnd(enPLAYOBJECT_TRANSITION.COLOR, this);
		
	}
	
	public void SetStaticImageMode_ColorTransitionEnd(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		// Completion is reported by method name through Unity's Invoke with no delay.
		if(scriptWithSetStaticImageModeComplete != null)
			scriptWithSetStaticImageModeComplete.Invoke("SetStaticImageModeComplete", 0);
	}
	
	public override void PlayRenderObject()
	{
		// Draws the first material directly with aniColor as tint, since the static image renderer
		// is kept disabled.
		if (renderer == null)
			return;		
		
		renderer.materials[0].SetPass (0);
		
		renderer.materials[0].color = aniColor;
		renderer.Render (0);
	}
	

	public void UnSetStaticImageMode_ColorTransitionEnd(enPLAYOBJECT_TRANSITION transitionType, PlayObjectBase playObjectBase)
	{
		// Clearing the texture lets a later SetStaticImageMode run again, since that call is
		// skipped while the texture is set.
		DestroyImmediate(renderTexture_StaticImage);
		renderTexture_StaticImage = null;
		
		DestroyImmediate(GetComponent<MeshRenderer>());
		DestroyImmediate(GetComponent<MeshFilter>());
		
		//다른 오브젝트 렌더링 켜기
		foreach(PlayObjectBase playObjectBase2 in playObjectManager.listPlayObjectManager)
		{
			if(playObjectBase2 == null)
				continue;
			
			playObjectBase2.gameObject.SetActive(true);
		}
		
		if(scriptWithUnSetStaticImageModeComplete != null)
			scriptWithUnSetStaticImageModeComplete.Invoke("UnSetStaticImageModeComplete", 0);		
	}	
	
	public void UnSetStaticImageMode(float fFadeTime, MonoBehaviour scriptWithUnSetStaticImageModeComplete_)
	{
		scriptWithUnSetStaticImageModeComplete = scriptWithUnSetStaticImageModeComplete_;
		// Always goes through a transition back to white, even for a zero fade time; cleanup
		// happens in its end callback.
		PlayObjectTransitionColor.CreateTransition(this, new Color(1F, 1F, 1F, 1F), fFadeTime, -1000, UnSetStaticImageMode_ColorTransitionEnd);
	}
	
	public Texture GetSnapshotTexture()
	{
		// GUI roots are hidden so the snapshot captures only the stage, and each is reactivated
		// afterwards if it exists.
		if(GUIWorldMapCustum.shared != null)
			GUIWorldMapCustum.shared.gameObject.SetActive(false);
		if(GUIStageCustum.shared != null)
			GUIStageCustum.shared.gameObject.SetActive(false);
		if(GUIMainMenuCustum.shared != null)
			GUIMainMenuCustum.shared.gameObject.SetActive(false);

		if(PlayObjectRootGUI.shared != null)
			PlayObjectRootGUI.shared.gameObject.SetActive(false);
		
		// Renders the main camera at screen size into a temporary target, then copies the pixels
		// into a new Texture2D that is returned to the caller.
		RenderTexture renderTexture = RenderTexture.GetTemporary(Screen.width, Screen.height, 16, RenderTextureFormat.ARGB32);
		
	    Camera.main.targetTexture = renderTexture;
	    Camera.main.camera.Render();
	    RenderTexture.active = renderTexture;
	    
	    Texture2D texture2D = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
	    texture2D.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
	    texture2D.Apply();
	    
	    // The camera target and active render texture are reset before the temporary one is
	    // destroyed.
	    Camera.main.targetTexture = null;
	    RenderTexture.active = null;
		DestroyImmediate(renderTexture);

		if(GUIWorldMapCustum.shared != null)
			GUIWorldMapCustum.shared.gameObject.SetActive(true);
		if(GUIStageCustum.shared != null)
			GUIStageCustum.shared.gameObject.SetActive(true);
		if(GUIMainMenuCustum.shared != null)
			GUIMainMenuCustum.shared.gameObject.SetActive(true);

		if(PlayObjectRootGUI.shared != null)
			PlayObjectRootGUI.shared.gameObject.SetActive(true);
	    
		return texture2D;
	}
	
	public bool isPlayed()
	{
		return bIsPlayed;
	}
		
		public int GetPauseCount()
		{ 
			return pauseCount;
		}
		
		public void Pause() { ++pauseCount; }
		
		public void SetfPlaySpeed(float fPlaySpeed_)
		{
			fPlaySpeed = fPlaySpeed_;
		}
		
		public void UnPause() 	
		{
			--pauseCount;
			// Clamped so extra UnPause calls cannot leave the count negative and cancel out a
			// later Pause.
			if(pauseCount <= 0)
				pauseCount = 0;
		}
		public GameObject GetGameObject()
		{
			return gameObject;
		}
		
		public PlayObjectManager GetPlayObjectManager()
		{
			return playObjectManager;
		}
		
		public void SetLayerInManager(int nLayer) 
		{ 
			nLayerInManager = nLayer;
		}
		
		public int GetLayerInManager() 
		{ 
			return nLayerInManager;
		}
		
		public override enPlayObjectType GetPlayObjectType()
		{
			return enPlayObjectType.STAGE_TRANSFORM;
		}
		
		public void Destroy() 
		{
			// Destroys all child objects through the manager.
			GetPlayObjectManager().DestroyAllObject(true);
		}
}
