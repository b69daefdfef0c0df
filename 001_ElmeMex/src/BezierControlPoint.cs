using UnityEngine;

/// <summary>
/// One point of a Bezier path: vec[1] is the point itself, vec[0] the handle coming in and
/// vec[2] the handle going out.
/// </summary>
public class BezierControlPoint
{
	public Vector2[] vec = new Vector2[3];
}
