/*
 * Queues start events and fires them one at a time in the order they were added. The constructor
 * publishes the new instance in the static Shared field, and DestroyAquariumStartEventController
 * clears both that field and the queue. AquariumStartEventController_Start and NextEvent each fire
 * the event at the head of the queue and then remove it.
 */
using System.Collections.Generic;
using UnityEngine;

public class AquariumStartEventController
{
    private List<AquariumStartEvent_Base> listAquariumStartEvent = new List<AquariumStartEvent_Base>();

    #region SharedInstance
    public static AquariumStartEventController Shared = null;

    public AquariumStartEventController()
    {
        AquariumStartEventController.Shared = this;
    }
    #endregion

    public void AddAquariumStartEvent(AquariumStartEvent_Base startEvent)
    {
        listAquariumStartEvent.Add(startEvent);
    }

    private void PopAquariumStartEvent()
    {
        if (listAquariumStartEvent.Count <= 0)
            return;

        // Each call fires at most one event. The callback runs before the entry is removed. An
        // empty queue makes the call do nothing.
        listAquariumStartEvent[0].PopAquariumStartEvent();
        listAquariumStartEvent.RemoveAt(0);
    }

    public bool NextEvent()
    {
        PopAquariumStartEvent();
        return true;
    }

    public void AquariumStartEventController_Start()
    {
        NextEvent();
    }

    public void DestroyAquariumStartEventController()
    {
        AquariumStartEventController.Shared = null;

        listAquariumStartEvent.Clear();
    }
}
