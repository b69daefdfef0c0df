namespace ElmeMex.Datadefine
{
	/// <summary>
	/// Sound indexes of the OBJECT sound type; the counting sound is the one enFishingSoundObject
	/// names Anm_Counting.
	/// </summary>
	public enum enSOUND_OBJECT
	{
		COUNTING_UP_SOUND	= 9,
	}
}
