/// <summary>
/// OBJECT sound index in the sound table; 9 is the counting loop the result screens play.
/// </summary>
public enum enFishingSoundObject
{
	Anm_Counting = 9,
}
