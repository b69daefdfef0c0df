/// <summary>
/// Input layers of the shark minigame screens; the number is in each name.
/// </summary>
public static class DelegateMethodHandleValue
{
	public const int apMinigameSharkKeyBoardTutorial_209 = 209;
	public const int apTouchBegin_210 = 210;
	public const int apMinigameSharkResult_212 = 212;
}
