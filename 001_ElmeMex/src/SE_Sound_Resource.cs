/// <summary>
/// Indices of GUI sounds in the sound table (SESoundManager.PlayClip with enSoundType.GUI).
/// </summary>
public enum SE_Sound_Resource
{
	Casting_Target = 6
}
