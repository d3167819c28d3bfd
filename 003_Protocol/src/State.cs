/*
 * Base state with empty lifecycle hooks for subclasses to override.
 */
using UnityEngine;

// State의 State 머신인 StateMachine이 업데이트 돌리니 앙 기모딱
public class State<EntityType> where EntityType : class
{
    public State()
    {
    }
    
    public virtual void Reset ()
    {
    }

    public virtual void Enter()
    {
    }    
     
    public virtual void Update()
    {        
    }

    public virtual void Exit()
    {
    }

    /// <summary>
    /// Returning false means not handled, so the state machine tries its global state next.
    /// </summary>
    public virtual bool OnMessage(EntityType sender, BaseEvent evt)
    {        
        return false;
    }     
}
