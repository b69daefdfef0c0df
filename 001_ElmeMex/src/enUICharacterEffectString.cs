/// <summary>
/// CHARACTER sound index in the sound table.
/// </summary>
public enum enUICharacterEffectString
{
	GACHA_BUY_CONFIRM = 13,
}
