using UnityEngine;

/// <summary>
/// Fixed points of the fishing cell grid, y up from the screen bottom.
/// </summary>
public static class CELL_POSITION
{
	/// <summary>
	/// Left-bottom corner of the castable grid (cells from x 4, y 2; 30 px each). The line starts
	/// here: casting power and lure distances are measured from it.
	/// </summary>
	public static readonly Vector2 LEFT_BOTTOM = new Vector2(CELL_COUNT.LEFT * BF2Stage_Cell.CELL_WIDTH, CELL_COUNT.BOTTOM * BF2Stage_Cell.CELL_HEIGHT_NEAR);
}
