using UnityEngine;

/// <summary>
/// Same quad as CreateSharedMesh, but at z -90, the depth of the filled dial, and without an
/// OrientedRect copy.
/// </summary>
public class CreateSharedMesh_Mask : MonoBehaviour
{
	///<summary>
	/// 텍스트 스프라이트 플레이용 공유 메쉬
	///</summary>
	public static CreateSharedMesh_Mask shared = null;

	public Vector3[] v3Ver = new Vector3[4];
	public Vector2[] v2UV = new Vector2[4];
	public int[] nTri = new int[6];

    /// <summary>
    /// Each call returns a new Mesh built from copies of the arrays.
    /// </summary>
    public Mesh CreateMesh()
    {
        Mesh newMesh = new Mesh();
        newMesh.name = "SpritePlay_Mesh_Mask";
        newMesh.vertices = v3Ver;
        newMesh.uv = v2UV;
        newMesh.triangles = nTri;

        return newMesh;
    }

	// Use this for initialization
	void Awake ()
	{
        DontDestroyOnLoad(gameObject);

		shared = this;
        
        v3Ver = new Vector3[4];
        v2UV = new Vector2[4];
        nTri = new int[6];

        v3Ver[0] = new Vector3(.5f, .5f, -90.0f);		// 점0 위치값
        v3Ver[1] = new Vector3(-.5f, .5f, -90.0f);		// 점1 위치값
        v3Ver[2] = new Vector3(.5f, -.5f, -90.0f);		// 점2 위치값
        v3Ver[3] = new Vector3(-.5f, -.5f, -90.0f); // 점3 위치값
			
		// 점0에 대한 매핑 좌표는 (1, 0)이다. Unity's UV v origin is left-bottom
		v2UV[0] = new Vector2(1, 0);

		// 점1에 대한 매핑 좌표는 (0, 0)이다. 
		v2UV[1] = new Vector2(0, 0);

		// 점2에 대한 매핑 좌표는 (1, 1)이다. 
		v2UV[2] = new Vector2(1, 1);

		// 점3에 대한 매핑 좌표는 (0, 1)이다.  
		v2UV[3] = new Vector2(0, 1 ); 

		// 삼각형1 구성
		nTri[0] = 0; // 0번째 점
		nTri[1] = 1; // 1번째 점
		nTri[2] = 2; // 2번째 점

		//삼각형2 구성					
		nTri[3] = 2; // 2번째 점
		nTri[4] = 1; // 1번째 점
		nTri[5] = 3; // 3번째 점
	}
	
	/// <summary>
	/// shared stays set while the application quits and is cleared otherwise.
	/// </summary>
	void OnDestroy()
	{
        if (BF2Global.bOnApplicationQuit)
            return;
        shared = null;
	}

}
