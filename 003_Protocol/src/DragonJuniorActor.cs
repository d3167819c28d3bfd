/*
 * Replaces the dragon junior's death and match-end states. The match-end state turns off
 * collisions and walks the dragon from where it stands to one randomly chosen exit, using path
 * movement.
 */
using UnityEngine;

public class DragonJuniorActor : BattleActor
{
	public DragonJuniorActor()
	{
		;
	}
	
	public override void Init(PawnBaseData data, GUIControllerBase guiPage) 
	{
		base.Init(data, guiPage);
		States[(int)EActorState.Die] = new DieState(this);
		States[(int)EActorState.EndGame] = new DragonJuniorEndGameState(this);
	}

	/// <summary>
	/// Plays the start clip with an effect, marks the actor Boss and hides its health bar until the
	/// clip ends, then restores both in Exit as the actor goes to Idle.
	/// </summary>
	public class StartState : State<BaseActor>
	{
		private DragonJuniorActor owner;
		private float animLength;
		public StartState(DragonJuniorActor owner)
		{
			this.owner = owner;
		}
		
		public override void Enter()
		{
			owner.pawnBaseData.actorType = ActorType.Boss;
			owner.hpProgress.Hide(true);
				
			owner.ignoreUpdateExt = true;
	
	
			owner.animation.Play(owner.pawnBaseData.aniNameArray[(int)EAnimNames.start]);
			
			animLength = AnimationController.GetAnimLength(owner, EAnimNames.start);
			
			owner.SpawnEffectEx("Prefab/fx_mob_private_bearjr_start_001",owner.transform.position, owner.transform.rotation);
		}
		public override void Update()
		{
			animLength -= Time.deltaTime;
			if(animLength  <0)
			{
               	owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Idle));
			}
		}

		public override void Exit()
		{
			owner.pawnBaseData.actorType = ActorType.Enemy;
			owner.hpProgress.Hide(false);
			owner.ignoreUpdateExt = false;
        }
	}
	
	public class DieState : BattleDieState
	{
		private DragonJuniorActor owner;
		private float destroyTime = 6f;
		
		public DieState(DragonJuniorActor owner)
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
			// Waits six seconds after death, then hides the actor and destroys its health bar.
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
	
	public class DragonJuniorEndGameState : EndGameState
	{
		private DragonJuniorActor owner;
		private Vector3 forwardDir;
		
		public DragonJuniorEndGameState(DragonJuniorActor owner)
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
			
			owner.nodeList = new Vector3[2];
			owner.nodeList[0] = owner.gameObject.transform.position;
			
			// The integer Random.Range excludes its upper bound, so one of exits 0 to 4 is picked.
			int i = Random.Range(0,5);
						
			owner.nodeList[1] = StartLocation.GetLocation(StartLocation.VikingType.Exit,i).position;			
			// Two nodes: the current position, then the chosen exit.
			owner.currentPathIndex = 0;

			owner.StateMachine.ChangeState(owner.GetNewState(EActorState.MoveToUsePathNode));
			owner.SetTarget(null);
			
			// Hides the main_link_dummy child and everything under it after the state switch.
			Transform linkDummy = owner.gameObject.transform.FindChild("main_link_dummy");
			linkDummy.gameObject.SetActiveRecursively(false);

		}
	}
}
