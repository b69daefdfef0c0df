/// <summary>
/// Animation index in UI_CUTSEEN_WINDOW_EFFECT.ANI for the catch result window.
/// </summary>
public static class FISH_GRADE_ANI
{
	public const int NORMAL_BEGIN = 0;
	public const int NORMAL = 1;
	public const int NORMAL_END = 2;
	public const int BIG_BEGIN = 3;
	public const int BIG = 4;
	public const int BIG_END = 5;
}
