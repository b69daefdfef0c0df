/*
 * Builds procedural meshes for three drawable play objects: a circular timer (a filled fan or a
 * ring), a rounded box whose two horizontal edges may differ in width, and a line strip. Each
 * static Create method makes a new GameObject, adds the component, builds its mesh through the
 * matching Setup method, and appends it to the parent's playObjectManager when a parent is given.
 * Setup adds a MeshRenderer and MeshFilter on first use and picks a shader from
 * BF2ShaderLink.shared. At render time each class converts the inherited aniMatrix into a Unity
 * matrix and passes it to the shader as _DrawMatrix together with aniColor. After setup,
 * CircleTimerPlay can also reshape its mesh through SetRemainingRate.
 */
using UnityEngine;

/// <summary>
/// Disc or ring that shows a remaining fraction: with innerSize 0 it is a triangle fan that loses
/// triangles, otherwise a ring of outer/inner vertex pairs whose alpha is set pair by pair.
/// </summary>
public class CircleTimerPlay : PlayObjectBase, IPlayObjectManager
{
    /// <summary>
    /// Kept from setup so SetRemainingRate can rebuild indices or alpha against the same layout;
    /// colors is the live array that SetRemainingRate edits and assigns again.
    /// </summary>
    private int triangleCount, vertexCount;
    private Color[] colors;

    /// <summary>
    /// innerSize 0 selects the filled fan in both SetupCircleTimer and SetRemainingRate; splitCount
    /// is the number of 2-degree steps in ring mode.
    /// </summary>
    private int outerSize, innerSize, splitCount;
    private float fFadeAlphaSpeed = 0.2f;

    /// <summary>
    /// Reused on every render; only six entries are overwritten, so the rest keep their identity
    /// values (m22 and m33 stay 1).
    /// </summary>
    public Matrix4x4 drawMatrix4x4 = Matrix4x4.identity;

    /// <summary>
    /// AddComponent runs Awake before SetupCircleTimer, so base initialisation comes before the
    /// mesh is built; in ring mode a non-null custumSize needs one entry per 2-degree step, 180 in
    /// all; without a parent the object is inserted into no manager.
    /// </summary>
    public static CircleTimerPlay CreateCircleTimerPlay(PlayObjectBase parentPlayObject, int outerSize, int innerSize, float fStartAngle, Color color, bool bZTest, int[] custumSize)
    {
        GameObject go = new GameObject("CircleTimerPlay");
        CircleTimerPlay play = go.AddComponent<CircleTimerPlay>();
        play.SetupCircleTimer(outerSize, innerSize, fStartAngle, color, bZTest, custumSize);

        if (parentPlayObject != null)
            parentPlayObject.playObjectManager.InsertToLast(play);

        return play;
    }

