/// <summary>
/// Changing the login state (guest to Facebook, or Facebook logout) is the login flow of
/// GUIGlobalLogin, whose Login(Action&lt;bool&gt;) this name reaches.
/// </summary>
public class GUIGlobalLoginStateChange : GUIGlobalLogin
{
}
