/*
 * Base type for the native dialog modes; createDialog turns an eModes value into its matching
 * subclass.
 */
using NativeDialogModes;

public abstract class eDialogMode
{
    protected eModes _eMode = eModes.WEBVIEW_DIALOG_MODE; // Unknown

	public static eDialogMode createDialog(eModes mode)
	{
		switch(mode)
		{
			case eModes.WEBVIEW_DIALOG_MODE:
				return new WebViewDialogMode();
			case eModes.FAST_APP_SWITCH_SHARE_DIALOG:
				return new FastAppSwitchShareDialog();
		}
		// Any eModes value without a case returns null, so callers must check the result.
		return null;
	}
	
	public abstract string getDialogMode();
    public abstract string getDialogShare();
}
