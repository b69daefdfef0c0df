using UnityEngine;

/// <summary>
/// Scene-persistent source of the shared unit quad. shared points to the last instance to wake.
/// </summary>
public class CreateSharedMesh : MonoBehaviour
{
	///<summary>
	/// 텍스트 스프라이트 플레이용 공유 메쉬
	///</summary>
	public static CreateSharedMesh shared = null;

	public OrientedRect orcSharedMeshVertex = new OrientedRect();
	public Vector3[] v3Ver = new Vector3[4];
	public Vector2[] v2UV = new Vector2[4];
	public int[] nTri = new int[6];


    /// <summary>
    /// Each call returns a new Mesh built from copies of the arrays, so meshes made earlier keep
    /// their data if the arrays change.
    /// </summary>
    public Mesh CreateMesh()
    {
        Mesh newMesh = new Mesh();
        newMesh.name = "SpritePlay_Mesh";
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
        
        // Overwrites any serialized array values so every instance starts from the same quad.
        v3Ver = new Vector3[4];
        v2UV = new Vector2[4];
        nTri = new int[6];

        // This is a 1x1 quad centred on the origin, and orcSharedMeshVertex must hold the same
        // corners. u follows x while v runs against y. Triangles (0,1,2) and (2,1,3) share the 1-2
        // diagonal and wind the same way.
        orcSharedMeshVertex.p[0] = v3Ver[0] = new Vector3(.5f, .5f, 0.0f);		// 점0 위치값
        orcSharedMeshVertex.p[1] = v3Ver[1] = new Vector3(-.5f, .5f, 0.0f);		// 점1 위치값
        orcSharedMeshVertex.p[2] = v3Ver[2] = new Vector3(.5f, -.5f, 0.0f);		// 점2 위치값
        orcSharedMeshVertex.p[3] = v3Ver[3] = new Vector3(-.5f, -.5f, 0.0f);		// 점3 위치값
			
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
    /// shared stays set while the application quits and is cleared on any other destruction.
    /// </summary>
    void OnDestroy()
    {
        if (BF2Global.bOnApplicationQuit)
            return;
        shared = null;
    }
}
