using UnityEngine;

/// <summary>
/// Small math helpers. Angles are in degrees, counter-clockwise from +x.
/// </summary>
public static class BF2Math
{
	/// <summary>
	/// True when min &lt;= value &lt;= max.
	/// </summary>
	public static bool InRange(int iValue, int iMin, int iMax)
	{
		return iMin <= iValue && iValue <= iMax;
	}

	public static bool InRange(float fValue, float fMin, float fMax)
	{
		return fMin <= fValue && fValue <= fMax;
	}

	public static void Swap<T>(ref T a, ref T b)
	{
		T temp = a;
		a = b;
		b = temp;
	}

	/// <summary>
	/// Direction of the vector in [0, 360): (1,0) is 0, (0,1) is 90, (0,-1) is 270.
	/// </summary>
	public static float GetAngle(Vector2 v)
	{
		float fDegree = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
		if (fDegree < 0)
			fDegree += 360f;
		return fDegree;
	}

	/// <summary>
	/// Rotates v by fDegree, counter-clockwise for a positive angle.
	/// </summary>
	public static void v2Rotate(ref Vector2 v, float fDegree)
	{
		float fRad = fDegree * Mathf.Deg2Rad;
		float fCos = Mathf.Cos(fRad);
		float fSin = Mathf.Sin(fRad);
		v = new Vector2(v.x * fCos - v.y * fSin, v.x * fSin + v.y * fCos);
	}

	public static bool PtInRect(Vector2 pt, Rect rect)
	{
		return rect.Contains(pt);
	}

	/// <summary>
	/// Crossings of the line through point1 and point2 with the circle. Returns how many there are.
	/// With t measured from point1 towards point2, intersection1 is the larger t and intersection2
	/// the smaller, so intersection2 is the crossing met first coming from point1. Points that don't
	/// exist are NaN.
	/// </summary>
	public static int FindLineCircleIntersections(Vector2 center, float fRadius, Vector2 point1, Vector2 point2, out Vector2 intersection1, out Vector2 intersection2)
	{
		float dx = point2.x - point1.x;
		float dy = point2.y - point1.y;

		float A = dx * dx + dy * dy;
		float B = 2 * (dx * (point1.x - center.x) + dy * (point1.y - center.y));
		float C = (point1.x - center.x) * (point1.x - center.x) + (point1.y - center.y) * (point1.y - center.y) - fRadius * fRadius;

		float det = B * B - 4 * A * C;
		if (A <= 0.0000001f || det < 0)
		{
			intersection1 = new Vector2(float.NaN, float.NaN);
			intersection2 = new Vector2(float.NaN, float.NaN);
			return 0;
		}

		if (det == 0)
		{
			float t = -B / (2 * A);
			intersection1 = new Vector2(point1.x + t * dx, point1.y + t * dy);
			intersection2 = new Vector2(float.NaN, float.NaN);
			return 1;
		}

		float fSqrt = Mathf.Sqrt(det);
		float t1 = (-B + fSqrt) / (2 * A);
		float t2 = (-B - fSqrt) / (2 * A);
		intersection1 = new Vector2(point1.x + t1 * dx, point1.y + t1 * dy);
		intersection2 = new Vector2(point1.x + t2 * dx, point1.y + t2 * dy);
		return 2;
	}

	/// <summary>
	/// Lengths are kept in feet. The English text shows feet; the other languages' texts show
	/// metres, so the length is converted for them.
	/// </summary>
	public static float LocalizeLengthForFeet(float fFeet)
	{
		if (BF2TableElementString.CurrentLanguage == STRING_LANGUAGE.ENGLISH)
			return fFeet;

		return fFeet * 0.3048f;
	}
}
