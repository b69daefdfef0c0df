/*
 * Base queued start event: it stores the callback, and PopAquariumStartEvent does nothing unless a
 * subclass overrides it.
 */
using UnityEngine;

public class AquariumStartEvent_Base
{
    protected deleAquariumStartEvent startEvent;
	public AquariumStartEvent_Base(deleAquariumStartEvent startEvent_)
    {
        this.startEvent = startEvent_;
    }

    public virtual void PopAquariumStartEvent()
    {
    }
}
