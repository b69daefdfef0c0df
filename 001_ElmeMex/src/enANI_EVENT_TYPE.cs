/// <summary>
/// Kind of an animation event.
/// </summary>
public enum enANI_EVENT_TYPE
{
	CUSTUM,
	SOUND,
	VOLUME_CHANGE,
}
