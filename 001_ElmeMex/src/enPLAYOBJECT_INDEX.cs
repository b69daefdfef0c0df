/// <summary>
/// Result of checkCollisionWithPoint; NONE (-1) means no collision box was hit.
/// </summary>
public enum enPLAYOBJECT_INDEX
{
	NONE = -1,
}
