/*
 * Builds and draws a flat textured ring whose segments fade in as progress grows. SetupDonutGauge
 * loads a sprite, falling back to a mask sprite if it is not found. It sets the material's
 * texture, shader and UV window, then builds one outer and one inner vertex at each angle step,
 * all transparent, joined by quads into a closed strip. SetRemainingRate raises the alpha of the
 * leading pairs in proportion to the rate. It writes the colours back to the mesh and reports when
 * the last vertex is opaque. PlayRenderObject turns the animation matrix into a Unity matrix and
 * draws the mesh by hand. VertexWeight is a separate oscillating value helper.
 */
using UnityEngine;

public class GUIDonutGaugePlay : PlayObjectBase, IPlayObjectManager
{
	Color[] colors;
	int triangleCount;
	int vertexCount;

	/// <summary>
	/// Alpha added to each revealed vertex per SetRemainingRate call. It also sets how many calls a
	/// segment needs to become opaque.
	/// </summary>
	float fAddAlphaValue = 0.05f;

	public Matrix4x4 drawMatrix4x4 = Matrix4x4.identity;

	//--------------------------------------------------------------------------------------------------
	//--------------------------------------------------------------------------------------------------

	public GUIDonutGaugePlay()
	{
	}

	/// <summary>
	/// Creates its own GameObject, builds the mesh, and appends the gauge to the parent's
	/// play-object manager only when a parent is given.
	/// </summary>
	public static GUIDonutGaugePlay CreateDonutGaugePlay( PlayObjectBase parentPlayObject, string ImageResourcePath, float fStartAngle, float fCirclePerAngle, Color targetColor )
	{
		GameObject gImage = new GameObject("GUIDonutGaugePlay");
		GUIDonutGaugePlay cPlayGauge = gImage.AddComponent<GUIDonutGaugePlay>();
		
		cPlayGauge.SetupDonutGauge(ImageResourcePath, fStartAngle, fCirclePerAngle, targetColor );
		
		if ( parentPlayObject != null )
		{
			parentPlayObject.playObjectManager.InsertToLast( cPlayGauge );
		}

		return cPlayGauge;
	}

	/// <summary>
	/// Counts how many fAddAlphaValue steps take alpha from 1 to 0 or below. That equals the calls
	/// a segment needs to go from transparent to opaque, about 20 at 0.05. The step must stay
	/// positive or the loop never ends.
	/// </summary>
	public int GetVertexAlphaPerFrame()
	{
		int iCount = 0;
		
		float val = 1.0f;
		
		while ( val > 0.0f )
		{
			val -= fAddAlphaValue;
			iCount++;
		}

		return iCount;
	}

