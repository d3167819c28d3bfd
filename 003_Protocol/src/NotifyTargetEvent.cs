/*
 * Event carrying a single actor reference as the notified target.
 */
using UnityEngine;

public class NotifyTargetEvent : BaseEvent {

	public BaseActor target;

	public NotifyTargetEvent( BaseActor target ) 
	{
		this.target = target;
	}
	
}
