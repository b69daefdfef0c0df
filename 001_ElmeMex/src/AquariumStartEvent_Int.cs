/*
 * Queued start event that invokes its stored callback with the int given at construction, skipping
 * a null callback.
 */
using UnityEngine;

public class AquariumStartEvent_Int : AquariumStartEvent_Base
{
    private int eventInt;
	public AquariumStartEvent_Int(int eventInt_, deleAquariumStartEvent startEvent_) : base(startEvent_)
    {
        this.eventInt = eventInt_;
    }

    public override void PopAquariumStartEvent()
    {
        if (startEvent != null)
            startEvent(eventInt);
    }
}