	//--------------------------------------------------------------------------------------------------
	public void SetupDonutGauge( string ImagePath, float fStartAngle, float circlePerAngle, Color color )
	{
		SPRITE_DATA.SpriteData spriteData = SprMotManager.GetSprPtr(0, SprMotManager.GetSpriteDataIdx(0,ImagePath));

		if ( spriteData == null )
		{
			spriteData = SprMotManager.GetSprPtr(0, SprMotManager.GetSpriteDataIdx(0,"DATA/HELPER/MASK.ISP") );
		}
		
		gameObject.AddComponent<MeshRenderer>();

		renderer.material.mainTexture = spriteData.textures[0];
		renderer.material.shader = BF2ShaderLink.shared.shader_ElmeMex_Sprite2DAlphaBlend_VertexLit;

		// Offset and scale limit the 0..1 mesh UVs to the sprite's rectangle in the texture. The V
		// offset of 1 minus the sprite's V height puts that rectangle against the top edge of the
		// texture.
		renderer.material.mainTextureOffset = new Vector2(
			spriteData.GetSpriteInfo(0).textureX_U, 
			1.0f-spriteData.GetSpriteInfo(0).textureHeight_V);
		
		renderer.material.mainTextureScale = new Vector2(
			spriteData.GetSpriteInfo(0).textureWidth_U, 
			spriteData.GetSpriteInfo(0).textureHeight_V);
		
		float fScaleValue = 1.0f;
		
		float outterRadius = spriteData.GetSpriteInfo(0).originWidth / 2.0f;
		// The inner edge sits at two thirds of the outer radius, so the ring is one third of the
		// radius wide.
		float innerRadius = outterRadius / 3.0f * 2.0f;

		float CIRCLE_PER_ANGLE = circlePerAngle;
		// circlePerAngle is truncated to int and divides 360, so it must be at least 1. For
		// example, 2 gives 180 angles and 360 vertices.
		vertexCount = (360/((int)CIRCLE_PER_ANGLE))*2;
		triangleCount = vertexCount;
		
		// 1 vertex per angle
		Vector3[] vertices = new Vector3[vertexCount];
		Vector2[] uv = new Vector2[vertexCount];
		colors = new Color[vertexCount];
		
		float fUVRadiusOut = 0.5f; //기본 스프라이트가 동그라미 이므로 반지름을 구하기 위해서 미리 나눔.
		float fUVRadiusIn = 0.5f;
		// The inner UV radius is two thirds of 0.5, matching the inner vertex radius, so the inner
		// edge samples the texture at the same relative radius.
		float fUVRadiusInMask = fUVRadiusOut / 3.0f * 2.0f;
		float fUVRadiusInMask2 = fUVRadiusIn / 3.0f * 2.0f;
		int idx = 0;
		
		for( int i=0;i<vertexCount/2;i++ )
		{
			// A further -90 is added to fStartAngle. With the -90 passed by GUIDonutGaugeMain, the
			// first pair sits at -180 degrees, on the negative x axis.
			float angle = (fStartAngle-90.0f+i*CIRCLE_PER_ANGLE) * Mathf.Deg2Rad;
			vertices[idx].x = Mathf.Cos(angle)*outterRadius*fScaleValue;
			vertices[idx].y = Mathf.Sin(angle)*outterRadius*fScaleValue;
			vertices[idx].z = 0.0f;
			
			uv[idx].x = fUVRadiusOut + Mathf.Cos(angle)*fUVRadiusOut;
			uv[idx].y = fUVRadiusIn + Mathf.Sin(angle)*fUVRadiusIn;
			
			// Every vertex starts fully transparent; only SetRemainingRate raises alpha.
			colors[idx] = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
			
			idx++;
			
			vertices[idx].x = Mathf.Cos(angle)*innerRadius*fScaleValue;
			vertices[idx].y = Mathf.Sin(angle)*innerRadius*fScaleValue;
			vertices[idx].z = 0.0f;
			
			uv[idx].x = fUVRadiusOut + Mathf.Cos(angle)*fUVRadiusInMask; //outter랑 똑같이. 
			uv[idx].y = fUVRadiusIn + Mathf.Sin(angle)*fUVRadiusInMask2;
			
			colors[idx] = new Color( 1.0f, 1.0f, 1.0f, 0.0f );
			
			idx++;
		}
		
		idx = 0;
		int[] triangles = new int[triangleCount*3];
		
		// Each pass adds two triangles between consecutive vertex pairs. With 360 vertices this is
		// 179 quads and 1074 indices.
		for( int i=0;i<(triangleCount-2)/2;i++ )
		{
			triangles[idx++] = i*2;
			triangles[idx++] = i*2+2;
			
			triangles[idx++] = i*2+1;
			triangles[idx++] = i*2+1;
			triangles[idx++] = i*2+2;
			triangles[idx++] = i*2+3;
		}
		
		// A closing quad joins the last pair back to the first. With the loop, this fills the
		// triangleCount*3 array exactly: 1074 + 6 = 1080.
		triangles[idx++] = vertexCount-2;
		triangles[idx++] = 0;
		triangles[idx++] = vertexCount-1;
		triangles[idx++] = vertexCount-1;
		triangles[idx++] = 0;
		triangles[idx++] = 1;
		
		Mesh mesh = new Mesh();

		// Build mesh
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.SetTriangles( triangles, 0 );

		// This colours array is kept so SetRemainingRate can change it in place and assign it
		// again.
		mesh.colors = colors;
		
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		
		gameObject.AddComponent<MeshFilter>().mesh = mesh;
	}

	public bool SetRemainingRate( float fRemainingRate )
	{
		// A zero rate leaves the colours untouched and reports not finished.
		if ( fRemainingRate == 0.0f )
		{
			return false;
		}

		// Number of leading vertex pairs revealed, truncated toward zero; 180 pairs at rate 0.5
		// gives 90. A rate above 1 would index past the array.
		int iIndex = ( int )( ( vertexCount / 2 ) * fRemainingRate );

		for ( int i = 0; i < iIndex; i++ )
		{
			// Every revealed pair gains alpha on each call, so segments revealed earlier are
			// further along in fading in.
			colors[i*2].a = Mathf.Min( colors[i*2].a + fAddAlphaValue, 1.0f );
			colors[i*2 + 1].a = Mathf.Min( colors[i*2 + 1].a + fAddAlphaValue, 1.0f );
		}

		gameObject.GetComponent<MeshFilter>().mesh.colors = colors;

		// Only the last vertex is checked. It is revealed only at rate 1, and earlier pairs have
		// had at least as many increments, so true means the whole ring is opaque.
		if ( colors[vertexCount - 1].a >= 1.0f )
		{
			return true;
		}

		return false;
	}
	
	protected override void Awake()
	{
		base.Awake();
	}
	
	public GameObject GetGameObject()
	{
		return(gameObject);
	}
	
	public virtual void FixedPlay()
	{
		UpdateAniMatrix();
		playObjectManager.FixedPlay();
	}
	
