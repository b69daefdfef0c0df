namespace ElmeMex.Datadefine
{
	/// <summary>
	/// Clips of UI_MAIN_LEVEL_MESSAGE_ICON.ANI: the level icons follow enPLAYER_LEVEL_TYPE (CROWN is
	/// 5), 7 and 8 are the guest and default icons, and CROWN_EXP, the crown's one-time flash, comes
	/// after them.
	/// </summary>
	public enum AnimationPlay_ANI_MAIN_LEVEL_MESSAGE_ICON
	{
		CROWN		= 5,
		CROWN_EXP	= 9,
	}
}
