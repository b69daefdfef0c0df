using UnityEngine;

/// <summary>
/// Shows one motion of a sprite file. The current frame's picture is a quad of the picture's
/// pixel size centred at the frame's offset, placed by aniMatrix; motions of several frames step
/// on FixedPlay and queue playEndDelegate at the end of each round. Hits are tested against the
/// picture's collision boxes. An entire image covers the 960x640 screen around its position and
/// shows whatever texture is put on its material; a mask is a 1x1 quad with its corner at the
/// position, sized with SetScalePixel.
/// </summary>
public class SpritePlay : PlayObjectBase, IPlayObjectManager
{
	public SPRITE_DATA.SpriteInfo currentSprInfo;
	public SPRITE_DATA.FrameSet currentFrameSet;
	public Matrix4x4 drawMatrix4x4 = Matrix4x4.identity;

	SPRITE_DATA.SpriteData spriteData;
	int nMotionIdx = -1;
	int nFrameIdx;
	int nFrameStep;
	bool bZTest;
	bool bMask;
	bool bClip;
	float fClipLeft, fClipRight, fClipTop, fClipBottom;

	public override enPlayObjectType GetPlayObjectType()
	{
		return enPlayObjectType.SPR;
	}

	protected override void Awake()
	{
		base.Awake();

		gameObject.AddComponent<MeshRenderer>();
		gameObject.AddComponent<MeshFilter>().mesh = (CreateSharedMesh.shared != null) ? CreateSharedMesh.shared.CreateMesh() : CreateQuadMesh();
		ApplyShader();
	}

	static Mesh CreateQuadMesh()
	{
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[] { new Vector3(.5f, .5f, 0), new Vector3(-.5f, .5f, 0), new Vector3(.5f, -.5f, 0), new Vector3(-.5f, -.5f, 0) };
		mesh.uv = new Vector2[] { new Vector2(1, 0), new Vector2(0, 0), new Vector2(1, 1), new Vector2(0, 1) };
		mesh.triangles = new int[] { 0, 1, 2, 2, 1, 3 };
		return mesh;
	}

	/// <summary>
	/// Without the shader holder (no scene loaded it) the material keeps its shader.
	/// </summary>
	void ApplyShader()
	{
		BF2ShaderLink link = BF2ShaderLink.shared;
		if(link == null)
			return;
		if(bMask)
			renderer.material.shader = link.shader_ElmeMex_Sprite2DMask;
		else
			renderer.material.shader = bZTest ? link.shader_ElmeMex_Sprite2DAlphaBlend_ZTest : link.shader_ElmeMex_Sprite2DAlphaBlend;
	}

	//////////////////////////////////////////////////////////////////
	// Creation
	public static T CreateSpritePlay<T>(PlayObjectBase parent, string strPath, int nMotion) where T : SpritePlay
	{
		GameObject go = new GameObject(strPath);
		T spr = go.AddComponent<T>();
		spr.SetSpriteData(SprMotManager.GetSprPtr(0, SprMotManager.GetSpriteDataIdx(0, strPath)));
		spr.SetMotion(nMotion);

		if(parent != null)
			parent.playObjectManager.InsertToLast(spr);

		return spr;
	}

	public static T CreateSpritePlay<T>(string strPath, int nMotion) where T : SpritePlay
	{
		return CreateSpritePlay<T>(null, strPath, nMotion);
	}

	public static SpritePlay CreateSpritePlay(PlayObjectBase parent, string strPath, int nMotion)
	{
		return CreateSpritePlay<SpritePlay>(parent, strPath, nMotion);
	}

	public static SpritePlay CreateSpritePlay(PlayObjectBase parent, string strPath)
	{
		return CreateSpritePlay<SpritePlay>(parent, strPath, 0);
	}

	public static SpritePlay CreateSpritePlay(string strPath, int nMotion)
	{
		return CreateSpritePlay<SpritePlay>(null, strPath, nMotion);
	}

	public static SpritePlay CreateSpritePlay(SPRITE_DATA.SpriteData data, int nMotion, string strName)
	{
		GameObject go = new GameObject(strName);
		SpritePlay spr = go.AddComponent<SpritePlay>();
		spr.SetSpriteData(data);
		spr.SetMotion(nMotion);
		return spr;
	}

