/// <summary>
/// Sets the volume of a sound of the sound table that may be playing.
/// </summary>
public class AnimationEventVolumeChange : AnimationEventBase
{
	public enSoundType soundType;
	public int soundIndex;
	public float fVolume;

	public SESoundInfo soundInfo
	{
		get
		{
			if(SESoundTable.shared == null)
				return null;
			return SESoundTable.shared.GetSoundInfo(soundType, soundIndex);
		}
	}

	public override enANI_EVENT_TYPE GetEventType()
	{
		return enANI_EVENT_TYPE.VOLUME_CHANGE;
	}
}
