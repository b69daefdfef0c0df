// Stands in for EZ GUI's UIPanelManager: only its panel show modes are used.
public static class UIPanelManager
{
	public enum SHOW_MODE
	{
		BringInForward,
		BringInBack
	}
}
