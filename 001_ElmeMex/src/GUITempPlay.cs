/*
 * Draws a 30 by 30 vertex grid textured with the first sprite of the upgrade effect sprite file,
 * using a vertex-weight shader. Every vertex has its own VertexWeight, whose weight is copied into
 * the mesh's uv2 channel. FixedPlay updates the animation matrix, then the child objects, then
 * advances every weight and uploads them again. PlayRenderObject converts the animation matrix
 * into a Unity Matrix4x4 with y flipped and renders with the root view-projection matrix.
 */
using UnityEngine;

public class GUITempPlay : PlayObjectBase, IPlayObjectManager
{
	int vertexCount;
	int triangleCount;
	
	float fSizeX = 300f;
	float fSizeY = 300f;
	
	public Matrix4x4 drawMatrix4x4 = Matrix4x4.identity;
	
	VertexWeight[] weights;
	
	public static GUITempPlay Create(PlayObjectBase parentPlayObject)
	{
		GameObject go = new GameObject("GUITempPlay");
		GUITempPlay playObjNumura = go.AddComponent<GUITempPlay>();
		
		// The mesh is built at creation; without a parent the object is not inserted into any
		// manager.
		playObjNumura.SetupVertex();
		

		// 만약 Parent 가 있다면
		if(parentPlayObject != null)
		{
			parentPlayObject.playObjectManager.InsertToLast(playObjNumura);
		}

		return playObjNumura;		
	}
	public void SetupVertex()
	{
		SPRITE_DATA.SpriteData spriteData = SprMotManager.GetSprPtr(0, SprMotManager.GetSpriteDataIdx(0, BF2FilePath.BUILTIN_SHOP + "UPGRADE/SHOP_UPGRADE_EFFECT.ISP"));
		// If the sprite is missing, this returns before any renderer or mesh is added.
		if(spriteData == null)
		{
			Debug.Log("donut gauge error..");
			return;
		}
		
		gameObject.AddComponent<MeshRenderer>();
		renderer.material.mainTexture = spriteData.textures[0];
		renderer.material.shader = BF2ShaderLink.shared.shader_ElmeMex_TestVertexWeight;
		// The offset and scale crop the texture to the sprite's rectangle, from U 0 to
		// textureWidth_U and from V 1 minus textureHeight_V up to 1.
		renderer.material.mainTextureOffset = new Vector2(
			0f, 
			1 - spriteData.GetSpriteInfo(0).textureHeight_V
			);
		renderer.material.mainTextureScale = new Vector2(
			spriteData.GetSpriteInfo(0).textureWidth_U, 
			spriteData.GetSpriteInfo(0).textureHeight_V
			);

		int xCount = 30;
		int yCount = 30;		
		
		// 30 by 30 gives 900 vertices and 29 times 29 times 2, or 1682, triangles, so 5046
		// indices.
		vertexCount = xCount * yCount;
		triangleCount = (xCount-1) * (yCount-1) * 2;
		
		
		Vector3[] vertices = new Vector3[vertexCount];
		Vector2[] uv = new Vector2[vertexCount];
		weights = new VertexWeight[vertexCount];
		int[] tri = new int[triangleCount * 3];
		
		for(int y=0;y<yCount;y++)
		{
			for(int x=0;x<xCount;x++)
			{
				weights[y*xCount+x] = new VertexWeight(yCount, y, 0.1f);	
				
				// Each cell is 300 units, offset by one cell: x=0 gives -300 and x=29 gives 8400,
				// and y is negated so rows run downward. UV advances 0.5 per cell, so x=2 reaches
				// u=1.
				vertices[y*xCount+x] = new Vector3(fSizeX * (x-1), fSizeY * (-y+1), 0f);
				uv[y*xCount+x] = new Vector2(x*0.5f, 1f - y*0.5f);
			}
		}
		
		int idx=0;
		for(int y=0;y<yCount-1;y++)
		{
			for(int x=0;x<xCount-1;x++)
			{
				// Each cell with top-left index i becomes triangles (i+1, i, i+31) and (i+31, i,
				// i+30); the cell at x=0, y=0 gives (1,0,31) and (31,0,30).
				tri[idx++] = y*xCount + x + 1;
				tri[idx++] = y*xCount + x;
				tri[idx++] = y*xCount + x + xCount + 1;
				
				tri[idx++] = y*xCount + x + xCount + 1;
				tri[idx++] = y*xCount + x;
				tri[idx++] = y*xCount + x + xCount;
			}
		}
		
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.uv = uv;
		
		
		Vector2[] tempWeight = new Vector2[vertexCount];
		for(int xz=0;xz<tempWeight.Length;xz++)
		{
			tempWeight[xz] = weights[xz].weight;
		}
		// The weights travel to the shader in the second UV channel.
		mesh.uv2 = tempWeight;
		
		mesh.SetTriangles(tri, 0);
		
		gameObject.AddComponent<MeshFilter>().mesh = mesh;
	}
	
	/// <summary>
	/// Every call advances each weight one step and uploads a newly allocated uv2 array.
	/// </summary>
	public void FixedPlayVertex()
	{
		Vector2[] tempWeight = new Vector2[vertexCount];
		for(int i=0;i<tempWeight.Length;i++)
		{
			weights[i].ProcessVertexWeight();
			tempWeight[i] = weights[i].weight;
		}
		gameObject.GetComponent<MeshFilter>().mesh.uv2 = tempWeight;		
	}

	public PlayObjectManager GetPlayObjectManager() { return playObjectManager; }
	
	public void SetLayerInManager(int nLayer) { nLayerInManager = nLayer; }
	public int GetLayerInManager() { return nLayerInManager; }
	
	public void Destroy() { GetPlayObjectManager().DestroyAllObject(true); }
	public GameObject GetGameObject() { return gameObject; }

	/// <summary>
	/// The matrix is updated before the children play, and the vertex weights are advanced last.
	/// </summary>
	public virtual void FixedPlay()
	{
		UpdateAniMatrix();
		playObjectManager.FixedPlay();
		FixedPlayVertex();
	}

	protected override void Awake ()
	{
		base.Awake ();		
	}
	protected override void OnDestroy()
	{
		base.OnDestroy ();
	}
	public override void PlayRenderObject ()
	{
		// Rows and columns are swapped and the second row and the y translation are negated,
		// flipping y; e.g. aniMatrix._32 = 100 gives m13 = -100.
		drawMatrix4x4.m00 = aniMatrix._11;
		drawMatrix4x4.m01 = aniMatrix._21;
		drawMatrix4x4.m10 = -aniMatrix._12;
		drawMatrix4x4.m11 = -aniMatrix._22;
		drawMatrix4x4.m03 = aniMatrix._31;
		drawMatrix4x4.m13 = -aniMatrix._32;

		renderer.materials[0].SetMatrix("_DrawMatrix", PlayObjectRoot.matVP*drawMatrix4x4);
		renderer.materials[0].color = aniColor;
		renderer.materials[0].SetPass(0);
		
		renderer.Render(0);
	}
}
