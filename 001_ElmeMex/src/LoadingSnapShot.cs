/*
 * Freezes a copy of a render texture onto a quad that survives scene loads. The mesh renderer
 * stays disabled, and OnRenderObject draws the quad by hand for the main camera. CreateSnapShot
 * builds the object; DoDestroy removes it at once.
 */
using UnityEngine;

public class LoadingSnapShot : MonoBehaviour {

    public static LoadingSnapShot shared = null;
    Texture tex;

    public static void CreateSnapShot(RenderTexture rt)
    {
        GameObject go = new GameObject("LoadingSnapShot");
        // AddComponent runs Awake straight away, so shared is set and the object is kept across
        // loads before Setup runs.
        LoadingSnapShot ss = go.AddComponent<LoadingSnapShot>();
        ss.Setup(rt);
    }

    void Awake()
    {
        shared = this;
        DontDestroyOnLoad(gameObject);
    }

    public void DoDestroy()
    {
        DestroyImmediate(gameObject);
    }

    void Setup(RenderTexture rt)
    {
        RenderTexture copy = new RenderTexture(rt.width, rt.height, rt.depth, rt.format);
        // Blit copies the current pixels, so later changes to rt do not alter the snapshot.
        Graphics.Blit(rt, copy);
        tex = copy;

        MeshRenderer mr = gameObject.AddComponent<MeshRenderer>();
        mr.material = new Material(BF2ShaderLink.shared.shader_ElmeMex_Sprite2DNone);
        mr.material.mainTexture = tex;

        Matrix4x4 mat = Matrix4x4.identity;
        mr.material.SetMatrix("_DrawMatrix", mat);
        mr.material.color = Color.white;

        MeshFilter mf = gameObject.AddComponent<MeshFilter>();

        Vector3[] vertices = new Vector3[4];
        Vector2[] uv = new Vector2[4], uv1 = null, uv2 = null;
        int[] triangles = new int[6];
        Mesh mesh = new Mesh();

        // Corners span x from -0.5 to 960.5 and y from -640.5 to 0.5, half a unit beyond a 960 by
        // 640 area; for example vertex 0 is (960.5, -640.5) with uv (1, 0).
        vertices[0] = new Vector3(960 + 0.5f, /* */ 0 - 0.5f - 640, 0);
        vertices[1] = new Vector3(0 - 0.5f, /* */ 0 - 0.5f - 640, 0);
        vertices[2] = new Vector3(960 + 0.5f, /* */ 0 + 0.5f, 0);
        vertices[3] = new Vector3(0 - 0.5f, /* */ 0 + 0.5f, 0);

        uv[0] = new Vector2(1.0f, 0.0f);
        uv[1] = new Vector2(0.0f, 0.0f);
        uv[2] = new Vector2(1.0f, 1.0f);
        uv[3] = new Vector2(0.0f, 1.0f);

        // Triangles 0-1-2 and 2-1-3 share the 1-2 diagonal and together cover the quad.
        triangles[0] = 0;
        triangles[1] = 1;
        triangles[2] = 2;
        triangles[3] = 2;
        triangles[4] = 1;
        triangles[5] = 3;

        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.uv1 = uv1;
        mesh.uv2 = uv2;
        mesh.triangles = triangles;
        mesh.RecalculateBounds();
        mesh.Optimize();
        mf.mesh = mesh;

        // Disabled so that normal rendering skips it; OnRenderObject draws it instead.
        mr.enabled = false;

        Debug.LogError("abc");
    }

    void OnRenderObject()
    {
        // Only the main camera draws it, so other cameras do not repeat the snapshot.
        if (Camera.current != Camera.main)
            return;
        if (renderer == null)
            return;

        renderer.materials[0].SetPass(0);
        renderer.Render(0);
    }

    void OnDestory()
    {
        shared = null;
    }
}
