/*
 * Queued start event that passes the string given at construction to its stored callback when
 * popped, skipping a null callback.
 */
using UnityEngine;

public class AquariumStartEvent_String : AquariumStartEvent_Base
{
    private string strEventString;
	public AquariumStartEvent_String(string strEventString_, deleAquariumStartEvent startEvent_) : base(startEvent_)
    {
        this.strEventString = strEventString_;
    }

    public override void PopAquariumStartEvent()
    {
        if (startEvent != null)
            startEvent(strEventString);
    }
}
