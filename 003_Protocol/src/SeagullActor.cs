/*
 * Moves a seagull along a closed loop of path nodes. InitSeagull builds the loop from one of three
 * named node lists, shifted by a given offset, places the bird on its first point and starts
 * MoveToUsePathNode. When that state exits, it resets the path index and queues itself as the next
 * state. SeagullIdleState.Update starts any queued next state through ExecuteNext.
 */
using UnityEngine;

public class SeagullActor : BaseActor 
{
	#region variables

    public int currentCount;
    public bool waitingInteraction;
    private string[] nodeNames = new string[3]{ "animal_seagull_PathNode1", "animal_seagull_PathNode2", "animal_seagull_PathNode3" };
    #endregion variables

    #region inherited

	public override void Init (PawnBaseData data, GUIControllerBase guiPage)
	{
		base.Init (data, guiPage);

        States[(int)EActorState.Idle] = new SeagullIdleState(this);
		States[(int)EActorState.MoveToUsePathNode] = new SeagullMoveToUsePathState(this);
	}
    #endregion inherited

    public void InitSeagull(int nodeNumber , Vector3 addedPos)
    {
        // Out-of-range node numbers are clamped, so -1 uses the first list and 7 uses the last.
        nodeNumber = Mathf.Clamp(nodeNumber, 0, nodeNames.Length - 1);
        // One extra slot holds a copy of the first point to close the loop, so 3 stored nodes give
        // a 4-point path.
        Vector3[] newPath = new Vector3[Singleton<GameInfo>.instance.GetPathNodeList(nodeNames[nodeNumber]).Length + 1];
        Singleton<GameInfo>.instance.GetPathNodeList(nodeNames[nodeNumber]).CopyTo(newPath, 0);
        newPath[newPath.Length - 1] = newPath[0];
        // The offset is added after the closing copy is made, so the last point still equals the
        // first.
        for (int i = 0; i < newPath.Length; i++)
        {
            newPath[i] += addedPos;
        }

        nodeList = newPath;

        if (nodeList.Length > 0)
        {
            gameObject.transform.position = nodeList[0];
            currentPathIndex = 0;
            StateMachine.ChangeState(GetNewState(EActorState.MoveToUsePathNode));
        }

    }

    #region State

    public class SeagullIdleState : BaseActor.IdleState
    {
        public SeagullActor owner;
        public SeagullIdleState(SeagullActor o)
            : base(o)
        {
            owner = o;
        }

        public override void Enter()
        {
            AnimationController.Play(owner, EAnimNames.idle01, true, !owner.animation.isPlaying, true);
        }

        public override void Update()
        {
            if (owner.StateMachine.nextState != null)
            {
                owner.StateMachine.ExecuteNext();
            }
        }
    }

    public class SeagullMoveToUsePathState : BaseActor.MoveToUsePathState
    {
        public SeagullActor owner;

        public SeagullMoveToUsePathState(SeagullActor owner)
            : base(owner)
        {
            this.owner = owner;
        }

        public override void Enter()
        {
            base.Enter();

            // After the base Enter, the run clip is looked up by name in the pawn data table and
            // cross-faded in.
            owner.animation.CrossFade(owner.pawnBaseData.aniNameArray[(int)EAnimNames.run]);
        }


        public override void Exit()
        {
            base.Exit();

            // The index is reset before the state is queued, so the next pass starts again from
            // the first point.
            owner.currentPathIndex = 0;
            owner.StateMachine.SetNextState(owner.GetNewState(EActorState.MoveToUsePathNode));
        }
    }
    #endregion State
}
