/// <summary>
/// CHARACTER sound index in the sound table.
/// </summary>
public enum enSeCharacterClipID
{
	REEL = 0,
}
