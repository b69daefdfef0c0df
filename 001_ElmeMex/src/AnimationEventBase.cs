/// <summary>
/// Something an animation triggers when it reaches frameIdx. A looping event fires on every
/// loop; otherwise only the first time the frame is reached after the animation is (re)started.
/// </summary>
public class AnimationEventBase
{
	public int frameIdx;
	public bool bLoop;

	public virtual enANI_EVENT_TYPE GetEventType()
	{
		return enANI_EVENT_TYPE.CUSTUM;
	}
}