    public void SetupCircleTimer(int outerSize_, int innerSize_, float fStartAngle, Color color, bool bZTest, int[] custumSize)
    {
        // In ring mode every vertex starts fully transparent: SetRemainingRate raises alpha pair
        // by pair, so nothing shows before the first call. Filled mode keeps the colour's alpha.
        if (innerSize_ != 0)
            color.a = 0.0f;

        outerSize = outerSize_;
        innerSize = innerSize_;

        // angleUnit is the step in degrees between neighbouring rim vertices.
        float size = outerSize;
        float size2 = innerSize;
        float angleUnit = 2;
        if (innerSize == 0)
        {
            // Centre vertex plus 180 rim vertices, one every 2 degrees, the last one 358 degrees
            // after the first.
            vertexCount = 181;
        }
        else
        {
            // 360 / 2 = 180 steps, each with an outer and an inner vertex, so 360 vertices.
            splitCount = 360 / (int)angleUnit;
            vertexCount = splitCount * 2;
        }

        // A fan of n vertices has n - 2 triangles (181 gives 179); a ring closed back on itself
        // has as many triangles as vertices.
        if (innerSize == 0)
            triangleCount = vertexCount - 2;
        else
            triangleCount = vertexCount;

        Vector3[] vers = new Vector3[vertexCount];
        colors = new Color[vertexCount];

        int vidx = 0, tidx = 0;
        int[] tris = new int[triangleCount * 3];

        if (innerSize == 0)
        {
            // Centre vertex at the origin; in filled mode it and the rim sit at z = -90, while
            // ring vertices use z = 0.
            vers[vidx] = Vector3.zero;
            vers[vidx++].z = -90.0f;

            for (int i = 0; i < vertexCount - 1; i++)
            {
                // Example: fStartAngle 0 puts the first rim vertex at -90 degrees, i.e. (0, -size)
                // in mesh space, and each further vertex 2 degrees on.
                float angle = Mathf.Deg2Rad * (fStartAngle - 90.0f + i * angleUnit);
                vers[vidx].x = Mathf.Cos(angle) * size;
                vers[vidx].y = Mathf.Sin(angle) * size;
                vers[vidx++].z = -90.0f;
                colors[vidx - 1] = color;
            }

            vidx = 0;
            for (int i = 0; i < triangleCount; i++)
            {
                // Triangle i joins the centre with rim vertices i + 1 and i + 2, so the last
                // triangle (i = 178) ends at vertex 180.
                tris[tidx++] = 0;
                tris[tidx++] = i + 1;
                tris[tidx++] = i + 2;
            }
        }
        else
        {
            // Vertices are stored in pairs at the same angle: even index on the outer edge, odd
            // index on the inner edge.
            for (int i = 0; i < vertexCount / 2; i++)
            {
                float angle = Mathf.Deg2Rad * (fStartAngle - 90.0f + i * angleUnit);
                if (custumSize != null)
                {
                    // vidx / 2 equals i for both the outer (2i) and the inner (2i + 1) vertex, so
                    // custumSize[i] pulls the outer edge in and pushes the inner edge out by the
                    // same amount, thinning the ring at that step.
                    vers[vidx].x = Mathf.Cos(angle) * (size - custumSize[vidx / 2]);
                    vers[vidx].y = Mathf.Sin(angle) * (size - custumSize[vidx / 2]);
                    vers[vidx].z = 0;
                    colors[vidx] = color;
                    vidx++;
                    vers[vidx].x = Mathf.Cos(angle) * (size2 + custumSize[vidx / 2]);
                    vers[vidx].y = Mathf.Sin(angle) * (size2 + custumSize[vidx / 2]);
                    vers[vidx].z = 0;
                    // The inner edge gets half the colour, which scales all four channels
                    // including alpha.
                    colors[vidx] = color * 0.5f;
                    vidx++;
                }
                else
                {
                    vers[vidx].x = Mathf.Cos(angle) * size;
                    vers[vidx].y = Mathf.Sin(angle) * size;
                    vers[vidx].z = 0;
                    colors[vidx] = color;
                    vidx++;

                    vers[vidx].x = Mathf.Cos(angle) * size2;
                    vers[vidx].y = Mathf.Sin(angle) * size2;
                    vers[vidx].z = 0;
                    colors[vidx] = color;
                    vidx++;
                }
            }

            vidx = 0;
            // 179 quads join pair i to pair i + 1 (two triangles each, 358 triangles); the closing
            // quad below adds the last two, giving 360.
            for (int i = 0; i < (triangleCount - 2) / 2; i++)
            {
                tris[tidx++] = i * 2;
                tris[tidx++] = i * 2 + 2;
                tris[tidx++] = i * 2 + 1;

                tris[tidx++] = i * 2 + 1;
                tris[tidx++] = i * 2 + 2;
                tris[tidx++] = i * 2 + 3;
            }
            // Closing quad: links the last outer/inner pair (358, 359) back to pair 0 so the ring
            // has no seam.
            tris[tidx++] = vertexCount - 2;
            tris[tidx++] = 0;
            tris[tidx++] = vertexCount - 1;

            tris[tidx++] = vertexCount - 1;
            tris[tidx++] = 0;
            tris[tidx++] = 1;

        }


        // Triangles go to submesh 0; bounds are recalculated so that checkCollisionWithPoint reads
        // bounds that match these vertices.
        Mesh m = new Mesh();
        m.vertices = vers;
        m.colors = colors;
        m.SetTriangles(tris, 0);

        m.RecalculateNormals();
        // Mesh's bounding box will not updated until following.
        m.RecalculateBounds();

        // On first setup both MeshRenderer and MeshFilter are added; a later setup on the same
        // object only replaces the mesh.
        if (renderer == null)
        {
            gameObject.AddComponent<MeshRenderer>();
            gameObject.AddComponent<MeshFilter>().mesh = m;
        }
        else
        {
            gameObject.GetComponent<MeshFilter>().mesh = m;
        }

        // bZTest chooses between two shaders; renderer.material gives this object its own material
        // instance before the shader is set.
        if (bZTest == true)
            renderer.material.shader = BF2ShaderLink.shared.shader_ElmeMex_White_ZTest;
        else
            renderer.material.shader = BF2ShaderLink.shared.shader_ElmeMex_White;
    }

