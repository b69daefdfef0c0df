/// <summary>
/// Motions of UI_TUTORIAL.ANI by another name; the numbers are those of enSTAGE_TUTORIAL_ANI.
/// </summary>
public enum Tutorial_UI_Animation
{
	ARROW_SHAKE = enSTAGE_TUTORIAL_ANI.ARROW,
}
