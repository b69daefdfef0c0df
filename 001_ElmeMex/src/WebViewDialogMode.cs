/// <summary>
/// Gives the webview mode's enum member name as both its dialog mode and its share mode.
/// </summary>
public class WebViewDialogMode : eDialogMode
{   
    public override string getDialogMode()
    {
    	return NativeDialogModes.eModes.WEBVIEW_DIALOG_MODE.ToString();
    }

    public override string getDialogShare()
    {
        return NativeDialogModes.eModes.WEBVIEW_DIALOG_MODE.ToString();
    }
}
