using UnityEngine;

/// <summary>
/// Size of the castable grid and the pixel to feet scale of the fishing field. Positions handed
/// to the *FromLB methods have y down from the screen top, like the lure.
/// </summary>
public static class CELL_SIZE
{
	// Castable grid, y up from the screen bottom: x 120 to 960, y 60 to 480.
	public static readonly Rect VALID_CELL_ENTIRE_RECT = new Rect(CELL_POSITION.LEFT_BOTTOM.x, CELL_POSITION.LEFT_BOTTOM.y,
		(CELL_COUNT.RIGHT - CELL_COUNT.LEFT) * BF2Stage_Cell.CELL_WIDTH,
		(CELL_COUNT.FARLINE - CELL_COUNT.BOTTOM) * BF2Stage_Cell.CELL_HEIGHT_NEAR + (CELL_COUNT.TOP - CELL_COUNT.FARLINE) * BF2Stage_Cell.CELL_HEIGHT_FAR);

	// Pixel reach of casting power 1 along x and along y.
	public static readonly float MAX_DISTANCE_X = VALID_CELL_ENTIRE_RECT.width;
	public static readonly float MAX_DISTANCE_Y = VALID_CELL_ENTIRE_RECT.height;

	public const float PIXEL_TO_FEET = 0.5f;
	public const float FEET_TO_PIXEL = 1f / PIXEL_TO_FEET;
	public const float FEET_TO_METER = 0.3048f;

	// A lure this close to the left-bottom corner is at the angler.
	public const float CATCH_AREA_FEET = 10f;
	// Reeling length over which reeling tension builds up to its limit.
	public const float WIDTH_FEET = 100f;

	public static float GetPixelLengthFromLB(Vector2 vPos)
	{
		return (vPos - BF2Screen.FlipY(CELL_POSITION.LEFT_BOTTOM)).magnitude;
	}

	public static float GetFeetLengthFromLB(Vector2 vPos)
	{
		return GetPixelLengthFromLB(vPos) * PIXEL_TO_FEET;
	}

	// Feet, or metres for a language other than English.
	public static float GetLocalizeLengthFromLB(Vector2 vPos)
	{
		return BF2Math.LocalizeLengthForFeet(GetFeetLengthFromLB(vPos));
	}
}
