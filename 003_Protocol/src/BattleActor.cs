/*
 * Drives a battle character: it builds the character's on-screen HP bar and revive button, chases
 * and attacks a target, takes damage, dies, revives and shows or hides its equipment. Init fills
 * the state table with the nested Battle*State classes, starts the Idle state and sets a global
 * state. Each frame UpdateExtension measures the squared distance between the two actors' collider
 * centres, steers toward the target and sets canAttack. The states read dirVelocity, canAttack and
 * RemainingAttackDelay to switch between moving, attacking and idling. Attack and skill states set
 * ignoreUpdateExt so the chase steering stops while their clips play, and clear it on exit.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class BattleActor : BaseActor
{
	public BaseActor targetActor;
	/// <summary>
	/// Squared distance between this actor's collider centre and the target's, updated by
	/// UpdateExtension; it is compared against squared ranges, never against a plain distance.
	/// </summary>
	public float targetDistance;
	public bool canAttack;
	public bool isDie;

	/// <summary>
	/// Counts down every frame in UpdateExtension and is reset to attackDelay when an attack ends;
	/// Idle starts a new attack only once it is below zero.
	/// </summary>
	public float RemainingAttackDelay;

	public UIProgressBar hpProgress;
	public UIButton regenButton;

	public Aggro aggroSys;

	public float keepAggroTime = 0;
	public bool canKnockBack;
	public bool canMoveAway;

	bool _targetEachOther;
	/// <summary>
	/// Setting this always resets keepAggroTime to zero, and setting it to false also clears
	/// canKnockBack.
	/// </summary>
	public bool targetEachOther
	{
		get { return _targetEachOther; }
		set
		{
			_targetEachOther = value;
			keepAggroTime = 0f;
			if(!_targetEachOther)
			{
				canKnockBack = false;
			}
		}
	}
	public virtual void GotAggroNotify(GameObject target)
	{}
	public virtual void LostAggroNotify(GameObject target)
	{}

	public bool enableMoveAway = true;

	//Player
	public int currentWeaponIndex { get; private set; }
	public int currentArmorIndex{ get; private set; }
	public int currenthelmetIndex{ get; private set; }

	public override void Init(PawnBaseData data, GUIControllerBase guiPage)
	{
		// base.Init runs first because the code below relies on the States array, StateMachine and
		// pawn data that BaseActor provides.
		base.Init(data, guiPage);
		if(guiPage != null)
		{
			// Only Vikings and enemies shown on a GUI page get a revive button and an HP bar;
			// other actors get just the states below.
			if(data.actorType == ActorType.Viking || data.actorType == ActorType.Enemy)
			{
				GUIControllerBase tempButton = ManagerBase<GUIControlMgr>.instance.AddAttachObj("UI_Prefab/RegenButton", this, ATTACHTYPE.Exclamation);
				regenButton = tempButton.GetComponent<UIButton>();
				
				regenButton.scriptWithMethodToInvoke = this;
				regenButton.methodToInvoke = "RegenClick";
				// The click sound gets its own GameObject with an AudioSource that does not play
				// on awake, and the button plays it as soundOnClick.
				GameObject obj = new GameObject();
				obj.AddComponent<AudioSource>();
				obj.audio.playOnAwake = false;  
                obj.audio.clip = Singleton<AssetBundleMgr>.instance.Load<AudioClip>("Sound/Battle/se_battle_potion_revival_001");
                regenButton.soundOnClick = obj.audio;
				
				// The button starts disabled; ShowRegenButton enables it and DelayAndHideRegen
				// disables it again.
				regenButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
				// Scales the animation value of the button's third transition by the screen
				// resolution factor, with z fixed at 1.
				regenButton.GetTransitions(0).list[2].animParams[0].vec2 = new Vector3(ManagerBase<ResolutionMgr>.instance.resolutionFactor.x,
				                                                                                        ManagerBase<ResolutionMgr>.instance.resolutionFactor.y,
				                                                                                        1.0f);

				string uiPath = ResourceMgr.uiBattlePath;
				// The prefab name ends in the character class for Vikings and in the actor type
				// for everyone else, e.g. uiPath + "HPProgress" + "Enemy".
				GUIControllerBase tempHPProgress = ManagerBase<GUIControlMgr>.instance.AddAttachObj(uiPath + "HPProgress" + (data.actorType == ActorType.Viking ? data.charClass.ToString() : data.actorType.ToString()), 
				                                                                                    this, 
				                                                                                     ATTACHTYPE.Exclamation);
				 
				hpProgress = tempHPProgress.GetComponent<UIProgressBar>();
				UITargetChaser chaser = tempHPProgress.GetComponent<UITargetChaser>();
				chaser.SetOffset3D(new Vector3(0, 11.2f, 0));				
			}
		}
		// Every state is created once here; later code only fetches them through GetNewState.
		States[(int)EActorState.Idle] = new BattleIdleState(this);
		States[(int)EActorState.MoveToAttack] = new BattleMoveState(this);
		States[(int)EActorState.MoveToTarget] = new BattleMoveToTargetState(this);
		States[(int)EActorState.MoveToUsePathNode] = new BattleMoveToUsePathState(this);
		States[(int)EActorState.Attack] = new BattleAttackState(this);
		States[(int)EActorState.RangeAttack] = new BattleRangeAttackState(this);
		States[(int)EActorState.SkillAction] = new BattleSkillActionState(this);
		States[(int)EActorState.Die] = new BattleDieState(this);
		States[(int)EActorState.Resurrection] = new BattleResurrectionState(this);
		States[(int)EActorState.EndGame] = new BattleEndGameState(this);


		aggroSys = new Aggro(this);

		// The Idle state is entered before the global state is assigned.
		StateMachine.ChangeState(GetNewState(EActorState.Idle));
		StateMachine.globalState = new BattleActorGlobalState(this);
	}
	public override void UpdateExtension()
	{
		// The aggro update and the attack-delay countdown run before the ignoreUpdateExt check, so
		// they keep going during attack and skill clips.
		if (aggroSys != null) aggroSys.Update();

		RemainingAttackDelay -= Time.deltaTime;
		if (ignoreUpdateExt)
			return;

		// With no target, or once dead, the actor stops, cannot attack, and restarts its rotation
		// interpolation.
		if(targetActor == null || isDie)
		{
			canAttack = false;
			dirVelocity = Vector3.zero;
			rotationLerpTime = 0;
			return;
		}
		// Each collider centre is scaled by the object's lossyScale and rotated into world space,
		// so the distance is measured centre to centre and not between pivots.
		Vector3 localCenter = (myCollider != null ? myCollider.center : Vector3.zero);
		Vector3 localScale = myTrans.lossyScale;
		Vector3 scaledCenter = new Vector3(localCenter.x * localScale.x, localCenter.y * localScale.y, localCenter.z * localScale.z);
		Vector3 targetCenter = (targetActor.myCollider != null ? targetActor.myCollider.center : Vector3.zero);
		Vector3 targetScale = targetActor.transform.lossyScale;
		Vector3 scaledTargetCenter = new Vector3(targetCenter.x * targetScale.x, targetCenter.y * targetScale.y, targetCenter.z * targetScale.z);
		Vector3 myCenterPos = myTrans.position + myTrans.rotation * scaledCenter;
		Vector3 targetCenterPos = targetActor.transform.position + targetActor.transform.rotation * scaledTargetCenter;
		Vector3 localTargetDir = targetCenterPos - myCenterPos;
		targetDistance = localTargetDir.sqrMagnitude;
		
		// Attack when the sum of the two squared ranges is greater than the squared distance. For
		// example, attackRange 2 and the target's attackedRange 1 give 4 + 1 = 5; a centre
		// distance of 2.2 squares to 4.84, so canAttack is true.
		canAttack = (this.pawnBaseData.attackRange * this.pawnBaseData.attackRange) + ((targetActor.pawnBaseData.attackedRange * targetActor.pawnBaseData.attackedRange)) > targetDistance ;
		
		dirVelocity = localTargetDir.normalized;
		// Flattening y keeps both steering and rotation on the horizontal plane.
		dirVelocity.y = 0;

		LerpRotate(dirVelocity);

		// Rotation uses the direction first and only then is velocity zeroed, so an actor in range
		// still turns to face its target but stops moving.
		if(canAttack)
			dirVelocity = Vector3.zero;
		// Rigidbody actors move through physics; the others move directly.
		if(hasRigidbody)
			MoveForRigidbody(dirVelocity);
		else
			Move(dirVelocity);
	}
	public override void UpdateUI()
	{
		if(ownerPage == null || hpProgress == null)
		{
			return;
		}
		// Once the bar is hidden it is no longer refreshed here; BattleResurrectionState shows it
		// again.
		if(!hpProgress.IsHidden())
		{
			hpProgress.Hide(isDie);
			// The bar is hidden while isDie is true and otherwise shows the current HP ratio.
			hpProgress.Value = pawnBaseData.GetHPRate();
		}
	}
	
	public override bool IsDie()
	{
		return isDie;
	}
	public virtual EReactType TakeDamage(BaseActor attacker, int damage, EDamageType damageType, bool canKnockBack1, float knockbackForce)
	{	
		// An attacker becomes the target only if the actor has none yet, so an existing target is
		// kept.
		if(targetActor == null)
			SetTarget(attacker);

		// Aggro receives the raw damage, before defense is subtracted.
		aggroSys.AddTarget(attacker.gameObject, damage);
		
		// The hit effect is spawned a quarter of the way from this actor toward the attacker, one
		// unit above the ground.
		SpawnEffectEx("Prefab/fx_beaten_001", null, myTrans.position + (attacker.myTrans.position - myTrans.position) * 0.25f + new Vector3(0, 1, 0));
		
		// An active skill animation blocks both the Damaged state and the magical-hit animations
		// below.
		bool isSkillActivating = (StateMachine.currentState is BattleActor.BattleSkillActionState);
		if((hasRigidbody) && (canKnockBack1))
		{
			// Knockback needs both a rigidbody and the caller's flag; the force points away from
			// the attacker and is scaled by knockbackForce.
			myRigid.AddForce( (myTrans.position - attacker.myTrans.position).normalized * knockbackForce);
            
            if(pawnBaseData.actorType == ActorType.Viking && !isSkillActivating)
				StateMachine.ChangeState(GetNewState(EActorState.Damaged));
		}
		
		// Defense is subtracted from the damage and a negative result becomes 1. For example, 10
		// damage against defense 15 still removes 1 HP, while a result of exactly 0 removes
		// nothing and is still shown as 1 by the Mathf.Max below.
		int reducingDamage = damage - pawnBaseData.GetDefense();
		reducingDamage = reducingDamage < 0 ? 1 : reducingDamage;
		pawnBaseData.hp -= reducingDamage;
		
		BaseActor.DrawDamage(this, Mathf.Max(1, reducingDamage));

		// HP is clamped at zero and the actor switches to Die; the caller receives Died instead of
		// Damaged.
		if(pawnBaseData.hp <= 0)
		{
			pawnBaseData.hp = 0;
			StateMachine.ChangeState(GetNewState(EActorState.Die));
			return EReactType.Died;
		}
		else
		{
			// Only magical hits on a living actor outside a skill play the hit sound and
			// animations.
			if(damageType == EDamageType.Magical && isDie == false && !isSkillActivating)
			{	
				SoundMgr.instance.PlayClip("Sound/Char/se_battle_common_shot_001");
                // Bosses and enemies skip the damaged01 clip, and bosses also skip the looping
                // idle01 that follows it.
                if(pawnBaseData.actorType != ActorType.Boss && pawnBaseData.actorType != ActorType.Enemy)
				    AnimationController.Play(this, EAnimNames.damaged01, false, false);
                if (pawnBaseData.actorType != ActorType.Boss)
                    AnimationController.Play(this, EAnimNames.idle01, true, false);
			}
		}
		return EReactType.Damaged;  
	}



	public virtual void SetTarget(BaseActor target)
	{
		// The previous target is kept so ChangedTarget fires only when a non-null target is
		// replaced by a different value, including null.
		BaseActor temp = targetActor;
		targetActor = target;

		// Resetting the rotation interpolation makes the actor turn toward the new target from
		// scratch.
		rotationLerpTime = 0;

        if (temp != null && temp != targetActor)
        {
            ChangedTarget();
        }

		if(skillController != null)
		{
			// Skills are enabled only while there is a target.
			skillController.SetEnabled(targetActor != null);
		}
	}

	public virtual void ChangedTarget()
	{
	}

	public void MoveAway(float dist)
	{
		if(enableMoveAway == false)	return;
		
		// Does nothing unless the current scene's name contains "Battle".
		SceneType sceneType = GlobalSceneController.instance.currentScene;
		if (!sceneType.ToString().Contains("Battle"))
			return;
		// Builds a two-node path from the current position to a point dist away that
		// BattleAreaManager adjusts, relative to the target if there is one.
		Vector3[] nodes = new Vector3[2];
		nodes[0] = myTrans.position;
		if(targetActor != null)
			nodes[1] = BattleAreaManager.Instance.GetAdjustPosition(myTrans.position, dist, targetActor.myTrans.position );
		else
			nodes[1] = BattleAreaManager.Instance.GetAdjustPosition(myTrans.position, dist);
		
		nodeList = nodes;
		currentPathIndex = 0;
		// The path state remembers the current target and is queued with SetNextState rather than
		// entered at once; BattleIdleState runs it through ExecuteNext.
		BattleMoveToUsePathState state = GetNewState(EActorState.MoveToUsePathNode) as BattleMoveToUsePathState;
		state.savedTarget = targetActor;
		StateMachine.SetNextState(state);
	}

 	public void ShowRegenButton()
 	{
 		if(regenButton.controlState == UIButton.CONTROL_STATE.NORMAL)
 			return;
 		if(regenButton != null)
 		{
 			regenButton.Hide(false);
 			regenButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
 		}
 
 		// Stopping any running fade first restarts the two-second window on each call.
 		StopCoroutine("DelayAndHideRegen");
 		StartCoroutine("DelayAndHideRegen", 2.0f);
 	}
 	
 	IEnumerator DelayAndHideRegen(float delay)
 	{
		// Starts at full opacity so that a restarted fade does not continue from a half-faded
		// colour.
		Color tempColor = regenButton.Color;
		tempColor.a = 1.0f;
		regenButton.Color = tempColor;
		
 		float time = 0.0f;
		float remainT = 1.0f;
 		// With the default delay of 2.0 the button stays fully opaque for the first second, then
 		// its alpha drops by deltaTime each frame for the last second, and at the end the button
 		// is disabled.
 		while(time < delay)
 		{
 			time += Time.deltaTime;
			if(time > delay - 1.0f)
			{
				remainT -= Time.deltaTime;
				tempColor = regenButton.Color;
				tempColor.a = remainT;
				regenButton.Color = tempColor;
			}
 			yield return null;
 		}
		regenButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
 	}
	
	public void RegenClick()
	{
		// Revival is only requested from the battle protocol; the button is disabled at once so it
		// cannot be sent twice.
		ProtocolMgr.instance.battleProtocol.ReqUseResurrection(this.gameObject);
		regenButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
	}

	public void UseResurrection()
	{
		// Works only for a dead actor and while at least one resurrection is left; it spends one
		// and dispatches a ResurrectionEvent to this actor.
		if(!isDie)	return;
		if(Singleton<UserInfo>.instance.battles.numResurrection <= 0)
			return;
		Singleton<UserInfo>.instance.battles.numResurrection -= 1;
		MessageDispatcher.Instance.Discharge(this, this, new ResurrectionEvent(this));
	}
	#region IState class
	public class BattleIdleState : BaseActor.IdleState
	{
		public BattleActor owner; 
		public BattleIdleState(BattleActor o):base(o)
		{ owner = o; }
		public override void Enter()
		{
            // The idle clip is requested with its last argument true only when no animation is
            // playing at all.
            AnimationController.Play(owner, EAnimNames.idle01, true, !owner.animation.isPlaying);

        }
		public override void Update()
		{
			if (!owner.animation.isPlaying)
			{
                AnimationController.Play(owner, EAnimNames.idle01, true, false);
			}

			// A queued state, such as the path move from MoveAway, runs before any chase or attack
			// check.
			if(owner.StateMachine.nextState != null)
			{
				UnityEngine.Debug.Log("BattleActor.IdleState : ExecuteNext() : " + owner.StateMachine.nextState.ToString());
				owner.StateMachine.ExecuteNext();
			}
			else
			{		
				// A velocity above 0.1 in length (0.01 squared) means UpdateExtension is steering
				// toward the target, so the actor starts running.
				if(owner.dirVelocity.sqrMagnitude > 0.01f)
				{
					owner.StateMachine.ChangeState(owner.GetNewState(EActorState.MoveToAttack));
				}
	
				// Attacks need the target in range and the cooldown set by BattleAttackState.Exit
				// to have run out.
				if (owner.canAttack && owner.RemainingAttackDelay < 0.0f)
				{
					owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Attack));
				}
			}			
		}
	}
	//BattleMoveState
	public class BattleMoveState : State<BaseActor>
	{
		public BattleActor owner;
		public string animName;
		public bool isForceMove;
		public BattleMoveState(BattleActor o)
		{
			owner = o;
            // The resolved run clip name is cached so Update can check whether that exact clip is
            // still playing.
            animName = AnimationController.GetAnimName(owner, EAnimNames.run);
			isForceMove = false;
		}
		public override void Reset()
		{
            animName = AnimationController.GetAnimName(owner, EAnimNames.run);
			isForceMove = false;
		}
		public override void Enter()
		{
            AnimationController.Play(owner, EAnimNames.run, true, !owner.animation.isPlaying);
			// A forced move adds 5 to runSpeed on enter, and Exit subtracts the same 5, so the
			// flag must not change between the two calls.
			if(isForceMove)
			{
				owner.pawnBaseData.runSpeed += 5.0f;
			}
		}
		public override void Update()
		{
            if (!owner.animation.IsPlaying(animName))
            {
                AnimationController.Play(owner, EAnimNames.run, true, !owner.animation.isPlaying);
            }
			// Once UpdateExtension zeroes the velocity (target in range or lost), control returns
			// to Idle.
			if(owner.dirVelocity.sqrMagnitude < 0.01f)
			{
				owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Idle));
			}
		}
		public override void Exit()
		{
			if(isForceMove)
			{
				owner.pawnBaseData.runSpeed -= 5.0f;
			}
		}

	}
	public class BattleMoveToTargetState : State<BaseActor>
	{
		public BattleActor owner;
		/// <summary>
		/// State entered on arrival instead of Idle; Reset clears it to null, so callers set it
		/// after the state is fetched.
		/// </summary>
		public State<BaseActor> nextState;
		public bool isForceMove;

		public BattleMoveToTargetState(BattleActor o)
		{
			owner = o;
			nextState = null;
			isForceMove = false;
		}
		public override void Reset()
		{
			nextState = null;
			isForceMove = false;
		}
		public override void Enter()
		{
            AnimationController.Play(owner, EAnimNames.run, true, !owner.animation.isPlaying);
			if(isForceMove)
			{
				owner.pawnBaseData.runSpeed += 5.0f;
			}
		}
		public override void Update()
		{
			// This state uses a larger stop threshold (0.1 squared) than BattleMoveState.
			if(owner.dirVelocity.sqrMagnitude < 0.1f)
			{
				owner.StateMachine.ChangeState(nextState != null ? nextState : owner.GetNewState(EActorState.Idle) );
			}
		}
		public override void Exit()
		{
			if(isForceMove)
			{
				owner.pawnBaseData.runSpeed -= 5.0f;
			}
		}
	}
	public class BattleMoveToUsePathState : BaseActor.MoveToUsePathState
	{
		public BattleActor owner;
		public BattleMoveToUsePathState(BattleActor o)
			:base(o)
		{
			owner = o;
		}
		
		public override void Enter()
		{
			base.Enter();
			// Path moves always run 5 faster than normal; Exit removes the same amount.
			owner.pawnBaseData.runSpeed += 5.0f;
		}
		public override void Exit()
		{
			base.Exit();
			owner.pawnBaseData.runSpeed -= 5.0f;
		}
		
	}

	public class BattleAttackState : State<BaseActor>
	{
		protected BattleActor qr;
		protected PawnBaseData data;
        protected BaseActor curTarget;
		protected GameObject effectObj;
		public float animLength;
        public EAnimNames curAnim;
		public BattleAttackState(BattleActor o)
		{
			qr = o;
			data = ((BattleActor)qr).GetComponent<PawnBaseData>();;
		}
		public override void Reset()
		{
			data = ((BattleActor)qr).GetComponent<PawnBaseData>();
			curTarget = qr.targetActor;
			effectObj = null;
		}
		public override void Enter()
		{
			// Faces the target on the horizontal plane only; a zero direction is skipped to avoid
			// setting forward to zero.
			Vector3 localDir = (curTarget.transform.position - qr.myTrans.position).normalized;
			localDir.y = 0;
			if(localDir != Vector3.zero)
				qr.myTrans.forward = localDir;
			
            // Random.Range with ints returns 0 to 9, so attack01 plays for values 0 to 6 (70%) and
            // attack02 for 7 to 9 (30%).
            int rand = Random.Range(0, 10);
			
            curAnim = rand < 7 ? EAnimNames.attack01 : EAnimNames.attack02;

            AnimationController.Play(qr, curAnim, false, true);
            // Divides by the playback speed to get real time; a 1.2 s clip at speed 2 ends after
            // 0.6 s.
            animLength = AnimationController.GetAnimLength(qr, curAnim) / AnimationController.GetAnimState(qr, curAnim).speed;
			// Stops UpdateExtension's steering and movement while the swing plays.
			qr.ignoreUpdateExt = true;
		}
		public override void Update()
		{
			animLength -= Time.deltaTime;
			if(animLength < 0.0f)
			{
				qr.StateMachine.ChangeState(qr.GetNewState(EActorState.Idle));
			}
		}
        public override void Exit()
		{
			// Starts the cooldown that Idle waits on before the next attack.
			qr.RemainingAttackDelay = data.attackDelay;
			qr.ignoreUpdateExt = false;
			if(effectObj != null)
				Object.Destroy(effectObj);
		}
		public override bool OnMessage(BaseActor sender, BaseEvent evt)
		{
            if (evt is ActorAnimNotifyEvent)
            {
                ActorAnimNotifyEvent notiEvt = evt as ActorAnimNotifyEvent;
                // Damage is dealt on the clip's StartAttack notification, not when the state
                // starts, as an AttackEvent sent to the captured target.
                if (notiEvt.notifyType == AnimNotifyEventType.StartAttack)
                {
                    MessageDispatcher.Instance.Discharge(curTarget, qr, new AttackEvent(data.GetDamage(), EDamageType.Physical));				
                }
            }
			return false;
		}
 	}
    public class BattleRangeAttackState : State<BaseActor>
	{
		protected BattleActor qs;
		protected PawnBaseData data;
		public BaseActor curTarget;
		public float animLength;
		protected GameObject effectObj;
		public BattleRangeAttackState(BattleActor o)
		{
			qs = o;
			data = ((BattleActor)qs).GetComponent<PawnBaseData>();;
		}
		public override void Reset()
		{
			data = ((BattleActor)qs).GetComponent<PawnBaseData>();
			curTarget = qs.targetActor;
			effectObj = null;
		}
		public override void Enter()
		{
			// Unlike the melee state, y is not flattened here, so the actor may tilt toward a
			// target at another height.
			qs.myTrans.forward = (curTarget.transform.position - qs.myTrans.position).normalized;
            AnimationController.Play(qs, EAnimNames.range01, false, true);
            animLength = AnimationController.GetAnimLength(qs, EAnimNames.range01) / AnimationController.GetAnimState(qs, EAnimNames.range01).speed;
			qs.ignoreUpdateExt = true;
			UnityEngine.Debug.Log(qs.name + "- RangeAttackState : " + curTarget.name);
		}
		public override void Update()
		{
			animLength -= Time.deltaTime;
			if(animLength < 0.0f)
			{
				qs.StateMachine.ChangeState(qs.GetNewState(EActorState.Idle));
			}
		}
		public override void Exit()
		{
			qs.ignoreUpdateExt = false;
			if(effectObj != null)
				Object.DestroyImmediate(effectObj);
		}
		public override bool OnMessage(BaseActor sender, BaseEvent evt)
        {
            if (evt is ActorAnimNotifyEvent)
            {
                ActorAnimNotifyEvent notiEvt = evt as ActorAnimNotifyEvent;
                if (notiEvt.notifyType == AnimNotifyEventType.StartAttack)
                {
                    Attack();
                }

                // The state ends either when its timer runs out or when range01 reports EndAnim,
                // whichever comes first.
                if (notiEvt.notifyType == AnimNotifyEventType.EndAnim && notiEvt.playingAnimType == EAnimNames.range01)
                {
                    qs.StateMachine.ChangeState(qs.GetNewState(EActorState.Idle));
                }
            }
            return false;
		}

		/// <summary>
		/// Virtual, so derived states can replace the physical hit, for example with a projectile.
		/// </summary>
		public virtual void Attack()
		{
			MessageDispatcher.Instance.Discharge(curTarget, qs, new AttackEvent(data.GetDamage(), EDamageType.Physical));
		}
	}
    public class BattleDieState : State<BaseActor>
    {
        protected BattleActor qt;
		
		public BattleDieState(BattleActor o)
		{
			qt = o;
		}
		
		public override void Enter()
		{
			
			if(qt.GetComponent<PickableMover>() != null)
			{		
				qt.GetComponent<PickableMover>().HideAllLine();
				qt.GetComponent<PickableMover>().enabled = false;
			}	
			// isDie follows HP, so entering Die with HP above zero leaves the actor counted as
			// alive.
			qt.isDie = (qt.pawnBaseData.hp <= 0);
			// Collisions are turned off, aggro is cleared and any queued state is dropped so
			// nothing pulls the dead actor out of this state.
			qt.SetDetectCollistions(false);
			qt.aggroSys.ClearList();
			qt.canMoveAway = false;
			qt.StateMachine.nextState = null;
			if(qt.skillController != null)
			{
				qt.skillController.DisappearSkill();
			}
			AnimationController.Play(qt, EAnimNames.die, false, false);
			// The death event is raised only after the die clip has played out.
			qt.StartCoroutine(AnimEnd(AnimationController.GetAnimLength(qt, EAnimNames.die)));
		}
		
		public override void Update()
		{
            // If something switches the actor back to idle01 while dead, the die clip is forced
            // again.
            if (qt.animation.IsPlaying(qt.pawnBaseData.aniNameArray[(int)EAnimNames.idle01]))
            {
                AnimationController.Play(qt, EAnimNames.die, false, true);
            }
			
		}
		
		public override bool OnMessage(BaseActor sender, BaseEvent evt)
		{
			return false;
		}
		public override void Exit()
		{
			base.Exit();
			// Re-enables the PickableMover that Enter disabled.
			if(qt.GetComponent<PickableMover>() != null)
			{
				qt.GetComponent<PickableMover>().enabled = true;
			}
		}
		
		public IEnumerator AnimEnd(float delay)
		{
			yield return new WaitForSeconds(delay);
			EventSystem.instance.Notify(GameEventID.Battle_DieViking, 
			                            qt.pawnBaseData.actorType, 
			                            0, 
			                            0);
		}
    }
	public class BattleResurrectionState : State<BaseActor>
	{
		public BattleActor owner;

		protected float animLength;
		public BattleResurrectionState(BattleActor o)
		{
			owner = o;
		}
		
		public override void Enter()
		{
			UnityEngine.Debug.Log(owner.name + " : BattleActor.ResurrectionState.OnEnter() ");
            AnimationController.Play(owner, EAnimNames.resurrection, false, false);
            animLength = AnimationController.GetAnimLength(owner, EAnimNames.resurrection);
            Transform shadowDummy = owner.pawnBaseData.GetShadowDummy();
            if (shadowDummy != null)
            {
                owner.SpawnEffectEx("Prefab/fx_revival_001", shadowDummy, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.Euler(-270.0f, 0.0f, 0.0f));
            }
            else
            {
                owner.SpawnEffectEx("Prefab/fx_revival_001", owner.myTrans, new Vector3(0.0f, 0.0f, 0.0f));
            }
            // Revives with half of max HP, truncated toward zero: maxHp 101 gives 50.
            owner.pawnBaseData.hp = (int)((float)owner.pawnBaseData.maxHp * 0.5f);

			owner.isDie = false;
			// Shows the HP bar again, which UpdateUI stopped refreshing once it was hidden.
			owner.hpProgress.Hide(false);
		}
		
		public override void Update()
		{
			animLength -= Time.deltaTime;
			if(animLength < 0)
			{
				owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Idle));
			}
		}
		
		public override void Exit()
		{
			// Sends itself a NotifyTargetEvent with a null target, then turns collisions back on
			// and resets skill cooldowns.
			MessageDispatcher.Instance.Discharge(owner, owner, new NotifyTargetEvent(null));
			
			owner.SetDetectCollistions(true);
			
			owner.skillController.ResetSkillCoolTime();
		}
		
		public override bool OnMessage(BaseActor sender, BaseEvent evt)
		{
            if (evt is ActorAnimNotifyEvent)
            {
                ActorAnimNotifyEvent notiEvt = evt as ActorAnimNotifyEvent;
                // Any EndAnim notification ends the revival early, before the timer does.
                if (notiEvt.notifyType == AnimNotifyEventType.EndAnim)
                {
                    owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Idle));
                    return true;
                }
            }
            return false;
		}
	}
	public class BattleSkillActionState : State<BaseActor>
	{
		protected BattleActor qu;
		protected SkillControllerNew skillController;

		protected float animLength;
		protected GameObject effectObj;
		
		/// <summary>
		/// skillIndex and animName are not set by this class; the caller must fill them before the
		/// state is entered.
		/// </summary>
		public int skillIndex;
        public EAnimNames animName;
		public BattleSkillActionState(BattleActor o)
		{
			qu = o;
			skillController = qu.skillController;
		}
		public override void Reset()
		{
			skillController = qu.skillController;

			effectObj = null;
		}
		public override void Enter()
		{
			AnimationController.Play(qu, animName, false, true);
            animLength = AnimationController.GetAnimLength(qu, animName) / AnimationController.GetAnimState(qu, animName).speed;
			// Needs a current targetActor; the actor turns to face it horizontally.
			Vector3 localDir = (qu.targetActor.myTrans.position - qu.myTrans.position).normalized;
			localDir.y = 0;
			qu.myTrans.forward = localDir;
			qu.ignoreUpdateExt = true;
		}
		
		public override void Update()
		{
			animLength -= Time.deltaTime;
			if(animLength < 0.0f)
			{
				qu.StateMachine.ChangeState(qu.GetNewState(EActorState.Idle));
			}
		}
		
		public override bool OnMessage(BaseActor sender, BaseEvent evt)
		{
            if (evt is ActorAnimNotifyEvent)
            {
                ActorAnimNotifyEvent notiEvt = evt as ActorAnimNotifyEvent;
                if (notiEvt.notifyType == AnimNotifyEventType.DoSkillAction)
                {
                    // The skill takes effect on the clip's DoSkillAction notification, using the
                    // skill at skillIndex.
                    skillController.skillBase[skillIndex].DoSkillAction();
                }
                else if (notiEvt.notifyType == AnimNotifyEventType.EndAnim)
                {
                    qu.StateMachine.ChangeState(qu.GetNewState(EActorState.Idle));
                }
            }
            return false;
		}

		public override void Exit()
		{
			qu.ignoreUpdateExt = false;
			if(effectObj != null)
				Object.DestroyImmediate(effectObj);
		}
	}
	
	public class CheerState : State<BaseActor>
	{
		public BattleActor owner;
		private float animLength;

        private Quaternion targetRotation;
        private float rotSpeed = 2.5f;

		public CheerState(BattleActor owner) {
			this.owner = owner;
		}
		
		public override void Enter() {
			// Keeps the current x and z angles and turns toward a yaw of 45 degrees.
			targetRotation = Quaternion.Euler(owner.transform.rotation.eulerAngles.x, 45.0f, owner.transform.rotation.eulerAngles.z);	
            AnimationController.Play(owner, EAnimNames.winning, false, true);
            animLength = AnimationController.GetAnimLength(owner, EAnimNames.winning);
		}

		public override void Update() {
			animLength -= Time.deltaTime;
			if(animLength < 0.0f) {
                // When the winning clip ends the actor switches to Patrol.
                owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Patrol));
			}

            if (owner.transform.rotation != targetRotation)
            {
                // Eases the rotation a little each frame at a rate of 2.5 times deltaTime, so it
                // approaches the target angle without snapping to it.
                owner.transform.rotation = Quaternion.Lerp(owner.transform.rotation, targetRotation, Time.deltaTime * rotSpeed);
                
            }
		}

        public override void Exit() { 
			base.Exit();
            AnimationController.Stop(owner, EAnimNames.winning);
        }
	}

	public class BattleEndGameState : BaseActor.EndGameState
	{
       	public BattleActor owner;
    	public PawnBaseData data;
    	public Vector3 targetForward;
		/// <summary>
		/// Decides between the victory animation and plain idle; it must be set before Enter runs.
		/// </summary>
		public bool isWin = false;

		public BattleEndGameState(BattleActor owner)
			: base(owner)
		{
			this.owner = owner;
			data = owner.pawnBaseData;
			isWin = false;
		}
		
		public override void Enter()
		{
			base.Enter();
			if(owner.hpProgress != null)
			{
				owner.hpProgress.Hide(true);
			}
			owner.canMoveAway = false;
			owner.SetTarget(null);
			// Drops the target and the aggro system and stops UpdateExtension's steering, so the
			// actor stays where it is.
			owner.aggroSys = null;
			owner.ignoreUpdateExt = true;

            // Winners that have a character class play the winning clip, then the clip at index 22
            // of aniNameArray, then idle01, in that order.
            if (isWin && data.charClass != CharClass.NotClass)
            {
                AnimationController.Play(owner, EAnimNames.winning, false, true);
                owner.animation.PlayQueued(owner.pawnBaseData.aniNameArray[22]);
                owner.animation.PlayQueued(owner.pawnBaseData.aniNameArray[(int)EAnimNames.idle01]);
            }
            else
            {
                AnimationController.Play(owner, EAnimNames.idle01, true, false, false);
            }
			
			// Computes a flat direction from the actor to the object named "Main Camera", which
			// Update then turns toward.
			GameObject mainCamObj = GameObject.Find("Main Camera");
			targetForward = (mainCamObj.transform.position - owner.transform.transform.position).normalized;
			targetForward.y = 0.0f;
		}

		public override void Update()
		{
			if(data.charClass != CharClass.NotClass && owner.transform.forward != targetForward)
				owner.transform.forward = Vector3.Lerp(owner.transform.forward, targetForward, Time.deltaTime * 2.5f);	
		}
	}
	public class BattleBirthState : State<BaseActor>
	{
		
		public BattleActor owner;
		public GameObject fxObj;
		private float animLength;
		private Vector3 targetForward;
		public Vector3 savedPos;
		public Vector3 savedScale;
		public Camera mainCam, cutSceneCam;
        public GameObject camPrefab;
        public GameObject backGround;
        public GameObject[] effPrefabs;
		public System.Action actionFunc;
		public System.Action updateEndFunc;

        public Transform pointTrans;

        public BattleBirthState(BattleActor owner) {
			this.owner = owner;
		}

        public virtual void SetupCam()
        {
            // Resets the scale, spawns the cut-scene camera prefab under the actor, and switches
            // rendering from the main camera to the camera inside that prefab.
            owner.transform.localScale = Vector3.one;

            camPrefab = owner.SpawnEffectEx("Prefab/cam_apear_001", owner.transform, Vector3.zero);

            if(camPrefab != null)
            {
                backGround = ManagerBase<UIFullController>.instance.CreateHeroBackGround(owner.pawnBaseData.charClass);
            }

            cutSceneCam = camPrefab.GetComponentInChildren<Camera>();
            mainCam = EZGUIController.instance.mainCam.camera;
            
            mainCam.camera.enabled = false;
            cutSceneCam.enabled = true;
        }
		
		public override void Enter()
		{
			base.Enter();
            SetupCam();

            // Three planes in the camera prefab get materials whose names are built from the
            // lower-cased character class.
            camPrefab.transform.FindChild("dummy_apear_cam_001/Plane").renderer.material = Singleton<ResourceMgr>.instance.Load("UIResources/UIMat/fx_" + owner.pawnBaseData.charClass.ToString().ToLower() + "_appear_heroname_001") as Material;
            camPrefab.transform.FindChild("dummy_apear_cam_001/Plane02").renderer.material = Singleton<ResourceMgr>.instance.Load("UIResources/UIMat/fx_" + owner.pawnBaseData.charClass.ToString().ToLower() + "_appear_heroname_001") as Material;
            camPrefab.transform.FindChild("dummy_apear_cam_001/Plane03").renderer.material = Singleton<ResourceMgr>.instance.Load("UIResources/UIMat/fx_" + owner.pawnBaseData.charClass.ToString().ToLower() + "_appear_symbol_001") as Material;

            owner.animation.Play(owner.pawnBaseData.aniNameArray[(int)EAnimNames.appear1]);
            // The cut scene lasts as long as the appear1 clip.
            animLength = AnimationController.GetAnimLength(owner, EAnimNames.appear1);
		}

        public void EndCutScene()
        {
            // Destroys the first four entries of effPrefabs, so the array must hold at least four
            // before the cut scene ends.
            for (int i = 0; i < 4; i++)
            {
                GameObject.DestroyImmediate(effPrefabs[i]);
            }
            
            GameObject.DestroyImmediate(camPrefab);
            Singleton<ResourceMgr>.instance.UnloadUnusedAssets(backGround, null);

            if (mainCam != null)
            {
                mainCam.camera.enabled = true;
            }
            
            // Moves the actor back to savedPos, which the caller must set, and re-enables the
            // shadow renderer after a short delay.
            owner.transform.position = savedPos;

            owner.StartCoroutine(ShadowOn());
        }

		public override void Update()
		{
			animLength -= Time.deltaTime;
			if(animLength < 0.0f)
			{
	            // Order matters: the cut scene is torn down and updateEndFunc runs before the
	            // switch to Patrol, which runs Exit and its InviteHero notification.
	            EndCutScene();
			
				if(updateEndFunc != null)
					updateEndFunc();

                owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Patrol));
			}
		}

		public override bool OnMessage(BaseActor sender, BaseEvent evt)
		{
            if (evt is ActorAnimNotifyEvent)
            {
                ActorAnimNotifyEvent notiEvt = evt as ActorAnimNotifyEvent;
                // actionFunc is raised on the appear clip's StartAttack notification, if the
                // caller supplied one.
                if (notiEvt.notifyType == AnimNotifyEventType.StartAttack && actionFunc != null)
                {
                    actionFunc();
                }
            }
			return false;
		}

		public override void Exit()
		{
            EventSystem.instance.Notify(GameEventID.InviteHero, (int)owner.pawnBaseData.charClass, owner.gameObject, 0);
		}

        IEnumerator ShadowOn()
        {
            // Waits 0.1 s before enabling the first MeshRenderer under main_link_dummy.
            yield return new WaitForSeconds(.1f);
            Transform shadowTrans = owner.gameObject.transform.FindChild("main_link_dummy");
            (shadowTrans.GetComponentInChildren<MeshRenderer>() as Renderer).enabled = true;
        }
	}
	
	public class Discharge : State<BaseActor>
	{
       	public BattleActor owner;
		public Vector3 destinationPosition;
		private float animLength;
        private Quaternion targetRotation;

		public Discharge(BattleActor owner) {
			this.owner = owner;
		}
		
		public override void Reset()
		{
		}

		public override void Enter()
		{
			AnimationController.Play(owner, EAnimNames.discharge, false, true);
			animLength = AnimationController.GetAnimLength(owner, EAnimNames.discharge);
			owner.SpawnEffectEx("Prefab/fx_" + owner.pawnBaseData.charClass.ToString().ToLower() + "_redundant_001", owner.transform, Vector3.zero);

            targetRotation = Quaternion.Euler(owner.transform.rotation.eulerAngles.x, 45.0f, owner.transform.rotation.eulerAngles.z);

            // Moves the shadow child back to the origin of its parent.
            owner.gameObject.transform.FindChild("main_link_dummy/shadow_01").localPosition = Vector3.zero;
		}
		
		public override void Update()
		{
            // The object is destroyed on the first update after the discharge clip's time has run
            // out.
            if (animLength < 0)
            {
                Object.Destroy(owner.gameObject);
            }
            else
            {
                animLength -= Time.deltaTime;

                if (owner.transform.rotation != targetRotation)
                {
                    // Rotates toward a yaw of 45 degrees at 20 times deltaTime, much faster than
                    // CheerState.
                    owner.transform.rotation = Quaternion.Lerp(owner.transform.rotation, targetRotation, Time.deltaTime * 20f);
                }
            }
		}
	}
	#endregion IState class
	
	
	public virtual bool ChangeParts(int itemIndex)
	{
		
		// The item must exist in the equip table and the model must have a child named after it
		// with a renderer; otherwise the method returns false and changes nothing.
		if (Singleton<TableInfo>.instance.itemDataTable[(int)InventoryMgr.ItemGroup.Equip].Contains(itemIndex))
		{
			TableInfo.EquipItemInfo itemInfo = (TableInfo.EquipItemInfo)Singleton<TableInfo>.instance.itemDataTable[(int)InventoryMgr.ItemGroup.Equip][itemIndex];
			Transform equipItem = transform.FindChild(itemInfo.objectName);
			if(equipItem != null)
			{
				GameObject weapon =  equipItem.gameObject;
				if(weapon != null && weapon.renderer != null)
				{
					// The part currently worn in the same slot is hidden before the new one is
					// shown, so only one item per slot is visible.
					HideCurrentParts(itemInfo.equipPart);
					weapon.renderer.enabled = true;
					switch (itemInfo.equipPart)
					{
					case (int)EQUIP_PART.Helmet:
						currenthelmetIndex = itemIndex;
						break;
					case (int)EQUIP_PART.Armor:
						currentArmorIndex = itemIndex;
						break;
					case (int)EQUIP_PART.Weapon:
						currentWeaponIndex = itemIndex;

						// A weapon can have a second visible object named by subObjectName, which
						// is shown with it.
						if(itemInfo.subObjectName != string.Empty)
						{
							equipItem = transform.FindChild(itemInfo.subObjectName);
							if(equipItem != null)
							{
								GameObject arrowObj =  equipItem.gameObject;
								if(arrowObj != null && arrowObj.renderer != null)
								{
									arrowObj.renderer.enabled = true;
								}
							}
						}
						break;
					// An unknown slot returns false, but by then the old part is already hidden
					// and the new one shown.
					default :
						UnityEngine.Debug.Log("equipPart Error: " + itemInfo.equipPart);
						return false;
					}
					return true;
				}
			}
			else
			{
				UnityEngine.Debug.Log("ChangeParts error(item: " + itemInfo.type + " don't have");
			}
		}
		else
		{
			UnityEngine.Debug.Log("itemIndex: " + itemIndex + " don't contains table");
		}

		
		return false;
	}
	
	protected virtual void HideParts(int index)
	{
		if (Singleton<TableInfo>.instance.itemDataTable[(int)InventoryMgr.ItemGroup.Equip].Contains(index))
		{
			TableInfo.EquipItemInfo itemInfo = (TableInfo.EquipItemInfo)Singleton<TableInfo>.instance.itemDataTable[(int)InventoryMgr.ItemGroup.Equip][index];
			Transform equipItem = transform.FindChild(itemInfo.objectName);
			if(equipItem != null)
			{
				GameObject weapon =  equipItem.gameObject;
				if(weapon != null && weapon.renderer != null)
				{
					weapon.renderer.enabled = false;
				}
				// When a weapon is hidden, its second object is hidden too.
				if(itemInfo.equipPart == (int)EQUIP_PART.Weapon)
				{
					equipItem = transform.FindChild(itemInfo.subObjectName);
					if(equipItem != null)
					{
						GameObject arrowObj =  equipItem.gameObject;
						if(arrowObj != null && arrowObj.renderer != null)
						{
							arrowObj.renderer.enabled = false;
						}
					}
				}
			}
		}
	}
	
	public virtual void HideCurrentParts(int pratsType)
	{
		// Maps a slot to the item index recorded by ChangeParts and hides that item; unknown slots
		// do nothing.
		switch (pratsType)
		{
		case (int)EQUIP_PART.Helmet:
			HideParts(currenthelmetIndex);
			break;
		case (int)EQUIP_PART.Armor:
			HideParts(currentArmorIndex);
			break;
		case (int)EQUIP_PART.Weapon:
			HideParts(currentWeaponIndex);
			break;
		default :
			break;
		}
	}
	public virtual void HideAllParts()
    {
        // Turns off the renderer of every direct child except those with the listed names;
        // children without a renderer are skipped.
        int childs = transform.GetChildCount();
        for (int i = 0; i < childs; i++)
        {
            Transform child = transform.GetChild(i);
            if (child != null && 
                child.name != "Bip001" && child.name != "main_link_dummy" &&
                child.name != "pc_archer_001"
                && child.name != "pc_berserker_001" && child.name != "pc_sorcerer_001"
                && child.name != "pc_wizard_001" && child.name != "pc_warrior_001"
                && (child.gameObject.renderer != null))
            {
                child.gameObject.renderer.enabled = false;
            }
        }
	}
}
