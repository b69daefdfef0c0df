using UnityEngine;

/// <summary>
/// Casting power of a point: its offset from the grid's left-bottom corner, x to the right and y
/// up, divided by the grid size. The left-bottom corner has power (0, 0), the top-right corner
/// (1, 1); the sum x + y is what the angler's distance limit bounds. Points have y down from the
/// screen top, like the lure.
/// </summary>
public static class CELL_CASTING_POWER
{
	public static Vector2 GetCastingPower(Vector2 vPos)
	{
		Vector2 vOffset = vPos - BF2Screen.FlipY(CELL_POSITION.LEFT_BOTTOM);
		return new Vector2(vOffset.x / CELL_SIZE.MAX_DISTANCE_X, -vOffset.y / CELL_SIZE.MAX_DISTANCE_Y);
	}

	public static Vector2 GetCastingPowerToCastingPoint(Vector2 vPower)
	{
		return BF2Screen.FlipY(CELL_POSITION.LEFT_BOTTOM) + new Vector2(vPower.x * CELL_SIZE.MAX_DISTANCE_X, -vPower.y * CELL_SIZE.MAX_DISTANCE_Y);
	}
}
