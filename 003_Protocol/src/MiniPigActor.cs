/*
 * Runs the mini pig's arrival, death and exit. The intro launches six effect objects on random
 * rising paths and tweens the pig between two boss spawn points with iTween, waiting until the
 * tween is gone and three seconds have passed before going Idle. At match end the pig walks the
 * same two points in reverse through path movement.
 */
using UnityEngine;

public class MiniPigActor : BattleActor
{
	public MiniPigActor()
	{
		;
	}
	
	public override void Init(PawnBaseData data, GUIControllerBase guiPage) 
	{
		base.Init(data, guiPage);
		States[(int)EActorState.Start] = new StartState(this);
		States[(int)EActorState.Die] = new MiniPigDieState(this);
		States[(int)EActorState.EndGame] = new MiniPigEndGameState(this);
	}
	
	/// <summary>
	/// iTween's oncomplete calls this by name on the actor's GameObject, passing the effect object
	/// that finished its flight.
	/// </summary>
	public void DestoryTargetObject(GameObject obj)
	{
		GameObject.DestroyImmediate(obj);
	}

	public class StartState : State<BaseActor>
	{
		private MiniPigActor owner;
		private float waitingTime;
		private iTween iTweenObj;
		
		public StartState(MiniPigActor owner)
		{
			this.owner = owner;
		}
		
		public override void Enter()
		{
			int nodeCnt = 5;
			float secureDistance = 30;
			float deltaOffset = 3;
			Vector3[] nodeList;
			
			string model = SystemInfo.deviceModel;
			// The decorative effect flights are skipped on device models matched by this check;
			// the pig's own movement still runs.
			if (!model.Contains ("PANTECH"))      //pantech have Error iTween!!
			{
				for(int i=0; i<6; ++i)
				{
					nodeList = new Vector3[nodeCnt];
					// 30 / 5 = 6 units of extra backward distance per node.
					float deltaOffsetMinusAngle = secureDistance/nodeCnt;
					nodeList[0] = StartLocation.GetLocation(StartLocation.VikingType.NPCBoss,1).position;
					for(int j=1; j<nodeCnt; ++j)
					{
						// Node j shifts sideways by up to 3j, rises by 4 to 7 (integer Range) plus
						// 2^j, and moves back 6j + 12 in z; node 4 ends 36 back and 20 to 23 up.
						float x = nodeList[0].x + Random.Range(-deltaOffset*j ,deltaOffset*j);
						float y = nodeList[0].y + Random.Range(4 ,8) + Mathf.Pow(2,j);
						float z = nodeList[0].z - (deltaOffsetMinusAngle*j+12 );
						nodeList[j] = new Vector3(x,y,z);
					}
					GameObject targetCircle= Instantiate(Resources.Load("Prefab/fx_mob_private_pigjr_start_001")) as GameObject;
					// Each flight lasts 2 to 5 seconds and ends by calling DestoryTargetObject on
					// the actor.
					iTween.MoveTo(targetCircle,iTween.Hash("path",nodeList,"movetopath",false,"orienttopath",true,"time",Random.Range(2f,5f),"easetype",iTween.EaseType.linear,
					                                                      "oncomplete","DestoryTargetObject", "oncompletetarget",owner.gameObject, "oncompleteparams",targetCircle));
				}
			}
			
			owner.pawnBaseData.actorType = ActorType.Boss;
			if (owner.hpProgress != null)
			{
				owner.hpProgress.Hide(true);
			}
			owner.ignoreUpdateExt = true;
			
			nodeList = new Vector3[2];
			nodeList[0] = StartLocation.GetLocation(StartLocation.VikingType.NPCBoss,1).position;
			nodeList[1] = StartLocation.GetLocation(StartLocation.VikingType.NPCBoss,0).position;
			waitingTime = 3f;
			// The pig goes from boss point 1 to boss point 0 in three seconds, matching
			// waitingTime.
			iTween.MoveTo(owner.gameObject,iTween.Hash("path",nodeList,"time",3,"orienttopath",true,"easetype",iTween.EaseType.linear,"looktaget",nodeList[1]));
			// Keeps the iTween component that MoveTo adds; once the tween ends and the component
			// is destroyed, it compares equal to null.
			iTweenObj = owner.gameObject.GetComponent<iTween>();
			
			AnimationController.Play(owner, EAnimNames.run);
		}
		
		public override void Update()
		{
			waitingTime -= Time.deltaTime;
			if(iTweenObj == null && waitingTime < 0)
			{
				owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Idle));
			}
		}

		public override void Exit()
		{
			owner.pawnBaseData.actorType = ActorType.Enemy;
			if (owner.hpProgress != null)
			{
				owner.hpProgress.Hide(false);
			}
			owner.ignoreUpdateExt = false;
        }
	}
	public class MiniPigDieState : BattleDieState
	{
		private MiniPigActor owner;
		private float destroyTime = 6f;
		
		public MiniPigDieState(MiniPigActor owner)
			: base(owner)
		{
			this.owner = owner;
		}

		public override void Reset()
		{
			destroyTime = 6f;
		}
		
		public override void Update()
		{
			destroyTime -= Time.deltaTime;
			if (destroyTime < 0)
			{
				owner.gameObject.SetActiveRecursively(false);
				if (owner.hpProgress != null)
				{
					GameObject.DestroyImmediate(owner.hpProgress);
				}
			}
		}
	}
	public class MiniPigEndGameState : BattleEndGameState
	{
		private MiniPigActor owner;
		
		public MiniPigEndGameState(MiniPigActor owner)
			: base(owner)
		{
			this.owner = owner;
		}

		public override void Enter()
		{
			base.Enter();
			
			owner.pawnBaseData.actorType = ActorType.Boss;
			if (owner.hpProgress != null)
			{
				owner.hpProgress.Hide(true);
			}
			
			owner.SetDetectCollistions(false);
			owner.hasRigidbody = false;
			
			// The path is the current position, then boss point 0, then boss point 1: the intro
			// route in reverse.
			owner.nodeList = new Vector3[3];
			owner.nodeList[0] = owner.gameObject.transform.position;
			
			owner.nodeList[1] = StartLocation.GetLocation(StartLocation.VikingType.NPCBoss,0).position;
			owner.nodeList[2] = StartLocation.GetLocation(StartLocation.VikingType.NPCBoss,1).position;
			owner.currentPathIndex = 0;
			
			owner.StateMachine.ChangeState(owner.GetNewState(EActorState.MoveToUsePathNode));
		}
		
		/// <summary>
		/// Replaces the base Update with no per-frame work.
		/// </summary>
		public override void Update()
		{
		}
	}
}
