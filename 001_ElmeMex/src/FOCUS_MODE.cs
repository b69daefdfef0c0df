/// <summary>
/// Smooth level handed to BF2Stage_Transform.FocusRect; STATIC moves at an even pace.
/// </summary>
public static class FOCUS_MODE
{
	public const int STATIC = 0;
}
