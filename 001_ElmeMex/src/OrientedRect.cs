using UnityEngine;

/// <summary>
/// Four corners of a rect that may be rotated or scaled. With y growing downward the corners are
/// p[0] right-bottom, p[1] left-bottom, p[2] right-top, p[3] left-top, the order of the shared
/// sprite quad; the outline runs p0, p1, p3, p2.
/// </summary>
public class OrientedRect
{
	public Vector2[] p = new Vector2[4];

	public OrientedRect()
	{
	}

	public OrientedRect(Rect rc)
	{
		SetRect(rc.xMin, rc.yMin, rc.xMax, rc.yMax);
	}

	public OrientedRect(SERect rc)
	{
		SetRect(rc.left, rc.top, rc.right, rc.bottom);
	}

	public void SetRect(float fLeft, float fTop, float fRight, float fBottom)
	{
		p[0] = new Vector2(fRight, fBottom);
		p[1] = new Vector2(fLeft, fBottom);
		p[2] = new Vector2(fRight, fTop);
		p[3] = new Vector2(fLeft, fTop);
	}

	public void MultiplyMatrix(Matrix2D mat)
	{
		for(int i = 0; i < 4; i++)
			p[i] = mat.MultiplyVector2(p[i]);
	}

	public float Width()
	{
		return Vector2.Distance(p[0], p[1]);
	}

	public Vector2 GetCenter()
	{
		return (p[0] + p[1] + p[2] + p[3]) * 0.25f;
	}

	public SERect GetBoundaryRect()
	{
		SERect rc = new SERect(p[0].x, p[0].y, p[0].x, p[0].y);
		for(int i = 1; i < 4; i++)
			rc.MergeRect(new SERect(p[i].x, p[i].y, p[i].x, p[i].y));
		return rc;
	}

	/// <summary>
	/// Inside when the point lies on the same side of all four edges (edges count as inside) and
	/// within the corners' bounds, so a rect shrunk to a point or a line holds no other point.
	/// </summary>
	public bool PtInRect(Vector2 vPos)
	{
		int[] order = { 0, 1, 3, 2 };
		bool bPositive = false, bNegative = false;
		for(int i = 0; i < 4; i++)
		{
			Vector2 a = p[order[i]];
			Vector2 b = p[order[(i + 1) % 4]];
			float fCross = (b.x - a.x) * (vPos.y - a.y) - (b.y - a.y) * (vPos.x - a.x);
			if(fCross > 0.0f)	bPositive = true;
			if(fCross < 0.0f)	bNegative = true;
		}
		return !(bPositive && bNegative) && GetBoundaryRect().PtInRect(vPos);
	}

	public Vector2 GetRandomPt()
	{
		float u = Random.Range(0.0f, 1.0f);
		float v = Random.Range(0.0f, 1.0f);
		return p[3] + (p[2] - p[3]) * u + (p[1] - p[3]) * v;
	}
}
