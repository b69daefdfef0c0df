/// <summary>
/// UI kinds SEUIManager keeps; the name is also the scene that holds the UI.
/// </summary>
public enum SEUIType
{
	NONE,
	AquariumMainUI,
	AquariumEditorUI,
	FishInfoDialog,
}
