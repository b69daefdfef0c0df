/// <summary>
/// A plain value bundle for one fishing font display: an animation choice, a table ID, text, a
/// numeric value and a pause flag.
/// </summary>
public struct stGUI_FISHING_FONT_DATA
{
	public enGUI_FISHING_FONT_ANI fontAni;
	public bool bPause;
	public uint tableID;
	public string text;
	public float fValue;
	
	public stGUI_FISHING_FONT_DATA(enGUI_FISHING_FONT_ANI fontAni_, uint tableID_, string text_, float fValue_, bool bPause_)
	{
		fontAni = fontAni_;
		tableID = tableID_;
		text = text_;
		fValue = fValue_;
		bPause = bPause_;
	}
}