	static SpritePlay CreateFixedPicture(PlayObjectBase parent, string strName, float fWidth, float fHeight, float fMoveX, float fMoveY, bool bMask_)
	{
		GameObject go = new GameObject(strName);
		SpritePlay spr = go.AddComponent<SpritePlay>();
		spr.bMask = bMask_;
		spr.ApplyShader();

		SPRITE_DATA.SpriteInfo info = new SPRITE_DATA.SpriteInfo();
		info.textureWidth_U = 1.0f;
		info.textureHeight_V = 1.0f;
		info.originWidth = fWidth;
		info.originHeight = fHeight;
		info.halfWidth = fWidth * 0.5f;
		info.halfHeight = fHeight * 0.5f;
		spr.currentSprInfo = info;
		spr.currentFrameSet = new SPRITE_DATA.FrameSet();
		spr.currentFrameSet.moveX = fMoveX;
		spr.currentFrameSet.moveY = fMoveY;

		if(parent != null)
			parent.playObjectManager.InsertToLast(spr);

		return spr;
	}

	public static SpritePlay CreateEntireImage(PlayObjectBase parent)
	{
		SpritePlay spr = CreateFixedPicture(parent, "EntireImage", BF2Global.ScreenW, BF2Global.ScreenH, 0.0f, 0.0f, false);
		spr.SetPosition(BF2Screen.center);
		return spr;
	}

	public static SpritePlay CreateEntireImage()
	{
		return CreateEntireImage(null);
	}

	public static SpritePlay CreateMask(PlayObjectBase parent)
	{
		return CreateFixedPicture(parent, "Mask", 1.0f, 1.0f, 0.5f, 0.5f, true);
	}

	public static SpritePlay CreateMask()
	{
		return CreateMask(null);
	}

	//////////////////////////////////////////////////////////////////
	// Sprite data and motion
	public SPRITE_DATA.SpriteData GetSpriteData()
	{
		return spriteData;
	}

	/// <summary>
	/// The motion is kept; its frame is shown from the new data.
	/// </summary>
	public void SetSpriteData(SPRITE_DATA.SpriteData data)
	{
		spriteData = data;
		ApplyFrame();
	}

	public int GetMotionIndex()
	{
		return nMotionIdx;
	}

	public void SetMotion(int nMotion)
	{
		nMotionIdx = nMotion;
		nFrameIdx = 0;
		nFrameStep = 0;
		ApplyFrame();
	}

	/// <summary>
	/// Starts the motion again at the given fraction of its frames (0 = first frame).
	/// </summary>
	public void CreateMotionSetFrame(float fRate)
	{
		SPRITE_DATA.SpriteMotion motion = (spriteData != null) ? spriteData.GetMotion(nMotionIdx) : null;
		int nFrames = (motion != null) ? motion.frames.Length : 0;
		nFrameIdx = Mathf.Clamp((int)(nFrames * fRate), 0, Mathf.Max(nFrames - 1, 0));
		nFrameStep = 0;
		ApplyFrame();
	}

	public void SetbAnimationEnd(bool bEnd)
	{
		bEndAnimation = bEnd;
	}

	void ApplyFrame()
	{
		if(spriteData == null)
			return;

		SPRITE_DATA.SpriteMotion motion = spriteData.GetMotion(nMotionIdx);
		if(motion == null || motion.frames.Length == 0)
		{
			currentSprInfo = null;
			currentFrameSet = null;
			return;
		}

		currentFrameSet = motion.frames[Mathf.Clamp(nFrameIdx, 0, motion.frames.Length - 1)];
		currentSprInfo = spriteData.GetSpriteInfo(currentFrameSet.sprIdx);
		Texture2D tex = spriteData.GetTexture(currentSprInfo.currentSprByTextureIdx);
		if(tex != null)
			renderer.material.mainTexture = tex;
	}

