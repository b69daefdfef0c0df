/// <summary>
/// The stage record as the minigame results see it: its table UIID. BF2TableElementStage
/// implements it.
/// </summary>
public interface TableStageElementData
{
	uint UIID { get; }
}
