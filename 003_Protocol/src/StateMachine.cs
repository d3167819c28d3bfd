using UnityEngine;

public class StateMachine<EntityType> where EntityType : class
{
    public State<EntityType> currentState;
    public State<EntityType> nextState;
    public State<EntityType> previousState;
    public State<EntityType> globalState;

    public StateMachine()
    {        
    }

    /// <summary>
    /// This throws if no state has been entered yet.
    /// </summary>
    public string GetNameOfCurrentState()
    {
        return currentState.GetType().ToString();
    }

    public void SetNextState(State<EntityType> nextState)
    {
        // This logs the incoming state, not the pending one that is being overwritten.
        if (this.nextState != null)
        {
            Debug.Log("current nextState == " + nextState);
        }

        this.nextState = nextState;
    }

    ///<summary>
    /// currentState = nextState
    /// </summary>
    public void ExecuteNext()
    {
        // ChangeState calls Enter on the new state without a null check, so calling this with no
        // next state set throws.
        ChangeState(nextState);
        nextState = null;
    }

    /// <summary>
    /// Previous 설정 하고, 현재 State의 Exit() 호출하고, 현재 현재 State 설정하고 
    /// 갈라진 state의 Enter() 호출하여, 갈라진 State 부터 시작!
    /// </summary>
    /// <param name="newState"></param>
    public void ChangeState(State<EntityType> newState)
    {
        // When the state machine starts for the first time, no Exit is called and previousState
        // stays unset.
        if (currentState != null)
        {            
            previousState = currentState;            
            currentState.Exit();
        }
        
        currentState = newState;
        // Enter runs after currentState is assigned, so Enter can itself read the new current
        // state.
        currentState.Enter();
    }

    public void Update()
    {
        // 굳이 globalState 만들 필요 없을듯!.

        if (globalState != null)
            globalState.Update();

        if (currentState != null)
            currentState.Update();
    }

    // 아래 일 시작됨
    public bool HandleMessage(EntityType sender, BaseEvent evt)
    {
        // The current state gets the first chance at an event. The global state only sees events
        // the current state does not consume.
        if (currentState != null && currentState.OnMessage(sender, evt))
        {
            return true;
        }

        if (globalState != null && globalState.OnMessage(sender, evt))
        {
            return true;
        }

        return false;
    }
}
