/*
 * Event naming the actor that a resurrection applies to.
 */
using UnityEngine;

public class ResurrectionEvent : BaseEvent
{
    public BaseActor target;

    public ResurrectionEvent(BaseActor target)
    {
        this.target = target;
    }
}
