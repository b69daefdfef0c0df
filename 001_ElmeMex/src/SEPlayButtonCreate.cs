/// <summary>
/// Makes the common dialog buttons: the button pictures of the popup window sprite file, the
/// same ones the global dialog uses for yes, no and neutral.
/// </summary>
public static class SEPlayButtonCreate
{
	/// <summary>
	/// A button with no parent and no label; the caller places it and adds its text.
	/// </summary>
	public static SpritePlay CreateCommonButton_NormalSize(enSEPLAY_BUTTON_STYLE style)
	{
		enGUI_GLOBAL_DIALOG_BTN btn = enGUI_GLOBAL_DIALOG_BTN.NEUTRAL;
		if(style == enSEPLAY_BUTTON_STYLE.POSITIVE)
			btn = enGUI_GLOBAL_DIALOG_BTN.YES;
		else if(style == enSEPLAY_BUTTON_STYLE.NEGATIVE)
			btn = enGUI_GLOBAL_DIALOG_BTN.NO;

		return SpritePlay.CreateSpritePlay(BF2FilePath.BUILTIN + "UI_COMMON/UI_POPUP_WINDOW.ISP", (int)btn);
	}
}
