/// <summary>
/// Layers of a stage map from back to front. Stored as an int in map files and aquarium saves.
/// </summary>
public enum BF2STAGE_LAYER
{
	BG,
	B3,
	B2,
	B1,
	B0_5,
	C,
	F1,
	F1_5,
	F2,
	MINIGAME,
}