	public virtual void FixedPlay()
	{
		UpdateAniMatrix();

		SPRITE_DATA.SpriteMotion motion = (spriteData != null) ? spriteData.GetMotion(nMotionIdx) : null;
		if(bEndAnimation == false && motion != null && motion.frames.Length > 1)
		{
			nFrameStep++;
			if(nFrameStep >= currentFrameSet.iDelay)
			{
				nFrameStep = 0;
				nFrameIdx++;
				if(nFrameIdx >= motion.frames.Length)
				{
					nFrameIdx = 0;
					AnimationPlay.QueuePlayEnd(this);
				}
				ApplyFrame();
			}
		}

		playObjectManager.FixedPlay();
	}

	//////////////////////////////////////////////////////////////////
	// Size
	public float GetCurrSprWidth()
	{
		return (currentSprInfo != null) ? currentSprInfo.originWidth : 0.0f;
	}

	public float GetCurrSprHeight()
	{
		return (currentSprInfo != null) ? currentSprInfo.originHeight : 0.0f;
	}

	/// <summary>
	/// Scales the picture to the given size in pixels; a negative size mirrors it.
	/// </summary>
	public void SetScalePixel(float fWidth, float fHeight)
	{
		if(GetCurrSprWidth() != 0.0f)
			localMatrix._11 = fWidth / GetCurrSprWidth();
		if(GetCurrSprHeight() != 0.0f)
			localMatrix._22 = fHeight / GetCurrSprHeight();
	}

	public void SetScalePixel(Vector2 vSize)
	{
		SetScalePixel(vSize.x, vSize.y);
	}

	public void SetScaleYPixel(float fHeight)
	{
		if(GetCurrSprHeight() != 0.0f)
			localMatrix._22 = fHeight / GetCurrSprHeight();
	}

	public Vector2 GetScalePixel()
	{
		return new Vector2(localMatrix._11 * GetCurrSprWidth(), localMatrix._22 * GetCurrSprHeight());
	}

	/// <summary>
	/// Shows only the part of the picture from x fLeft to fRight and y fTop to fBottom, in pixels
	/// of the picture (0,0 at its left-top); the part stays where it is in the picture.
	/// </summary>
	public void ClipRectPixel(float fLeft, float fRight, float fTop, float fBottom)
	{
		bClip = true;
		fClipLeft = fLeft;
		fClipRight = fRight;
		fClipTop = fTop;
		fClipBottom = fBottom;
	}

	public void SetZTest()
	{
		bZTest = true;
		ApplyShader();
	}

	public void SetMask()
	{
		bMask = true;
		ApplyShader();
	}

	//////////////////////////////////////////////////////////////////
	// Bounds and hits
	OrientedRect GetPictureRect()
	{
		OrientedRect orc = new OrientedRect();
		float fX = currentFrameSet.moveX, fY = currentFrameSet.moveY;
		orc.SetRect(fX - currentSprInfo.halfWidth, fY - currentSprInfo.halfHeight, fX + currentSprInfo.halfWidth, fY + currentSprInfo.halfHeight);
		return orc;
	}

	internal bool MergePictureBounds(Matrix2D mat, ref SERect rc, bool bAny)
	{
		if(currentSprInfo == null || currentFrameSet == null)
			return bAny;

		OrientedRect orc = GetPictureRect();
		orc.MultiplyMatrix(mat);
		SERect rcPicture = orc.GetBoundaryRect();
		if(bAny)
			rc.MergeRect(rcPicture);
		else
			rc = rcPicture;
		return true;
	}

	public override bool GetBoundaryRectThisOnly(out SERect rc, bool bApplyAniMatrix)
	{
		rc = new SERect(0.0f, 0.0f, 0.0f, 0.0f);
		return MergePictureBounds(bApplyAniMatrix ? aniMatrix : Matrix2D.Identity, ref rc, false);
	}

	/// <summary>
	/// The picture's bounds; on screen (bApplyAniMatrix) whatever hangs on it counts too.
	/// </summary>
	public override bool GetBoundaryRect(out SERect rc, bool bApplyAniMatrix)
	{
		return GetBoundaryRectWithChildren(out rc, bApplyAniMatrix);
	}

