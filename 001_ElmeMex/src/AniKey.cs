using UnityEngine;

/// <summary>
/// Key of an animation track: from frameIdx on, the track shows motion motionIdx of its library
/// entry, placed by position, rotation (degrees) and scale, tinted by color. Values between this
/// key and the next are interpolated unless bStep is set.
/// </summary>
public class AniKey
{
	public int frameIdx;
	public int motionIdx;
	public Vector2 vPosition = Vector2.zero;
	public float fRotate;
	public Vector2 vScale = Vector2.one;
	public Color color = Color.white;
	public bool bStep;

	public int GetFrameIdx()
	{
		return frameIdx;
	}
}
