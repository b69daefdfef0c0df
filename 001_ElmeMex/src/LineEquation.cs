using UnityEngine;

/// <summary>
/// Line through two points, kept as a*x + b*y = c. The two points also bound a segment for
/// IsInLine.
/// </summary>
public class LineEquation
{
	Vector2 vStart;
	Vector2 vEnd;
	float a, b, c;

	public void SetLineEquation(Vector2 vStart_, Vector2 vEnd_)
	{
		vStart = vStart_;
		vEnd = vEnd_;
		a = vEnd.y - vStart.y;
		b = vStart.x - vEnd.x;
		c = a * vStart.x + b * vStart.y;
	}

	/// <summary>
	/// Crossing of the two infinite lines. Parallel lines have none; the start point is returned.
	/// </summary>
	public Vector2 GetCrossPoint(LineEquation other)
	{
		float fDet = a * other.b - other.a * b;
		if(Mathf.Abs(fDet) < 0.000001f)
			return vStart;

		return new Vector2((c * other.b - other.c * b) / fDet, (a * other.c - other.a * c) / fDet);
	}

	/// <summary>
	/// Vector from vPos to its perpendicular foot on the line (zero when vPos is on it).
	/// </summary>
	public Vector2 GetPHVector(Vector2 vPos)
	{
		Vector2 vDir = vEnd - vStart;
		float fLenSq = vDir.x * vDir.x + vDir.y * vDir.y;
		if(fLenSq == 0.0f)
			return vStart - vPos;

		float t = ((vPos.x - vStart.x) * vDir.x + (vPos.y - vStart.y) * vDir.y) / fLenSq;
		Vector2 vFoot = vStart + vDir * t;
		return vFoot - vPos;
	}

	/// <summary>
	/// True when vPos lies within the segment's bounds (a point taken from the line itself, such
	/// as a crossing, is inside the segment).
	/// </summary>
	public bool IsInLine(Vector2 vPos)
	{
		const float fEpsilon = 0.01f;
		return Mathf.Min(vStart.x, vEnd.x) - fEpsilon <= vPos.x && vPos.x <= Mathf.Max(vStart.x, vEnd.x) + fEpsilon
			&& Mathf.Min(vStart.y, vEnd.y) - fEpsilon <= vPos.y && vPos.y <= Mathf.Max(vStart.y, vEnd.y) + fEpsilon;
	}
}