	public override OrientedRect getCollisionBoxWithIndex(int index, bool bApplyAniMatrix)
	{
		if(currentSprInfo == null || currentFrameSet == null || index < 0 || index >= currentSprInfo.collisionBox.Length)
			return null;

		SPRITE_DATA.CollisionBox box = currentSprInfo.collisionBox[index];
		OrientedRect orc = new OrientedRect();
		orc.SetRect(box.left + currentFrameSet.moveX, box.top + currentFrameSet.moveY, box.right + currentFrameSet.moveX, box.bottom + currentFrameSet.moveY);
		if(bApplyAniMatrix)
			orc.MultiplyMatrix(aniMatrix);
		return orc;
	}

	public override OrientedRect getCollisionBoxWithID(int id, bool bApplyAniMatrix)
	{
		if(currentSprInfo == null)
			return null;

		for(int i = 0; i < currentSprInfo.collisionBox.Length; i++)
		{
			if(currentSprInfo.collisionBox[i].colType == id)
				return getCollisionBoxWithIndex(i, bApplyAniMatrix);
		}
		return null;
	}

	/// <summary>
	/// Id of the first collision box under the point, or -1.
	/// </summary>
	public override int checkCollisionWithPoint(Vector2 vPos)
	{
		if(currentSprInfo == null)
			return -1;

		for(int i = 0; i < currentSprInfo.collisionBox.Length; i++)
		{
			if(getCollisionBoxWithIndex(i, true).PtInRect(vPos))
				return currentSprInfo.collisionBox[i].colType;
		}
		return -1;
	}

	//////////////////////////////////////////////////////////////////
	// Drawing
	/// <summary>
	/// Hands the quad to the renderer: picture size and offset (cut to the clip rect), then
	/// aniMatrix, with y flipped as for the other play objects.
	/// </summary>
	public override void PlayRenderObject()
	{
		if(currentSprInfo == null || currentFrameSet == null)
			return;

		AnimationPlay aniParent = parentPlayObject as AnimationPlay;
		if(aniParent != null)
		{
			if(aniParent.GetAnimationData() != null && aniParent.GetAnimationData().bDontRendering)
				return;
			if(linkTrackIndex >= 0 && aniParent.IsTrackVisible(linkTrackIndex) == false)
				return;
		}

		float fWidth = currentSprInfo.originWidth, fHeight = currentSprInfo.originHeight;
		float fLeft = 0.0f, fTop = 0.0f, fRight = fWidth, fBottom = fHeight;
		if(bClip)
		{
			fLeft = Mathf.Clamp(fClipLeft, 0.0f, fWidth);
			fRight = Mathf.Clamp(fClipRight, fLeft, fWidth);
			fTop = Mathf.Clamp(fClipTop, 0.0f, fHeight);
			fBottom = Mathf.Clamp(fClipBottom, fTop, fHeight);
		}
		if(fRight <= fLeft || fBottom <= fTop)
			return;

		float fCenterX = currentFrameSet.moveX - currentSprInfo.halfWidth + (fLeft + fRight) * 0.5f;
		float fCenterY = currentFrameSet.moveY - currentSprInfo.halfHeight + (fTop + fBottom) * 0.5f;
		Matrix2D mat = new Matrix2D(fRight - fLeft, 0, 0, fBottom - fTop, fCenterX, fCenterY) * aniMatrix;

		drawMatrix4x4.m00 = mat._11;
		drawMatrix4x4.m01 = mat._21;
		drawMatrix4x4.m10 = -mat._12;
		drawMatrix4x4.m11 = -mat._22;
		drawMatrix4x4.m03 = mat._31;
		drawMatrix4x4.m13 = -mat._32;

		Material material = renderer.materials[0];
		float fU = (fWidth != 0.0f) ? currentSprInfo.textureWidth_U / fWidth : 0.0f;
		float fV = (fHeight != 0.0f) ? currentSprInfo.textureHeight_V / fHeight : 0.0f;
		material.mainTextureOffset = new Vector2(currentSprInfo.textureX_U + fLeft * fU, 1.0f - currentSprInfo.textureY_V - fBottom * fV);
		material.mainTextureScale = new Vector2((fRight - fLeft) * fU, (fBottom - fTop) * fV);
		material.SetMatrix("_DrawMatrix", drawMatrix4x4);
		material.color = aniColor;
		material.SetPass(0);
		renderer.Render(0);
	}
}
