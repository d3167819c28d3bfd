/*
 * Carries a game event ID and three untyped parameters whose types depend on the event, so
 * receivers unbox them by position.
 */
using UnityEngine;

public struct QuestEvent
{
    public GameEventID eventID;

    public object param0;
    public object param1;
    public object param2;

    public QuestEvent(GameEventID evtID, object p0, object p1, object p2)
    {
        eventID = evtID;
        param0 = p0;
        param1 = p1;
        param2 = p2;
    }
};
