/*
 * Carries one animation notification: the event kind and the playing clip name always, plus either
 * the enum clip name or an effect name, depending on the constructor. Fields a constructor does
 * not set keep their defaults (null, or the enum's zero value).
 */
using UnityEngine;

public class ActorAnimNotifyEvent : BaseEvent
{
	public AnimNotifyEventType notifyType;
	public string playingAnimName;
	public EAnimNames playingAnimType;
	public string effectName;

    public ActorAnimNotifyEvent(AnimNotifyEventType type, string animName)
    {
        notifyType = type;
        playingAnimName = animName;
    }

    public ActorAnimNotifyEvent(AnimNotifyEventType type, string animName,EAnimNames enumAnimName)
    {
        notifyType = type;
        playingAnimName = animName;
        playingAnimType = enumAnimName;
    }

    public ActorAnimNotifyEvent(AnimNotifyEventType type, string animName, string effName)
    {
        notifyType = type;
        playingAnimName = animName;
        effectName = effName;
    }
}
