/*
 * Queued start event that invokes its stored callback with no arguments when popped, if the
 * callback isn't null.
 */
using UnityEngine;

public class AquariumStartEvent_Void : AquariumStartEvent_Base
{
	public AquariumStartEvent_Void(deleAquariumStartEvent startEvent_) : base(startEvent_)
    {
    }

    public override void PopAquariumStartEvent()
    {
        if (startEvent != null)
            startEvent();
    }
}
