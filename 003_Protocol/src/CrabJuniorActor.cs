/*
 * Gives the crab junior an intro that plays its start clip in place, a six-second death state, and
 * a match-end state that plays the same clip backwards instead of walking to an exit. During the
 * intro it is marked Boss, its health bar is hidden and ignoreUpdateExt is set, and Exit undoes
 * all three.
 */
using UnityEngine;

public class CrabJuniorActor : BattleActor
{
	public CrabJuniorActor()
	{
		;
	}
	
	public override void Init(PawnBaseData data, GUIControllerBase guiPage) 
	{
		base.Init(data, guiPage);
		
		States[(int)EActorState.Die] = new DieState(this);
		States[(int)EActorState.Start] = new StartState(this);
		States[(int)EActorState.EndGame] = new CrabJuniorEndGameState(this);
	}

	public class StartState : State<BaseActor>
	{
		private CrabJuniorActor owner;
		private float animLength = 0;
		
		public StartState(CrabJuniorActor owner)
		{
			this.owner = owner;
		}
		
		public override void Enter()
		{
			owner.UpdateUI();
			
			/// hp Progress Bar Hide
			if (owner.hpProgress != null)
			{
				owner.hpProgress.Hide(true);
			}
	
			owner.pawnBaseData.actorType = ActorType.Boss;
				
			owner.ignoreUpdateExt = true;
	
	
			AnimationController.Play(owner, EAnimNames.start, false, true, true);
			// The clip length doubles as the intro timer that Update counts down before switching
			// to Idle.
			animLength = AnimationController.GetAnimLength(owner, EAnimNames.start);

			// The actor is lowered half a unit for the intro and is not raised back in Exit.
			owner.transform.position = owner.transform.position - new Vector3(0,0.5f,0);
			
			owner.SpawnEffectEx("Prefab/fx_mob_private_crabjr_start_001",owner.transform,Vector3.zero);
			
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
			if (owner.hpProgress != null)
			{
				owner.hpProgress.Hide(false);
			}
			owner.ignoreUpdateExt = false;
        }
	}
	
	public class DieState : BattleDieState
	{
		private CrabJuniorActor owner;
		private float destroyTime = 6f;
		
		public DieState(CrabJuniorActor owner)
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
			// Waits six seconds after death before hiding the actor; Reset restores the delay for
			// reuse.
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
	
	public class CrabJuniorEndGameState : EndGameState
	{
		private CrabJuniorActor owner;
		private Vector3 forwardDir;
		
		public CrabJuniorEndGameState(CrabJuniorActor owner)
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
			
			// No path or state change is set up here; the crab stays where it is and lowers by
			// 0.3.
			owner.SetTarget(null);
			owner.transform.position -= new Vector3(0,0.3f,0);
			
			Transform linkDummy = owner.gameObject.transform.FindChild("main_link_dummy");
			linkDummy.gameObject.SetActiveRecursively(false);

			// A speed of -1 with time set to the clip's length plays the start clip from its last
			// frame back to its first.
			owner.animation[owner.pawnBaseData.aniNameArray[(int)EAnimNames.start]].speed = -1 ;
			owner.animation[owner.pawnBaseData.aniNameArray[(int)EAnimNames.start]].time = owner.animation[owner.pawnBaseData.aniNameArray[(int)EAnimNames.start]].length;
			owner.animation.Play(owner.pawnBaseData.aniNameArray[(int)EAnimNames.start]);

		}
	}
}
