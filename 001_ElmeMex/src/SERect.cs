using UnityEngine;

/// <summary>
/// Axis-aligned rect in screen space, y growing downward: top is the smaller y. Helpers that test
/// points or rects accept inverted rects (left > right) as well.
/// </summary>
public struct SERect
{
	public float left;
	public float top;
	public float right;
	public float bottom;

	public SERect(float left_, float top_, float right_, float bottom_)
	{
		left = left_;
		top = top_;
		right = right_;
		bottom = bottom_;
	}

	public float width			{ get { return right - left; } }
	public float height			{ get { return bottom - top; } }
	public float xMin			{ get { return left; } }
	public float yMin			{ get { return top; } }
	public float yMax			{ get { return bottom; } }
	public Vector2 Size			{ get { return new Vector2(width, height); } }

	public Vector2 leftTop		{ get { return new Vector2(left, top); } }
	public Vector2 leftCenter	{ get { return new Vector2(left, (top + bottom) * 0.5f); } }
	public Vector2 leftBottom	{ get { return new Vector2(left, bottom); } }
	public Vector2 middleTop	{ get { return new Vector2((left + right) * 0.5f, top); } }
	public Vector2 centerUp		{ get { return middleTop; } }
	public Vector2 middleBottom	{ get { return new Vector2((left + right) * 0.5f, bottom); } }
	public Vector2 rightTop		{ get { return new Vector2(right, top); } }
	public Vector2 rightBottom	{ get { return new Vector2(right, bottom); } }

	/// <summary>
	/// Setting the centre moves the rect and keeps its size.
	/// </summary>
	public Vector2 center
	{
		get { return new Vector2((left + right) * 0.5f, (top + bottom) * 0.5f); }
		set
		{
			Vector2 vMove = value - center;
			Translate(vMove.x, vMove.y);
		}
	}

	/// <summary>
	/// From the left top corner and the size, as the callers give a touch area.
	/// </summary>
	public void Set(float x, float y, float width_, float height_)
	{
		SetRect(x, y, x + width_, y + height_);
	}

	public void SetRect(float left_, float top_, float right_, float bottom_)
	{
		left = left_;
		top = top_;
		right = right_;
		bottom = bottom_;
	}

	public void Translate(float fx, float fy)
	{
		left += fx;
		right += fx;
		top += fy;
		bottom += fy;
	}

	public bool PtInRect(Vector2 vPos)
	{
		return Mathf.Min(left, right) <= vPos.x && vPos.x <= Mathf.Max(left, right)
			&& Mathf.Min(top, bottom) <= vPos.y && vPos.y <= Mathf.Max(top, bottom);
	}

	public bool IntersectionRect(SERect rc)
	{
		return Mathf.Min(left, right) <= Mathf.Max(rc.left, rc.right) && Mathf.Min(rc.left, rc.right) <= Mathf.Max(left, right)
			&& Mathf.Min(top, bottom) <= Mathf.Max(rc.top, rc.bottom) && Mathf.Min(rc.top, rc.bottom) <= Mathf.Max(top, bottom);
	}

	/// <summary>
	/// True when the segment from v1 to v2 touches the rect.
	/// </summary>
	public bool IntersectionLine(Vector2 v1, Vector2 v2)
	{
		if(PtInRect(v1) || PtInRect(v2))
			return true;

		Vector2 lt = new Vector2(left, top), rt = new Vector2(right, top);
		Vector2 lb = new Vector2(left, bottom), rb = new Vector2(right, bottom);
		return SegmentCross(v1, v2, lt, rt) || SegmentCross(v1, v2, rt, rb)
			|| SegmentCross(v1, v2, rb, lb) || SegmentCross(v1, v2, lb, lt);
	}

	static bool SegmentCross(Vector2 a1, Vector2 a2, Vector2 b1, Vector2 b2)
	{
		float d1 = Cross(b2 - b1, a1 - b1);
		float d2 = Cross(b2 - b1, a2 - b1);
		float d3 = Cross(a2 - a1, b1 - a1);
		float d4 = Cross(a2 - a1, b2 - a1);
		return d1 * d2 <= 0.0f && d3 * d4 <= 0.0f;
	}

	static float Cross(Vector2 a, Vector2 b)
	{
		return a.x * b.y - a.y * b.x;
	}

	/// <summary>
	/// Grows this rect to hold rc as well.
	/// </summary>
	public void MergeRect(SERect rc)
	{
		left = Mathf.Min(left, rc.left);
		top = Mathf.Min(top, rc.top);
		right = Mathf.Max(right, rc.right);
		bottom = Mathf.Max(bottom, rc.bottom);
	}

	/// <summary>
	/// Maps the left-top and right-bottom corners through the matrix. A mirroring matrix leaves
	/// the rect inverted; callers swap the sides where they need to.
	/// </summary>
	public void MultplyMatrix(Matrix2D mat)
	{
		Vector2 vLT = mat.MultiplyVector2(new Vector2(left, top));
		Vector2 vRB = mat.MultiplyVector2(new Vector2(right, bottom));
		Set(vLT.x, vLT.y, vRB.x, vRB.y);
	}

	/// <summary>
	/// Moves vCenter through the matrix and scales the size by the matrix's axis scales, ignoring
	/// rotation, so the hit area of a placed item stays axis-aligned.
	/// </summary>
	public void MultplyMatrix_AquariumItemCollisionAreaOnly(Matrix2D mat, Vector2 vCenter)
	{
		Vector2 vNewCenter = mat.MultiplyVector2(vCenter);
		float fScaleX = new Vector2(mat._11, mat._12).magnitude;
		float fScaleY = new Vector2(mat._21, mat._22).magnitude;
		float fHalfW = Mathf.Abs(width) * fScaleX * 0.5f;
		float fHalfH = Mathf.Abs(height) * fScaleY * 0.5f;
		Set(vNewCenter.x - fHalfW, vNewCenter.y - fHalfH, vNewCenter.x + fHalfW, vNewCenter.y + fHalfH);
	}
}
