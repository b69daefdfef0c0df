/// <summary>
/// Gives the fast-app-switch share mode as its dialog mode but the webview mode as its share mode.
/// </summary>
public class FastAppSwitchShareDialog : eDialogMode
{
    public override string getDialogMode()
    {
        return NativeDialogModes.eModes.FAST_APP_SWITCH_SHARE_DIALOG.ToString();
    }

    public override string getDialogShare()
    {
        return NativeDialogModes.eModes.WEBVIEW_DIALOG_MODE.ToString();
    }
}
