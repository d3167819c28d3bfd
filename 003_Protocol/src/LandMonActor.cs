/*
 * Drives a ground monster through a state machine. Init installs idle, move, attack, die and
 * patrol states, plus a global state that passes attack events to TakeDamage. Each frame
 * UpdateExtension measures the distance to the current attacker, sets canAttack and dirVelocity,
 * turns the monster and moves it; the idle and move states read those fields to pick their next
 * state. The attack state suspends that per-frame work through ignoreUpdateExt and restarts the
 * cooldown when it exits. When hp reaches zero, the die state plays its clip and calls
 * SendRewardRequest. That request's callback, DoDestroyMe, grants the reward, and DestroyMe fades
 * the mesh and has the manager remove the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LandMonActor : BaseActor
{
	/// <summary>
	/// Its type decides whether SendRewardRequest issues a kill request at all.
	/// </summary>
	public MonSpawnInfo spawnInfo;
	public bool canAttack;
	/// <summary>
	/// The actor the monster faces and chases. TakeDamage sets it from the first non-null attacker.
	/// While it is null, UpdateExtension stops all movement, and idle can fall back to patrol.
	/// </summary>
	public BaseActor attacker;
	public bool wasTargeting = false;
	/// <summary>
	/// Set only when a hit arrives with no attacker, the monster has no target, and the damage is
	/// magical. Idle then waits a fixed 5 seconds and restores full hp before patrolling. Any hit
	/// from a non-null attacker clears it.
	/// </summary>
	private bool hasTouchAtk = false;
	
	/// <summary>
	/// Set by the die state from hp. IsDie reports it, and the global state ignores all messages
	/// once it is true.
	/// </summary>
	public bool isDie = false;
	
	/// <summary>
	/// Squared distance between the two collider centres. It is compared against squared ranges, so
	/// no square root is needed.
	/// </summary>
	public float targetDistance;
	public float RemainingAttackDelay = 0.0f; // 딜레이 남은 시간...
	
#region override
	public override void Init( PawnBaseData data, GUIControllerBase guiPage )
	{
		base.Init(data, guiPage);
		
		// 스테이트 의도
		States[(int)EActorState.Idle] = new LandMonIdleState(this);
		States[(int)EActorState.MoveToAttack] = new LandMonMoveState(this);
		States[(int)EActorState.Attack] = new LandMonAttackState(this);
		States[(int)EActorState.Die] = new LandMonDieState(this);
		States[(int)EActorState.Patrol] = new LandMonPatrolState(this);
		
		this.StateMachine.ChangeState(GetNewState(EActorState.Idle));
		this.StateMachine.globalState = new LandMonActorGlobalState(this);
	}
	
	public override bool IsDie()
	{
		return isDie;
	}
	
	public override void UpdateExtension()
	{
		// The cooldown ticks before the ignore check, so it keeps counting down while the attack
		// state has suspended updates.
		RemainingAttackDelay -= Time.deltaTime;
		
		if(ignoreUpdateExt) return;
		
		// With no attacker, or once dead, movement and rotation are zeroed so the monster stands
		// still, and canAttack is cleared.
		if(attacker == null || isDie)
		{
			canAttack = false;
			dirVelocity = Vector3.zero;
			rotationLerpTime = 0;
			return;
		}
		
		// A collider centre is a local offset. Scaling it per axis by lossyScale and rotating it
		// by the transform's rotation gives the world-space centre. For example, a centre of
		// (0,1,0) at scale 2 with no rotation lies 2 units above the pivot.
		Vector3 colliderOffset = myCollider != null ? myCollider.center : Vector3.zero;
		Vector3 lossyScale = myTrans.lossyScale;
		Vector3 adjustColliderOffset = new Vector3(colliderOffset.x * lossyScale.x, colliderOffset.y * lossyScale.y, colliderOffset.z * lossyScale.z);
		
		Vector3 targetColliderOffset = attacker.myCollider != null ? attacker.myCollider.center : Vector3.zero;
		Vector3 targetLossyScale = attacker.transform.lossyScale;
		Vector3 adjustTargetColliderOffset = new Vector3(targetColliderOffset.x * targetLossyScale.x, targetColliderOffset.y * targetLossyScale.y, targetColliderOffset.z * targetLossyScale.z);
			
		Vector3 colliderWorldCenterPos = myTrans.position + myTrans.rotation * adjustColliderOffset;
		Vector3 targetColliderWorldCenterPos = attacker.transform.position + attacker.transform.rotation * adjustTargetColliderOffset;
			
		Vector3 heading		= targetColliderWorldCenterPos - colliderWorldCenterPos;
		targetDistance		= heading.sqrMagnitude;
		
		// 공격 할 수 있는 조건 : 공격 하는 쪽의 attackRange + 공격 당하는 쪽의 attackedRange > 두 액터간의 거리
		//								attackRange (사정거리)				attackedRange (명중범위)
		if(( pawnBaseData.attackRange * pawnBaseData.attackRange + attacker.pawnBaseData.attackedRange * attacker.pawnBaseData.attackedRange ) > targetDistance)
		{
			// The two ranges are squared and summed. With attackRange 1.5 and attackedRange 1.0,
			// this branch is taken once the squared distance is under 2.25 + 1 = 3.25, about 1.8
			// units.
			canAttack = true;
		} else
		{
			canAttack = false;
		}
		
		Vector3 dir			= heading.normalized;
		
		// dirVelocity also signals the states. Idle switches to move while its squared length
		// exceeds 0.01, and move returns to idle below that. Zeroing it when canAttack holds
		// therefore turns chasing into attacking. Zeroing y after normalising leaves a vector
		// shorter than 1 when the two centres differ in height.
		dirVelocity			= dir;
		dirVelocity.y		= 0;	// 몹이 갸우뚱 하지 않도록 y는 0으로 맞춰준다
		
		// 플레이어를 향해 회전
		LerpRotate(dirVelocity);
		
		// 공격가능할때 타겟에게 이동을 멈춤
		if(canAttack)
			dirVelocity = Vector3.zero;
		
		// 진행 방향으로 이동. Rigidbody가 달려 있는 것과 없는 것의 방법 다름
		// Rigidbody가 달린 녀석은 일단 알아서 처리되도록 두고,
		// 그렇지 않은 몹은 Move로 이동한다.
		if(hasRigidbody)
		{
			MoveForRigidbody(dirVelocity);
		} else
		{
			Move(dirVelocity);
		}
	}
	
	public virtual EReactType TakeDamage( BaseActor attacker, int damage, EDamageType damageType, bool canKnockBack1, float knockbackForce )
	{
		SoundMgr.instance.PlayClip("Sound/Char/se_landmon_shot_001");
		
		if( attacker != null )
		{
			// Only the first non-null attacker becomes the target, and the monster restarts in
			// idle so it begins chasing. Later attackers do not replace it.
			if( this.attacker == null )
			{
				this.attacker	= attacker;
				StateMachine.ChangeState( GetNewState( EActorState.Idle ) );
			}
			
			hasTouchAtk	= false;
		}
		
		// Defense is subtracted, and a negative result becomes 1. For example, damage 5 against
		// defense 2 deals 3, against defense 8 deals 1, and against defense 5 deals 0.
		int finalDamage		= damage - pawnBaseData.GetDefense();
		finalDamage			= ( finalDamage < 0 ) ? 1 : finalDamage;
		
		// Died
		pawnBaseData.hp		-= finalDamage;
		
		BaseActor.DrawDamage( this, finalDamage );
		
		// On death, hp is clamped to 0, the kill event is sent, and the die state starts. Every
		// hero whose target is this monster drops it and switches to patrol.
		if( pawnBaseData.hp <= 0 )
		{
			pawnBaseData.hp	= 0;
			
			EventSystem.instance.Notify( GameEventID.KillMonster, this, 0, 0 );
			StateMachine.ChangeState( GetNewState( EActorState.Die ) );
			
			// 죽은 몹을 타겟팅 하고 있는 액터들의 타겟을 해제한다
			UserInfo.HeroInfo[] heroInfo = Singleton< UserInfo >.instance.heros.ToArray();
			foreach(UserInfo.HeroInfo heroInfoTmp in heroInfo)
			{
				BattleActor targetBattleActor = heroInfoTmp.obj.GetComponent<BattleActor>() as BattleActor;
				if (targetBattleActor.targetActor == this)
				{
					targetBattleActor.SetTarget(null);
					targetBattleActor.StateMachine.ChangeState( targetBattleActor.GetNewState( EActorState.Patrol ) ) ;
				}
			}
			
			return EReactType.Died;
		}
		
		// Reached only when the hit had no attacker and the monster has none either. Magical
		// damage marks hasTouchAtk and restarts idle; the damaged clip is blended in either way.
		if(this.attacker == null)
		{
			if(damageType == EDamageType.Magical)
			{
				hasTouchAtk	= true;
				StateMachine.ChangeState( GetNewState( EActorState.Idle ) );
			}
			
			animation.Blend(pawnBaseData.aniNameArray[(int)EAnimNames.damaged01]);
		}
		
		return EReactType.Damaged;
	}
#endregion
	
	/// <summary>
	/// Waits a fixed 2 seconds, then swaps the mesh to an unlit shader. It then lowers _Alpha from
	/// 1 toward 0 over `time` seconds, one step per frame, before the manager removes the object.
	/// For example, with time 2, alpha is 0.75 after half a second of fading.
	/// </summary>
	public IEnumerator DestroyMe(float time)
	{
		yield return new WaitForSeconds(2.0f);
		
		float startTime = 0;
		SkinnedMeshRenderer skinnedRenderer = gameObject.GetComponentInChildren<SkinnedMeshRenderer>() as SkinnedMeshRenderer;
		if(skinnedRenderer != null && skinnedRenderer.materials != null)
		{
			skinnedRenderer.material.shader = Shader.Find("Unlit/Texture");
		}
			
		while( startTime < time)
		{
			skinnedRenderer.material.SetFloat("_Alpha", 1f - startTime / time);
			startTime += Time.deltaTime;
			
			yield return null;
		}
		
		LandMonManager.Instance.RemoveMonster(this.gameObject);
	}
	
	public void SendRewardRequest()
	{
		// Only Land monsters send the kill request, and its callback DoDestroyMe grants the reward
		// and starts removal. Social monsters only log, so nothing in this path removes them.
		if(spawnInfo.type == LandMonType.Land)
		{
			Debug.Log("RequestReward - LandMonster");
			ProtocolMgr.instance.landProtocol.ReqLandMobKill(DoDestroyMe);
		} else if(spawnInfo.type == LandMonType.Social)
		{
			Debug.Log("RequestReward - SocialMonster");
		}
	}
	
	public void DoDestroyMe(int rewardType)
	{
		UserInfo userInfo = Singleton<UserInfo>.instance;
		// The reward code chooses a coin drop or an item drop, and the matching amount is added to
		// the local account at once. Any other code grants nothing, but the fade and removal still
		// run.
		switch(rewardType)
		{
		case 1:
			DropItemControllPage.DropCoin(this, 10, 0);
			userInfo.account.gold += 10;
			break;
		case 2:
			DropItemControllPage.DropCoin(this, 50, 0);
			userInfo.account.gold += 50;
			break;
		case 3:
			DropItemControllPage.DropItem(this, 30012, 1, 0);
			userInfo.account.blackcash += 1;
			break;
		}
		StartCoroutine(DestroyMe(2.0f));
	}
	
	public class LandMonIdleState : State<BaseActor>
	{
		private LandMonActor owner;
		private float stayTime = 0.0f;
		
		public LandMonIdleState(LandMonActor owner)
		{
			this.owner = owner;
		}
		
		public override void Enter ()
		{
			AnimationController.Play(owner, EAnimNames.idle01, true, true, true );
			
			// After a hit with no attacker the wait is a fixed 5 seconds; otherwise it is a random
			// 5 to 15 seconds.
			if(owner.hasTouchAtk)
				stayTime = 5.0f;
			else
				stayTime = UnityEngine.Random.Range(5.0f, 15.0f);
		}
		
		public override void Update ()
		{
			if(!owner.animation.isPlaying)
			{
				AnimationController.Play(owner, EAnimNames.idle01, true, true, true );
			}
			
			stayTime -= Time.deltaTime;
			
			// Checks run in priority order. With no attacker, an expired wait leads to patrol,
			// restoring hp after such a hit. Otherwise movement wins over attacking, and attacking
			// also needs the cooldown to be below zero.
			if( owner.attacker == null && stayTime < 0 )
			{
				if(owner.hasTouchAtk)
				{
					owner.pawnBaseData.hp = owner.pawnBaseData.maxHp;
				}
				owner.StateMachine.ChangeState( owner.GetNewState( EActorState.Patrol ) );
			}
			else if( owner.dirVelocity.sqrMagnitude > 0.01f )
			{
				owner.StateMachine.ChangeState( owner.GetNewState( EActorState.MoveToAttack ) );
			}
			else if( owner.canAttack && owner.RemainingAttackDelay < 0 )
			{
				owner.StateMachine.ChangeState( owner.GetNewState( EActorState.Attack ) );
			}
		}
	}
	
	public class LandMonMoveState : State<BaseActor>
	{
		public LandMonActor owner;
		public string animName;
		
		public LandMonMoveState(LandMonActor o) : base()
		{
			owner = o;
			// The run clip name is cached so Update can check whether that exact clip is still
			// playing.
			animName = AnimationController.GetAnimName(owner, EAnimNames.run);
		}
		
		public override void Reset ()
		{
			animName = AnimationController.GetAnimName(owner, EAnimNames.run);
		}
		
		public override void Enter ()
		{
			AnimationController.Play(owner, EAnimNames.run, true, !owner.animation.isPlaying, true );
		}
		
		public override void Update ()
		{
			if(!owner.animation.IsPlaying(animName))
			{
				AnimationController.Play(owner, EAnimNames.run, true, !owner.animation.isPlaying, true );
			}
			
			// Returns to idle once UpdateExtension zeroes dirVelocity, for example when the
			// monster is in range or the attacker is gone. Idle then decides whether to attack.
			if( owner.dirVelocity.sqrMagnitude < 0.01f )
			{
				owner.StateMachine.ChangeState( owner.GetNewState( EActorState.Idle ) );
			}
		}
	}
	
	public class LandMonAttackState : State<BaseActor>
	{
		private LandMonActor owner;
		private PawnBaseData data;
		private float animLength;
		
		public LandMonAttackState(LandMonActor owner)
		{
			this.owner	= owner;
			this.data	= owner.gameObject.GetComponent<PawnBaseData>();
		}
		
		public override void Reset ()
		{
			this.data	= owner.gameObject.GetComponent<PawnBaseData>();
		}
		
		public override void Enter ()
		{
			AnimationController.Play(owner, EAnimNames.attack01, false, false, true );
			animLength = AnimationController.GetAnimLength( owner, EAnimNames.attack01 );
			// Freezes movement and range checks for the length of the clip; Exit turns them back
			// on.
			owner.ignoreUpdateExt = true;
		}
		
		public override void Update ()
		{
			animLength -= Time.deltaTime;
			
			// If the target disappears mid-attack, the state returns to idle at once instead of
			// finishing the clip.
			if(owner.attacker == null)
			{
				owner.StateMachine.ChangeState( owner.GetNewState( EActorState.Idle ) );
				return;
			}
			
			// Facing is handled here because UpdateExtension is suspended. Raw pivot positions are
			// used rather than collider centres.
			Vector3 targetDir	= owner.attacker.myTrans.position - owner.myTrans.position;
			Vector3 dir			= targetDir.normalized;
			dir.y				= 0;	// 몹이 갸우뚱 하지 않도록 y는 0으로 맞춰준다
			owner.LerpRotate(dir);
			
			if(animLength < 0)
			{
				owner.StateMachine.ChangeState( owner.GetNewState( EActorState.Idle ) );
			}
		}
		
		public override void Exit ()
		{
			// The cooldown restarts from the pawn component's attackDelay. Idle attacks again only
			// after UpdateExtension has pushed it below zero.
			owner.RemainingAttackDelay = data.attackDelay;
			owner.ignoreUpdateExt = false;
		}
		
		public override bool OnMessage (BaseActor sender, BaseEvent evt)
		{
			return false;
		}
	}
	
	public class LandMonDieState : State<BaseActor>
	{
		private LandMonActor owner;
		private float animLength;
		/// <summary>
		/// Ensures the reward request is sent once, even though Update keeps running after the clip
		/// ends.
		/// </summary>
		private bool isAnimEnd = false;
		
		public LandMonDieState(LandMonActor owner)
		{
			this.owner	= owner;
		}
		
		public override void Reset ()
		{
			// Clears the countdown and the sent flag so a reused die state starts fresh.
			animLength = 0;
			isAnimEnd = false;
		}
		
		public override void Enter ()
		{
			owner.isDie = owner.pawnBaseData.hp <= 0;
			Transform testFire = owner.transform.FindChild("fx_mob_dragonjr_fire_001");
			if(testFire != null)
			{
				testFire.gameObject.SetActiveRecursively(false);
			}
			AnimationController.Play(owner, EAnimNames.die, false, false, true);
			animLength = AnimationController.GetAnimLength(owner, EAnimNames.die);
			// The killer's target is cleared only when it is a BattleActor.
			if(owner.attacker != null)
			{
				BattleActor attackerActor = owner.attacker as BattleActor;
				if((bool)attackerActor)
				{
					attackerActor.SetTarget(null);
				}
			}
		}
		
		public override void Update ()
		{
			animLength -= Time.deltaTime;
			// Once the die clip has run out, the reward request goes out a single time.
			if(animLength < 0 && !isAnimEnd)
			{
				owner.SendRewardRequest();
				isAnimEnd = true;
			}
		}
		
		public override bool OnMessage (BaseActor sender, BaseEvent evt)
		{
			return false;
		}
	}
	
	public class LandMonPatrolState : State<BaseActor>
	{
		private LandMonActor owner;
		public bool canMoveNext;
		private Vector3 destPos;
		
		public LandMonPatrolState(LandMonActor owner) : base()
		{
			this.owner	= owner;
		}
		
		public override void Enter ()
		{
			AnimationController.Play( owner, EAnimNames.walk, true, false, true );
			
			// The wander area grows with account.tech, with the Rect's y used as z. Tech 1 covers
			// x from -15 to -3 and z from -15 to -2. Tech 2 covers x up to 7 and z up to 11. Any
			// other value covers x up to 17 and z up to 22.
			Rect destArea;
			if(Singleton<UserInfo>.instance.account.tech == 1)
			{
				destArea = new Rect(-15f, -15f, 12f, 13f);
			} else if(Singleton<UserInfo>.instance.account.tech == 2)
			{
				destArea = new Rect(-15f, -15f, 22f, 26f);
			} else
			{
				destArea = new Rect(-15f, -15f, 32f, 37f);
			}
			destPos = new Vector3(UnityEngine.Random.Range(destArea.x, destArea.x + destArea.width), 0, UnityEngine.Random.Range(destArea.y, destArea.y + destArea.height));
		}
		
		public override void Update ()
		{
			Vector3 dir = destPos - owner.gameObject.transform.position;
			Vector3 normalDir = Vector3.Normalize(dir);
			// Keeps walking while the remaining distance is at least 70% of one frame's step. For
			// example, runSpeed 4 with a 0.02 s frame gives a threshold of 0.056. Closer than
			// that, the monster snaps onto destPos and goes idle.
			if((owner.pawnBaseData.runSpeed * Time.deltaTime) * 0.7f <= Vector3.Distance(destPos, owner.gameObject.transform.position))
			{
				owner.UpdateTransform(normalDir);
			} else
			{
				if(UnityEngine.Random.Range(0, 100) > 50)
				{
					owner.gameObject.transform.position = destPos;
					owner.StateMachine.ChangeState( owner.GetNewState( EActorState.Idle ) );
				} else
				{
					owner.gameObject.transform.position = destPos;
					owner.StateMachine.ChangeState( owner.GetNewState( EActorState.Idle ) );	
				}
			}
		}
	}
	
	/// <summary>
	/// Plays the attack clip on loop at 1.2x speed, and on each StartAttack notify makes the worker
	/// play its beaten clip. Exit restores normal speed, stops the animation and zeroes the spark
	/// energy.
	/// </summary>
	public class LandMonCutScene : State<BaseActor>
	{
		public LandMonActor owner;
		public WorkerActor worker;
		public bool isPlaySound = false;
		
		public LandMonCutScene( LandMonActor owner ) : base()
		{
			this.owner	= owner;
		}
		
		
		public override void Enter ()
		{
			AnimationState animState = AnimationController.GetAnimState( owner, EAnimNames.attack01 );
			animState.speed = 1.2f;
			AnimationController.Play( owner, EAnimNames.attack01, true, true, true );
			
			isPlaySound = true;
		}
		
		public override void Update ()
		{
			// Puts the worker back into its idle clip once neither the beaten clip nor the idle
			// clip is playing.
			if( worker != null && !worker.animation.IsPlaying( "Ani_workman_0_beaten" ) && !worker.animation.IsPlaying( "Ani_workman_0_idle0" ) )
			{
				worker.animation.Play( "Ani_workman_0_idle0" );
			}
		}
		
		public override void Exit ()
		{
			AnimationState animState = AnimationController.GetAnimState( owner, EAnimNames.attack01 );
			animState.speed = 1.0f;
			owner.animation.Stop();
			
			Transform trFire	= owner.transform.FindChild( "fx_mob_dragonjr_fire_001" );
			Transform trSpark	= trFire.FindChild( "Particle System_001" );
			if( trSpark != null )
			{
				// Setting both energies to zero gives newly emitted sparks no lifetime, so the
				// effect stops without deactivating the object.
				trSpark.particleEmitter.minEnergy = 0.0f;
				trSpark.particleEmitter.maxEnergy = 0.0f;
			}
		}
		
		public override bool OnMessage (BaseActor sender, BaseEvent evt)
		{
			if( ( evt as ActorAnimNotifyEvent ) != null )
			{
				ActorAnimNotifyEvent notifyEvent	= evt as ActorAnimNotifyEvent;
				if( notifyEvent.notifyType == AnimNotifyEventType.StartAttack && worker != null )
				{
					if(isPlaySound)
						SoundMgr.instance.PlayClip("Sound/Char/se_landmon_shot_001");
					worker.animation.Play("Ani_workman_0_beaten");
				}
			}
			
			return false;
		}
	}
}
