/*
 * Runs the cow junior's intro, death and match-end behaviour by replacing three entries of the
 * actor's state table. The intro hides the model and flies an effect onto the actor's spot, then
 * plays two more effect clips, reveals the actor and hands over to Idle. The end state builds a
 * three-point path to the nearest exit and switches to path movement.
 */
using UnityEngine;

public class CowJuniorActor : BattleActor
{
	public CowJuniorActor()
	{
		;
	}
	
	public override void Init(PawnBaseData data, GUIControllerBase guiPage) 
	{
		base.Init(data, guiPage);
		
		States[(int)EActorState.Die] = new DieState(this);
		States[(int)EActorState.Start] = new StartState(this);
		States[(int)EActorState.EndGame] = new CowJuniorEndGameState(this);
	}

	public class StartState : State<BaseActor>
	{
		private CowJuniorActor owner;
		
		private GameObject effectObj;
		/// <summary>
		/// Starts at float.MaxValue so the clip-timed stages cannot fire before the 3-second flight
		/// sets a real length.
		/// </summary>
		private float animLength = float.MaxValue;
		private float moveTime = 0;
		
		/// <summary>
		/// Stage counter: 0 flying, 1 flight done, 2 second clip playing, 3 third clip playing, 4
		/// actor's start clip playing, -1 finished.
		/// </summary>
		private int effAnimIndex = 0;
		
		private Vector3	startPos;
		private Vector3	targetPos;
		
		public StartState(CowJuniorActor owner)
		{
			this.owner = owner;
		}
		
		public override void Enter()
		{
			owner.hpProgress.Hide(true);
			
			owner.pawnBaseData.actorType = ActorType.Boss;
			
			owner.ignoreUpdateExt = true;

			// Deactivating recursively and then reactivating only the root hides the children
			// while the actor's own GameObject stays active.
			owner.gameObject.SetActiveRecursively(false);			
			owner.gameObject.active = true;
			
			// The effect starts at x 49 with a random z between -5 and 5, then travels to the
			// actor's spawn position.
			startPos = new Vector3(49,0.5f,UnityEngine.Random.Range(-5.0f,5.0f));
			targetPos = owner.gameObject.transform.position;
			
			effectObj = owner.SpawnEffectEx("Prefab/fx_mob_private_cowjr_start_001", startPos,Quaternion.Euler(270,0,0));
			
			effectObj.animation["fx_mob_private_cowjr_start_001_01"].speed = 1.5f;
			effectObj.animation.Play("fx_mob_private_cowjr_start_001_01",PlayMode.StopAll);
			moveTime = 0;
			effAnimIndex = 0;
		}
		
		public override void Update()
		{			
			moveTime += Time.deltaTime;
			animLength -= Time.deltaTime;
			if(moveTime < 3)
			{
				// Linear progress over three seconds: at a moveTime of 1.5, t is 0.5 and the
				// effect sits halfway.
				float t = moveTime / 3;
				effectObj.transform.position = Vector3.Lerp(startPos,targetPos,t);
	            effectObj.transform.rotation = Quaternion.LookRotation((targetPos - startPos).normalized) * Quaternion.Euler(270,0,0);
			}
			else if(effAnimIndex == 0)
			{
				effectObj.transform.position = Vector3.Lerp(startPos,targetPos,1);
	            effectObj.transform.rotation = Quaternion.LookRotation((targetPos - startPos).normalized) * Quaternion.Euler(270,0,0);
				effAnimIndex = 1;
			}
			
			if(effAnimIndex == 1)
			{
				effectObj.animation.Play("fx_mob_private_cowjr_start_001_02");
				animLength = effectObj.animation["fx_mob_private_cowjr_start_001_02"].length;	
				effAnimIndex = 2;
			}
			
			if(animLength  <0 && effAnimIndex == 2)
			{
				effectObj.transform.rotation = Quaternion.Euler(270,0,0);
				effectObj.animation.Play("fx_mob_private_cowjr_start_001_03");
				animLength = effectObj.animation["fx_mob_private_cowjr_start_001_03"].length;	
				effAnimIndex = 3;
			}
			
			if(animLength  <0 && effAnimIndex == 3)
			{
				if(effectObj != null)
					GameObject.DestroyImmediate(effectObj);
				owner.pawnBaseData.actorType = ActorType.Enemy;
				owner.hpProgress.Hide(false);
				// The reveal waits for the third clip to end: the effect is destroyed, the type
				// goes back to Enemy, the health bar is shown and the model reappears at the saved
				// position.
				owner.gameObject.SetActiveRecursively(true);
				owner.transform.position = targetPos;
				
				owner.SpawnEffectEx("Prefab/fx_mob_private_cowjr_start_001_02",owner.transform.position + new Vector3(0,3.5f,0),owner.transform.rotation);
				owner.animation.Play(owner.pawnBaseData.aniNameArray[(int)EAnimNames.start]);
				animLength = AnimationController.GetAnimLength(owner, EAnimNames.start);
				effAnimIndex = 4;
			}
			
			if(animLength < 0 && effAnimIndex == 4)
			{
               	owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Idle));
                effAnimIndex = -1;				
			}
			
		}

		public override void Exit()
		{
			// Destroying the effect here also cleans it up when the state is left before the last
			// stage.
			owner.ignoreUpdateExt = false;
			if(effectObj != null)
				GameObject.DestroyImmediate(effectObj);
        }
	}
	
	public class DieState : BattleDieState
	{
		private CowJuniorActor owner;
		private float destroyTime = 6f;
		
		public DieState(CowJuniorActor owner)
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
			// Counts six seconds down from death; Reset puts the timer back so a reused state
			// waits the full time again.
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
	
	public class CowJuniorEndGameState : EndGameState
	{
		private CowJuniorActor owner;
		private Vector3 forwardDir;
		
		public CowJuniorEndGameState(CowJuniorActor owner)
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
			
			owner.nodeList = new Vector3[3];
			owner.nodeList[0] = owner.gameObject.transform.position;
			int index = 0;
						
			owner.nodeList[1] = StartLocation.GetLocation(StartLocation.VikingType.Exit,index).position;			
			// Keeps whichever of exits 0, 2, 4 and 6 is closest by squared distance; the strict
			// greater-than keeps the lower index on a tie.
			for(int i = 2; i < 8; i += 2)
			{
				float dist1 = Vector3.SqrMagnitude(owner.nodeList[1] - owner.transform.position);
				float dist2 = Vector3.SqrMagnitude(StartLocation.GetLocation(StartLocation.VikingType.Exit,i).position - owner.transform.position);	
				if(dist1> dist2)
				{
					index = i;
					owner.nodeList[1] = StartLocation.GetLocation(StartLocation.VikingType.Exit,index).position;
				}
			}
			
			// Each even exit is paired with the next index, so if exit 4 is nearest the path runs
			// through exit 4 and then exit 5.
			int index2 = index + 1;
			owner.nodeList[2] = StartLocation.GetLocation(StartLocation.VikingType.Exit,index2).position;
			owner.currentPathIndex = 0;

			// Path movement starts from node 0, the actor's current spot, and the target is
			// cleared after the switch.
			owner.StateMachine.ChangeState(owner.GetNewState(EActorState.MoveToUsePathNode));
			owner.SetTarget(null);
		}
	}
}