    /// <summary>
    /// fRemainingRate is the visible fraction (1 full, 0 empty); fMaxRate is read only in ring
    /// mode, where it caps how much of the ring can be lit.
    /// </summary>
    public void SetRemainingRate(float fRemainingRate, float fMaxRate)
    {
        if (innerSize == 0)
        {
            // Triangles are dropped from the start of the fan. Example: rate 0.5 gives (int)(179 *
            // 0.5) = 89 removed and 90 kept, using rim vertices 90 to 180.
            int removeTriCount = (int)(triangleCount * (1 - fRemainingRate));
            // At rate 0 all 179 would be removed; one triangle is kept instead so the index array
            // is never empty.
            if (triangleCount == removeTriCount)
                removeTriCount = triangleCount - 1;

            int newTriCount = triangleCount - removeTriCount;

            int idx = 0;
            int[] tris = new int[newTriCount * 3];
            for (int i = 0; i < newTriCount; i++)
            {
                tris[idx++] = 0;
                tris[idx++] = removeTriCount + i + 1;
                tris[idx++] = removeTriCount + i + 2;
            }

            // Only the index buffer changes; vertices and colours from setup stay as they are.
            gameObject.GetComponent<MeshFilter>().mesh.SetTriangles(tris, 0);
        }
        else
        {
            // Fractions become vertex counts rounded down to an even number so they land on an
            // outer/inner pair. Example: rate 0.5 and max 1 give 180 and 360.
            int vertexIndex = (int)(vertexCount * fRemainingRate);
            int vertexMaxIndex = (int)(vertexCount * fMaxRate);
            vertexIndex -= (vertexIndex % 2);
            vertexMaxIndex -= (vertexMaxIndex % 2);

            // The lit part never goes past the cap set by fMaxRate.
            if (vertexIndex >= vertexMaxIndex)
                vertexIndex = vertexMaxIndex;

            // Pairs before vertexIndex are opaque except within 1% of the circle below the rate,
            // where alpha ramps linearly. Example at rate 0.5: pair 178 has fIndexRate 0.494, not
            // below 0.49, so alpha = (0.5 - 0.494) / 0.01 ≈ 0.56, while pair 176 (0.489) is fully
            // opaque.
            for (int i = 0; i < vertexIndex; i += 2)
            {
                float fIndexRate = i / (float)vertexCount;
                if (fIndexRate < fRemainingRate - 0.01f)
                {
                    colors[i].a = 1.0f;
                    colors[i + 1].a = 1.0f;
                }
                else
                {
                    colors[i].a = (fRemainingRate - fIndexRate) / 0.01f;
                    colors[i + 1].a = (fRemainingRate - fIndexRate) / 0.01f;
                }
            }

            // Every pair from the last one down to vertexIndex is hidden, clearing any alpha left
            // by an earlier, larger rate.
            for (int i = vertexCount - 2; i >= vertexIndex; i -= 2)
            {
                colors[i].a = 0;
                colors[i + 1].a = 0;
            }

            // Mesh.colors copies the array, so the edited array must be assigned again for the
            // change to show.
            gameObject.GetComponent<MeshFilter>().mesh.colors = colors;
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }
    
    public GameObject GetGameObject()
    {
        return this.gameObject;
    }
    /// <summary>
    /// The object's own matrix update runs before its children's FixedPlay.
    /// </summary>
    public virtual void FixedPlay()
    {
        UpdateAniMatrix();
        playObjectManager.FixedPlay();
    }
    public override void PlayRenderObject()
    {
        /// <summary>
		///  OrientedRect.MultiplyMatrix, Shader.hlsl, DrawProjectRect update 각각 수정 or 변경 요약하면
		///  drawMatrix4x4 적용
		/// </summary>
        drawMatrix4x4.m00 = aniMatrix._11;
        // aniMatrix is read as a row-vector 2D affine transform (_11, _12, _21, _22 linear part,
        // _31, _32 translation) and written into Unity's matrix transposed, with the y row
        // negated. Example: an identity aniMatrix gives m11 = -1, mirroring the mesh vertically.
        drawMatrix4x4.m01 = aniMatrix._21;
        drawMatrix4x4.m10 = -aniMatrix._12;
        drawMatrix4x4.m11 = -aniMatrix._22;
        drawMatrix4x4.m03 = aniMatrix._31;
        drawMatrix4x4.m13 = -aniMatrix._32;
        // The matrix, aniColor and pass 0 are set on the first material before Render(0) draws the
        // mesh with them.
        renderer.materials[0].SetMatrix("_DrawMatrix", drawMatrix4x4);

        renderer.materials[0].color = aniColor;
        renderer.materials[0].SetPass(0);
        renderer.Render(0);
    }
    // Manager Interface 구현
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

    public override int checkCollisionWithPoint(UnityEngine.Vector2 vPos)
    {
        // Hit test on the mesh's axis-aligned local bounds mapped through aniMatrix, so in ring
        // mode a point in the empty centre still counts; returns 0 on a hit and -1 otherwise.
        Bounds box = base.GetComponent<MeshFilter>().mesh.bounds;
        Rect boxRect = new Rect(box.min.x, box.min.y, box.size.x, box.size.y);
        OrientedRect orc = new OrientedRect(boxRect);
        orc.MultiplyMatrix(aniMatrix);

        if (orc.PtInRect(vPos) == true)
            return 0;

        return -1;
    }
    /// <summary>
    /// No per-id collision boxes exist, with or without aniMatrix applied.
    /// </summary>
    public override OrientedRect getCollisionBoxWithID(int id)
    {
        return null;
    }

    public override OrientedRect getCollisionBoxWithID(int id, bool bApplyAniMatrix)
    {
        return null;
    }

    public override enPlayObjectType GetPlayObjectType()
    {
        return enPlayObjectType.LINE;
    }

    public void Destroy()
    {
        GetPlayObjectManager().DestroyAllObject(true);
    }
    /// <summary>
    /// The out rect must be assigned, so it is zeroed; false reports that no boundary rect is
    /// available.
    /// </summary>
    public override bool GetBoundaryRect(out SERect rc, bool bApplyAniMatrix)
    {
        rc.left = 0;
        rc.right = 0;
        rc.bottom = 0;
        rc.top = 0;
        return false;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
    
}

/// <summary>
/// Rounded box drawn as one triangle fan: four arc corners of radius round, with widthTop setting
/// the edge at negative y and width the edge at positive y, so unequal widths give a trapezoid.
/// </summary>
public class EllipsePlay : PlayObjectBase, IPlayObjectManager
{
    public Matrix4x4 drawMatrix4x4 = Matrix4x4.identity;

    /// <summary>
    /// Square box: width, height and widthTop all equal size.
    /// </summary>
    public static EllipsePlay CreateEllipsePlay(PlayObjectBase parentPlayObject, int size, int round, Color color)
    {
        GameObject go = new GameObject("EllipsePlay");
        EllipsePlay play = go.AddComponent<EllipsePlay>();
        play.SetupEllipse(size, size, size, round, color);

        if (parentPlayObject != null)
            parentPlayObject.playObjectManager.InsertToLast(play);

        return play;
    }
    /// <summary>
    /// Rectangle: widthTop equals width, so both horizontal edges match.
    /// </summary>
    public static EllipsePlay CreateEllipsePlay(PlayObjectBase parentPlayObject, int width, int height, int round, Color color)
    {
        GameObject go = new GameObject("EllipsePlay");
        EllipsePlay play = go.AddComponent<EllipsePlay>();
        play.SetupEllipse(width, height, width, round, color);

        if (parentPlayObject != null)
            parentPlayObject.playObjectManager.InsertToLast(play);

        return play;
    }
    public static EllipsePlay CreateEllipsePlay(PlayObjectBase parentPlayObject, int width, int height, int widthTop, int round, Color color)
    {
        GameObject go = new GameObject("EllipsePlay");
        EllipsePlay play = go.AddComponent<EllipsePlay>();
        play.SetupEllipse(width, height, widthTop, round, color);

        if (parentPlayObject != null)
            parentPlayObject.playObjectManager.InsertToLast(play);

        return play;
    }

    /// <summary>
    /// round must be at least 2: vCnt = round / 2 is integer division, and with vCnt 0 the division
    /// 90 / vCnt leaves no finite angle.
    /// </summary>
    public void SetupEllipse(int width, int height, int widthTop, int round, Color color)
    {
        int vCnt = round / 2;
        float vUnit = 90.0f / vCnt;

        // Centre, four corner arcs of vCnt + 1 points, four edge midpoints and one closing copy of
        // the first rim vertex. Example: round 10 gives vCnt 5, vUnit 18 degrees, 30 vertices and
        // 28 triangles.
        int vertexCount = 2 + (vCnt + 1) * 4 + 4;
        int triangleCount = vertexCount - 2;

        Color[] colors = new Color[vertexCount];
        colors[0] = color;
        // The centre keeps full colour; every rim vertex gets 92% of each channel, alpha included,
        // so the fill darkens slightly towards the edge.
        Color halfFade = color;
        halfFade *= 0.92f;
        for (int i = 1; i < colors.Length; i++)
        {
            colors[i] = halfFade;
        }


        Vector3[] vers = new Vector3[vertexCount];
        int vidx = 0;
        vers[vidx++] = Vector3.zero;
        float startAngle = 180.0f;
        // First corner arc, centred one radius in from the corner (-widthTop/2, -height/2), sweeps
        // 180 to 270 degrees; each later arc starts 90 degrees further on, so the outline runs
        // counter-clockwise in mesh space.
        Vector3 vold = new Vector3(-widthTop / 2.0f + round, -height / 2.0f + round, 0);
        for (int i = 0; i <= vCnt; i++)
        {
            float angle = Mathf.Deg2Rad * (startAngle + i * vUnit);
            vers[vidx].x = vold.x + Mathf.Cos(angle) * round;
            vers[vidx++].y = vold.y + Mathf.Sin(angle) * round;
        }
        // Edge midpoints are extra rim vertices between corners; z is never set, so every vertex
        // stays at z = 0.
        vers[vidx].x = 0;
        vers[vidx++].y = -height / 2.0f;
        startAngle += 90.0f;
        vold = new Vector3(+widthTop / 2.0f - round, -height / 2.0f + round, 0);
        for (int i = 0; i <= vCnt; i++)
        {
            float angle = Mathf.Deg2Rad * (startAngle + i * vUnit);
            vers[vidx].x = vold.x + Mathf.Cos(angle) * round;
            vers[vidx++].y = vold.y + Mathf.Sin(angle) * round;
        }
        // Right midpoint x is the mean of the two half widths: width 100 and widthTop 60 give (100
        // + 60) / 4 = 40, between 30 and 50.
        vers[vidx].x = (width + widthTop) / 4.0f;
        vers[vidx++].y = 0;
        startAngle += 90.0f;
        // Corners at positive y use width instead of widthTop.
        vold = new Vector3(+width / 2.0f - round, height / 2.0f - round, 0);
        for (int i = 0; i <= vCnt; i++)
        {
            float angle = Mathf.Deg2Rad * (startAngle + i * vUnit);
            vers[vidx].x = vold.x + Mathf.Cos(angle) * round;
            vers[vidx++].y = vold.y + Mathf.Sin(angle) * round;
        }
        vers[vidx].x = 0;
        vers[vidx++].y = height / 2.0f;
        startAngle += 90.0f;
        vold = new Vector3(-width / 2.0f + round, height / 2.0f - round, 0);
        for (int i = 0; i <= vCnt; i++)
        {
            float angle = Mathf.Deg2Rad * (startAngle + i * vUnit);
            vers[vidx].x = vold.x + Mathf.Cos(angle) * round;
            vers[vidx++].y = vold.y + Mathf.Sin(angle) * round;
        }

        vers[vidx].x = -(width + widthTop) / 4.0f;
        vers[vidx++].y = 0;

        // The last vertex repeats vertex 1 so the final fan triangle closes the outline back to
        // its start.
        vers[vidx] = vers[1];

        int tidx = 0;
        int[] tris = new int[triangleCount * 3];
        // Triangle i uses the centre and rim vertices i + 1 and i + 2; the last one (i =
        // vertexCount - 3) reaches the closing copy.
        for (int i = 0; i < triangleCount; i++)
        {
            tris[tidx++] = 0;
            tris[tidx++] = i + 1;
            tris[tidx++] = i + 2;
        }


        Mesh m = new Mesh();
        m.vertices = vers;
        m.colors = colors;
        m.SetTriangles(tris, 0);

        m.RecalculateNormals();
        // Mesh's bounding box will not updated until following.
        m.RecalculateBounds();

        if (renderer == null)
        {
            gameObject.AddComponent<MeshRenderer>();
            gameObject.AddComponent<MeshFilter>().mesh = m;
        }
        else
        {
            gameObject.GetComponent<MeshFilter>().mesh = m;
        }

        // Unlike CircleTimerPlay there is a single shader choice.
        renderer.material.shader = BF2ShaderLink.shared.shader_ElmeMex_Line;
    }

    protected override void Awake()
    {
        base.Awake();
    }
    
    public GameObject GetGameObject()
    {
        return this.gameObject;
    }
    public virtual void FixedPlay()
    {
        UpdateAniMatrix();
        playObjectManager.FixedPlay();
    }
    public override void PlayRenderObject()
    {
        /// <summary>
		///  OrientedRect.MultiplyMatrix, Shader.hlsl, DrawProjectRect update 각각 수정 or 변경 요약하면
		///  drawMatrix4x4 적용
		/// </summary>
        drawMatrix4x4.m00 = aniMatrix._11;
        // Same aniMatrix-to-_DrawMatrix mapping as CircleTimerPlay, with the y row negated.
        drawMatrix4x4.m01 = aniMatrix._21;
        drawMatrix4x4.m10 = -aniMatrix._12;
        drawMatrix4x4.m11 = -aniMatrix._22;
        drawMatrix4x4.m03 = aniMatrix._31;
        drawMatrix4x4.m13 = -aniMatrix._32;
        renderer.materials[0].SetMatrix("_DrawMatrix", drawMatrix4x4);

        renderer.materials[0].color = aniColor;
        renderer.materials[0].SetPass(0);
        renderer.Render(0);
    }
    // Manager Interface 구현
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

    public override int checkCollisionWithPoint(UnityEngine.Vector2 vPos)
    {
        // Bounds-based hit test as in CircleTimerPlay: 0 inside the transformed bounding rect of
        // the whole box, -1 outside.
        Bounds box = base.GetComponent<MeshFilter>().mesh.bounds;
        Rect boxRect = new Rect(box.min.x, box.min.y, box.size.x, box.size.y);
        OrientedRect orc = new OrientedRect(boxRect);
        orc.MultiplyMatrix(aniMatrix);

        if (orc.PtInRect(vPos) == true)
            return 0;

        return -1;
    }
    public override OrientedRect getCollisionBoxWithID(int id)
    {
        return null;
    }

    public override OrientedRect getCollisionBoxWithID(int id, bool bApplyAniMatrix)
    {
        return null;
    }

    public override enPlayObjectType GetPlayObjectType()
    {
        return enPlayObjectType.LINE;
    }

    public void Destroy()
    {
        GetPlayObjectManager().DestroyAllObject(true);
    }
    public override bool GetBoundaryRect(out SERect rc, bool bApplyAniMatrix)
    {
        rc.left = 0;
        rc.right = 0;
        rc.bottom = 0;
        rc.top = 0;
        return false;
    }

    protected override void OnDestroy()
    {
        // While BF2Global.bOnApplicationQuit is set, base cleanup is skipped entirely.
        if (BF2Global.bOnApplicationQuit)
            return;
        base.OnDestroy();
    }

}

/// <summary>
/// Polyline drawn with MeshTopology.LineStrip through the given points, one colour per point.
/// </summary>
public class LinePlay : PlayObjectBase, IPlayObjectManager
{
    public Matrix4x4 drawMatrix4x4 = Matrix4x4.identity;

    /// <summary>
    /// colors may be null or a different length from vLines; SetupLines then uses white for every
    /// point.
    /// </summary>
    public static LinePlay CreateLinePlay(PlayObjectBase parentPlayObject, Vector3[] vLines, Color[] colors)
    {
        GameObject go = new GameObject("LinePlay");
        LinePlay play = go.AddComponent<LinePlay>();
        play.SetupLines(vLines, colors);

        if (parentPlayObject != null)
            parentPlayObject.playObjectManager.InsertToLast(play);

        return play;
    }

    public void SetupLines(Vector3[] vLines)
    {
        SetupLines(vLines, null);
    }
    public void SetupLines(Vector3[] vLines, Color[] colors)
    {
        // A colour count that differs from the point count is logged and discarded, then replaced
        // below.
        if (colors != null && colors.Length != vLines.Length)
        {
            Debug.LogWarning("LinePlay::SetupLines - mismatch color count");
            colors = null;
        }
        if (colors == null)
        {
            colors = new Color[vLines.Length];
            for (int i = 0; i < colors.Length; i++)
                colors[i] = Color.white;
        }

        // Indices 0..n-1 in order: a line strip joins each point to the next, so n points make n -
        // 1 segments and the strip is not closed.
        int[] indecies = new int[vLines.Length];
        for (int i = 0; i < indecies.Length; ++i)
            indecies[i] = i;

        // No normals are computed for lines; bounds are still recalculated after the vertices are
        // set.
        Mesh m = new Mesh();
        m.vertices = vLines;
        m.colors = colors;
        m.SetIndices(indecies, MeshTopology.LineStrip, 0);
        // Mesh's bounding box will not updated until following.
        m.RecalculateBounds();

        if (renderer == null)
        {
            gameObject.AddComponent<MeshRenderer>();
            gameObject.AddComponent<MeshFilter>().mesh = m;
        }
        else
        {
            gameObject.GetComponent<MeshFilter>().mesh = m;
        }

        // Shares the line shader with EllipsePlay.
        renderer.material.shader = BF2ShaderLink.shared.shader_ElmeMex_Line;
    }

    protected override void Awake()
    {
        base.Awake();
    }

    public GameObject GetGameObject()
    {
        return this.gameObject;
    }
    public virtual void FixedPlay()
    {
        UpdateAniMatrix();
        playObjectManager.FixedPlay();
    }
    public override void PlayRenderObject()
    {
        /// <summary>
        ///  OrientedRect.MultiplyMatrix, Shader.hlsl, DrawProjectRect update 각각 수정 or 변경 요약하면
        ///  drawMatrix4x4 적용
        /// </summary>
        drawMatrix4x4.m00 = aniMatrix._11;
        // Same matrix mapping as the other two primitives.
        drawMatrix4x4.m01 = aniMatrix._21;
        drawMatrix4x4.m10 = -aniMatrix._12;
        drawMatrix4x4.m11 = -aniMatrix._22;
        drawMatrix4x4.m03 = aniMatrix._31;
        drawMatrix4x4.m13 = -aniMatrix._32;
        renderer.materials[0].SetMatrix("_DrawMatrix", drawMatrix4x4);

        renderer.materials[0].color = aniColor;
        renderer.materials[0].SetPass(0);
        renderer.Render(0);
    }
    // Manager Interface 구현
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

    public override int checkCollisionWithPoint(UnityEngine.Vector2 vPos)
    {
        // Lines never report a hit.
        return -1;
    }
    public override OrientedRect getCollisionBoxWithID(int id)
    {
        return null;
    }

    public override OrientedRect getCollisionBoxWithID(int id, bool bApplyAniMatrix)
    {
        return null;
    }

    public override enPlayObjectType GetPlayObjectType()
    {
        return enPlayObjectType.LINE;
    }

    public void Destroy()
    {
        GetPlayObjectManager().DestroyAllObject(true);
    }
    public override bool GetBoundaryRect(out SERect rc, bool bApplyAniMatrix)
    {
        rc.left = 0;
        rc.right = 0;
        rc.bottom = 0;
        rc.top = 0;
        return false;
    }

    protected override void OnDestroy()
    {
        // Unlike EllipsePlay, base cleanup also runs during application quit.
        base.OnDestroy();
    }

}
