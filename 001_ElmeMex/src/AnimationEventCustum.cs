/// <summary>
/// Event whose two numbers only the game's own handlers interpret.
/// </summary>
public class AnimationEventCustum : AnimationEventBase
{
	public int custumData1;
	public int custumData2;

	public override enANI_EVENT_TYPE GetEventType()
	{
		return enANI_EVENT_TYPE.CUSTUM;
	}
}
