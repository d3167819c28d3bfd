/*
 * Non-combat whale that swims around a closed loop of path nodes. InitWhale copies the named node
 * list, closes it, places the whale at the first node and starts the path state. Trigger enter and
 * exit toggle haveObstacle. Each frame the path state reads it to either sink the whale and its
 * current target node, or ease both back to a fixed depth. When the path state exits it restarts
 * at index 0 and queues itself, and WhaleIdleState runs any queued state, so the loop repeats.
 */
using System;
using UnityEngine;

public class WhaleActor : BaseActor
{
    public int currentCount = 0;

    private string nodeName = "animal_whale_PathNode";
    public bool waitingInteraction = false;

    public bool haveObstacle = false;

    public WhaleActor()
    {

    }

    public override void Init(PawnBaseData data, GUIControllerBase guiPage)
    {
        base.Init(data, guiPage);
        States[(int)EActorState.Idle] = new WhaleIdleState(this);
        States[(int)EActorState.MoveToUsePathNode] = new WhaleMoveToUsePathState(this);
        
        if (this.collider != null)
        {
            // A trigger collider lets OnTriggerEnter and OnTriggerExit fire without physical
            // collisions.
            this.collider.isTrigger = true;
        }
    }

    public void InitWhale()
    {
        Vector3[] arr = new Vector3[Singleton<GameInfo>.instance.GetPathNodeList(nodeName).Length + 1];
        Singleton<GameInfo>.instance.GetPathNodeList(nodeName).CopyTo(arr, 0);
        // N nodes give N+1 entries, the last repeating the first; e.g. A, B, C becomes A, B, C, A
        // so the path ends where it began.
        arr[arr.Length - 1] = arr[0];
        nodeList = arr;
        if (nodeList.Length > 0)
        {
            this.gameObject.transform.position = nodeList[0];
            currentPathIndex = 0;
            StateMachine.ChangeState(GetNewState(EActorState.MoveToUsePathNode));
        }
    }
    public override void OnTriggerEnter(Collider other)
    {
        
            // Any trigger overlap counts, regardless of which collider it is.
            haveObstacle = true;
    }

    public override void OnTriggerExit(Collider other)
    {
            haveObstacle = false;
       
    }

    

    public class WhaleIdleState : IdleState
    {
        public WhaleActor owner;
        public WhaleIdleState(WhaleActor o) : base(o)
        {
            owner = o;
        }
        public override void Enter()
        {
            AnimationController.Play(owner, EAnimNames.idle01, true, owner.animation.isPlaying == false, true);
        }
        public override void Update()
        {
            // Idle only waits for a queued state, such as the one WhaleMoveToUsePathState.Exit
            // sets.
            if (owner.StateMachine.nextState != null)
                owner.StateMachine.ExecuteNext();
        }
    }

    public class WhaleMoveToUsePathState : MoveToUsePathState
    {
        public WhaleActor owner;
        private float accumYValue = 0;
        private float savedYPos;
        public WhaleMoveToUsePathState(WhaleActor owner) : base(owner)
        {
            this.owner = owner;
           
        }

        public override void Enter()
        {
            base.Enter();
            owner.animation.CrossFade(owner.pawnBaseData.aniNameArray[(int)EAnimNames.run]);
            
            savedYPos = -7.6f; // 웨일 동적 생성되는 yPos

        }

        

        public override void Update()
        {
            base.Update();

            if (owner.haveObstacle)
            {
                accumYValue += -0.05f;
                owner.transform.position += new Vector3(0, -0.05f, 0);
                // The current node's y is lowered by the same 0.05 so path movement does not pull
                // the whale back up; Vector3 index 1 is y.
                owner.nodeList[owner.currentPathIndex][1] += -0.05f;
            }
            else
            {
                Vector3 v = owner.transform.position;
                Vector3 vSaved = new Vector3(v.x, savedYPos, v.z);
                // Without an obstacle, the position and the node's y each close 5% of the
                // remaining gap to savedYPos per frame; e.g. 1.0 below it becomes 0.95 below.
                owner.transform.position = Vector3.Lerp(v, vSaved, 0.05f);
                owner.nodeList[owner.currentPathIndex][1] = Mathf.Lerp(owner.nodeList[owner.currentPathIndex][1], savedYPos, 0.05f);
            }
        }

        public override void Exit()
        {
            base.Exit();

            owner.currentPathIndex = 0;

            // Re-queuing the same state after resetting the index makes the whale start the loop
            // again.
            owner.StateMachine.SetNextState(owner.GetNewState(EActorState.MoveToUsePathNode));
            
        }
    }
}
