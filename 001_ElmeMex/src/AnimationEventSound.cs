/// <summary>
/// Plays a sound of the sound table. The entry is looked up when first read, so the table may be
/// loaded after the animation.
/// </summary>
public class AnimationEventSound : AnimationEventBase
{
	public enSoundType soundType;
	public int soundIndex;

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
		return enANI_EVENT_TYPE.SOUND;
	}
}
