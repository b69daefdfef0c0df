using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Path of cubic Bezier segments. Segment i runs from control point i (vec[1], leaving along
/// vec[2]) to control point i+1 (entering along vec[0], ending at vec[1]). A float position
/// f picks segment (int)f at t = f - (int)f. CalculateConstantSpeed resamples the whole path into
/// points equally spaced along its length.
/// </summary>
public class Bezier
{
	List<BezierControlPoint> listControlPoint = new List<BezierControlPoint>();
	List<Vector2> listConstantSpeedPoint = new List<Vector2>();

	public void AddControlPoint(BezierControlPoint controlPoint)
	{
		listControlPoint.Add(controlPoint);
	}

	public void AllClear()
	{
		listControlPoint.Clear();
	}

	public int GetControlPointCount()
	{
		return listControlPoint.Count;
	}

	public void ClearConstantSpeedValue()
	{
		listConstantSpeedPoint.Clear();
	}

	public int GetConstantSpeedTotalFrame()
	{
		return listConstantSpeedPoint.Count;
	}

	Vector2 Evaluate(int iSegment, float t)
	{
		Vector2 p0 = listControlPoint[iSegment].vec[1];
		Vector2 p1 = listControlPoint[iSegment].vec[2];
		Vector2 p2 = listControlPoint[iSegment + 1].vec[0];
		Vector2 p3 = listControlPoint[iSegment + 1].vec[1];
		float s = 1.0f - t;
		return p0 * (s * s * s) + p1 * (3.0f * s * s * t) + p2 * (3.0f * s * t * t) + p3 * (t * t * t);
	}

	public void GetCurvePoint(float fPos, ref Vector2 vPoint)
	{
		int nCount = listControlPoint.Count;
		if(nCount == 0)
			return;
		if(nCount == 1)
		{
			vPoint = listControlPoint[0].vec[1];
			return;
		}

		fPos = Mathf.Clamp(fPos, 0.0f, nCount - 1);
		int iSegment = Mathf.Min((int)fPos, nCount - 2);
		vPoint = Evaluate(iSegment, fPos - iSegment);
	}

	/// <summary>
	/// Reads a point of the resampled path; indexes past either end give the end point.
	/// </summary>
	public void GetCurvePoint(int iFrame, ref Vector2 vPoint)
	{
		if(listConstantSpeedPoint.Count == 0)
			return;

		vPoint = listConstantSpeedPoint[Mathf.Clamp(iFrame, 0, listConstantSpeedPoint.Count - 1)];
	}

	public float GetfCurveTotalDistance(int nDivide)
	{
		List<Vector2> listPoint = SamplePath(nDivide);
		float fDistance = 0.0f;
		for(int i = 1; i < listPoint.Count; i++)
			fDistance += Vector2.Distance(listPoint[i - 1], listPoint[i]);
		return fDistance;
	}

	List<Vector2> SamplePath(int nDivide)
	{
		List<Vector2> listPoint = new List<Vector2>();
		if(listControlPoint.Count == 0)
			return listPoint;

		listPoint.Add(listControlPoint[0].vec[1]);
		if(nDivide < 1)
			nDivide = 1;
		for(int iSegment = 0; iSegment < listControlPoint.Count - 1; iSegment++)
		{
			for(int i = 1; i <= nDivide; i++)
				listPoint.Add(Evaluate(iSegment, (float)i / nDivide));
		}
		return listPoint;
	}

	/// <summary>
	/// Resamples the path into nFrame points, the first at the start and the last at the end.
	/// </summary>
	public void CalculateConstantSpeed(int nFrame)
	{
		listConstantSpeedPoint.Clear();
		List<Vector2> listPoint = SamplePath(50);
		if(listPoint.Count == 0 || nFrame <= 0)
			return;

		float[] fAccum = new float[listPoint.Count];
		for(int i = 1; i < listPoint.Count; i++)
			fAccum[i] = fAccum[i - 1] + Vector2.Distance(listPoint[i - 1], listPoint[i]);
		float fTotal = fAccum[listPoint.Count - 1];

		int j = 1;
		for(int iFrame = 0; iFrame < nFrame; iFrame++)
		{
			float fTarget = (nFrame == 1) ? 0.0f : fTotal * iFrame / (nFrame - 1);
			while(j < listPoint.Count - 1 && fAccum[j] < fTarget)
				j++;
			float fSegment = fAccum[j] - fAccum[j - 1];
			float t = (fSegment > 0.0f) ? Mathf.Clamp((fTarget - fAccum[j - 1]) / fSegment, 0.0f, 1.0f) : 1.0f;
			listConstantSpeedPoint.Add(Vector2.Lerp(listPoint[j - 1], listPoint[j], t));
		}
	}

	/// <summary>
	/// Draws the path as GL lines through the matrix, y flipped as in the sprite draw matrix.
	/// </summary>
	public void DrawLine(Matrix2D mat, Color color)
	{
		List<Vector2> listPoint = SamplePath(20);
		if(listPoint.Count < 2)
			return;

		GL.Begin(GL.LINES);
		GL.Color(color);
		for(int i = 1; i < listPoint.Count; i++)
		{
			Vector2 v1 = mat.MultiplyVector2(listPoint[i - 1]);
			Vector2 v2 = mat.MultiplyVector2(listPoint[i]);
			GL.Vertex3(v1.x, -v1.y, 0.0f);
			GL.Vertex3(v2.x, -v2.y, 0.0f);
		}
		GL.End();
	}
}
