/// <summary>
/// GUI sound index in the sound table.
/// </summary>
public enum enUiSoundClipID
{
	BIC_ROLATION_REEL = 24,
}
