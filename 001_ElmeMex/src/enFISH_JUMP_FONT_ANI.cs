/// <summary>
/// Part of FISH_JUMP_FONT.ANI: TEXT is the track (and empty text id) the font's text goes on.
/// The font animations themselves are enGUI_FISHING_FONT_ANI.
/// </summary>
public enum enFISH_JUMP_FONT_ANI
{
	TEXT = 0,
}