	public override void PlayRenderObject()
	{
		// Copies the 2D scale/rotation and translation of aniMatrix into Unity's matrix in
		// transposed layout, negating the y row to flip the vertical axis.
		drawMatrix4x4.m00 = aniMatrix._11;
		drawMatrix4x4.m01 = aniMatrix._21;
		drawMatrix4x4.m10 = -aniMatrix._12;
		drawMatrix4x4.m11 = -aniMatrix._22;
		drawMatrix4x4.m03 = aniMatrix._31;
		drawMatrix4x4.m13 = -aniMatrix._32;

		// The view-projection times this matrix goes to the shader's _DrawMatrix, and the
		// animation colour tints the material before the draw.
		renderer.materials[0].SetMatrix("_DrawMatrix", PlayObjectRoot.matVP * drawMatrix4x4);
		renderer.materials[0].color = aniColor;
		renderer.materials[0].SetPass (0);

		renderer.Render(0);
	}
	
	//--------------------------------------------------------------------------------------------------
	//--------------------------------------------------------------------------------------------------
	// IPlayObjectManager Start
	//--------------------------------------------------------------------------------------------------
	//--------------------------------------------------------------------------------------------------
	public PlayObjectManager GetPlayObjectManager()
	{
		return(playObjectManager);
	}
	
	public void SetLayerInManager( int nLayer )
	{
		nLayerInManager = nLayer;
	}
	
	public int GetLayerInManager()
	{
		return(nLayerInManager);
	}
	//--------------------------------------------------------------------------------------------------
	//--------------------------------------------------------------------------------------------------
	public override int checkCollisionWithPoint(Vector2 vPos)
	{
		// Hit test uses the mesh's local bounds as a rectangle transformed by aniMatrix; 0 means a
		// hit and -1 a miss.
		Bounds bounds = GetComponent<MeshFilter>().mesh.bounds;
		
		Rect rcBounds = new Rect(bounds.min.x, bounds.min.y, bounds.size.x, bounds.size.y);
		OrientedRect orRect = new OrientedRect(rcBounds);
		
		orRect.MultiplyMatrix(aniMatrix);
		
		if ( orRect.PtInRect(vPos) == true )
		{
			return(0);
		}
		
		return(-1);
	}
	
	public override OrientedRect getCollisionBoxWithID(int id)
	{
		return(null);
	}

	public override OrientedRect getCollisionBoxWithID( int id, bool bApplyAniMatrix )
	{
		return null;
	}

	public override enPlayObjectType GetPlayObjectType()
	{
		return( enPlayObjectType.LINE ); // temp : LINE = 바운더리 박스 X
	}
	//--------------------------------------------------------------------------------------------------
	//--------------------------------------------------------------------------------------------------
	// IPlayObjectManager End
	//--------------------------------------------------------------------------------------------------
	//--------------------------------------------------------------------------------------------------
	public void Destroy()
	{
		GetPlayObjectManager().DestroyAllObject(true);
	}

	public override bool GetBoundaryRect( out SERect rc, bool bApplyAniMatrix )
	{
		rc.left = 0.0f;
		rc.right = 0.0f;
		rc.bottom = 0.0f;
		rc.top = 0.0f;
		
		return(false);
	}
	
	protected override void OnDestroy()
	{
		// During application quit the base teardown is skipped.
		if ( BF2Global.bOnApplicationQuit == true )
			return;
		
		base.OnDestroy();
	}
	//--------------------------------------------------------------------------------------------------
};




/// <summary>
/// 정점과 uv값의 가중치를 공유할 클래스
/// 확장이나, 가중치 공유에는 큰 문제가 없으나
/// 가중치(알파블렌딩) / 정점좌표(정점좌표에 따라 후에 게이지차오름효과 및 게이지중앙점프효과( maxVertexHeightCount 확장 ])가 다름
/// </summary>
public class VertexWeight
{
	public Vector2 weight; // 실제 적용 가중치
	private float fWeightValue;
	public float addWeightValue = 0.02f;
	/// <summary>
	/// True while the value is rising, false while it is falling.
	/// </summary>
	private bool bOverThanZeroWeightValue = true;

	public VertexWeight(int maxVertexHeightCount, float startWeightValue, float addWeightValue_)
	{
		addWeightValue = addWeightValue_;
	}

	/// <summary>
	/// Each call moves fWeightValue by addWeightValue, rising to 1 or a little past, then falling
	/// to -1, and so on. weight.x is the value times 30, so it swings between about -30 and 30. At
	/// 0.02 the first rise from 0 takes about 50 calls.
	/// </summary>
	public void ProcessVertexWeight()
	{
		// 가중치 증감
		if (bOverThanZeroWeightValue)
		{
			fWeightValue += addWeightValue;
			
			if ( fWeightValue >= 1.0f )
			{
				bOverThanZeroWeightValue = false;
			}
		}
		else
		{
			fWeightValue -= addWeightValue;
			
			if ( fWeightValue <= -1.0f )
			{
				bOverThanZeroWeightValue = true;
			}
		}

		weight = new Vector2(( fWeightValue * 300.0f / 10.0f ), 0.0f ); // 10.0f == COEFFICIENT
	}
}
