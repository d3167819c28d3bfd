/*
 * Defines a small enemy actor that puts its own states into three slots after BattleActor.Init: an
 * intro state played on spawn, a death state that deactivates the object after six seconds, and an
 * end-of-game state that builds a three-point exit path and hands off to path-node movement. Each
 * nested state keeps its own typed reference to the owner.
 */
using UnityEngine;

public class BearJuniorActor : BattleActor 
{
	
    // Use this for initialization
    public override void Init(PawnBaseData data, GUIControllerBase guiPage)
    {
        base.Init(data,guiPage);
        // These assignments run after base.Init, so they replace whatever the base put in the die,
        // start and end-game slots.
        this.States[(int)EActorState.Die]		= new DieState(this);
        this.States[(int)EActorState.Start]		= new StartState(this);
        this.States[(int)EActorState.EndGame]   = new BearJuniorEndGameState(this);
    }
	
	public class StartState : State<BaseActor>
	{
		private BearJuniorActor 	owner;
		private float 				animLength;
		
		public StartState(BearJuniorActor owner)
		{
			this.owner = owner;	
		}
		
		public override void Enter()
		{
			// While the intro plays, the actor counts as a boss with its HP bar hidden; Exit
			// reverts both flags, so they hold only for the intro.
			owner.pawnBaseData.actorType = ActorType.Boss;
			owner.hpProgress.Hide(true);
			owner.ignoreUpdateExt = true;
			// Plays slot 29, which BearJuniorData fills with the start clip. The countdown length
			// is read separately through EAnimNames.start.
			owner.animation.Play(owner.pawnBaseData.aniNameArray[29]);
			animLength = AnimationController.GetAnimLength(owner, EAnimNames.start );
			owner.SpawnEffectEx("Prefab/fx_mob_private_bearjr_start_001", owner.transform.position, owner.transform.rotation);
		}

		public override void Update ()
		{
            animLength -= Time.deltaTime;
            if (animLength < 0)
            {
                this.owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Idle));
            }
		}
        public override void Exit()
        {
			owner.pawnBaseData.actorType = ActorType.Enemy;
			owner.hpProgress.Hide(false);
			owner.ignoreUpdateExt = false;
        }
		
	}
	
	public class DieState:BattleActor.BattleDieState				// BattleDieState		
	{
		
		private BearJuniorActor 	owner;
		/// <summary>
		/// Seconds to wait after death before deactivating. Reset restores this value, so a reused
		/// state waits the full six seconds again.
		/// </summary>
		private float				destroyTime = 6;
		public DieState(BearJuniorActor owner):base(owner)
		{
			this.owner 		= owner; 
			
		}
		public override void Reset ()
		{
			destroyTime = 6;
			
		}
		
		public override void Update ()
		{
			destroyTime -= Time.deltaTime;
			if( destroyTime < 0 )
			{
				owner.gameObject.SetActiveRecursively(false);	
				if( owner.hpProgress != null )GameObject.DestroyImmediate(owner.hpProgress);
			}
		}
	}
	
	public class BearJuniorEndGameState: BaseActor.EndGameState
	{
		
	    private BearJuniorActor 	owner;

		private Vector3 			forwardDir;
		public BearJuniorEndGameState(BearJuniorActor owner):base(owner)
		{	
			this.owner = owner;
		}
		public override void Enter ()
		{
			base.Enter();
			owner.pawnBaseData.actorType = ActorType.Boss;
			if( owner.hpProgress != null )owner.hpProgress.Hide(true);
			owner.SetDetectCollistions(false);
			owner.hasRigidbody = false;
			// The path has three points: the current position, the nearer of exits 0 and 2, then
			// the exit numbered one above that.
			owner.nodeList = new Vector3[3];
			owner.nodeList[0] = owner.gameObject.transform.position;
            int nodeType = 0;
			owner.nodeList[1]= StartLocation.GetLocation(StartLocation.VikingType.Exit,nodeType).position;
			// The loop body runs once, with i = 2. If exit 2 is closer than exit 0 by squared
			// distance, exit 2 becomes node 1.
			for( int i = 2; i < 4; i+= 2)
			{
				float dis1 = Vector3.SqrMagnitude((owner.nodeList[1] - owner.transform.position));
				float dis2 = Vector3.SqrMagnitude( (StartLocation.GetLocation(StartLocation.VikingType.Exit,i).position - owner.transform.position ));
				if( dis1 > dis2 )
				{
					nodeType = i;
				    owner.nodeList[1]= StartLocation.GetLocation(StartLocation.VikingType.Exit,nodeType).position;
				}
			}
			// Pairs exits 0 with 1 and 2 with 3. For example, a nearer exit 2 gives node3Type 3.
			int node3Type = nodeType + 1; //->[1,3],[0->2]
			owner.nodeList[2]= StartLocation.GetLocation(StartLocation.VikingType.Exit,node3Type).position;
			// The path index is reset before switching to MoveToUsePathNode, so movement begins at
			// node 0, the current position.
			owner.currentPathIndex = 0;
			owner.StateMachine.ChangeState(
				owner.GetNewState(EActorState.MoveToUsePathNode));
			owner.SetTarget(null);
		}

		public override void Update ()
		{
		
		}
	}
	
	
}
