/*
 * Turns a hero into an archer. Init swaps in archer versions of the attack and skill states, and
 * each frame UpdateExtension decides when to retreat: after holding a target's aggro too long, or
 * when the target stays close. The attack state fires an arrow with a trail when a DoSkillAction
 * notify arrives. The skill state plays the strafe animation and effects, and the birth state
 * spawns an entrance effect and camera clip. Retreat state is shared through canMoveAway, which
 * GotAggroNotify sets and LostAggroNotify and UpdateExtension clear.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArcherActor : HeroActor
{
    /// <summary>
    /// True while the archer can attack and targetDistance is below awayDistance; recomputed each
    /// frame only when aggro is not held.
    /// </summary>
    private bool canDistanceAway;
    private float awayDelayTime;
    private float awayDistance;
    /// <summary>
    /// Seconds of held aggro before retreating; GotAggroNotify sets it to 11 for a Boss target and
    /// 7 otherwise.
    /// </summary>
    private float fixedKeepAggroTime = 11f;

    public override void Init(PawnBaseData data, GUIControllerBase guiPage)
    {
        base.Init(data, guiPage);
        States[(int)EActorState.Attack] = new ArcherAttackState(this);
        States[(int)EActorState.SkillAction] = new ArcherSkillActionState(this);
        // Half the squared attack range, so attackRange 4 gives 8; UpdateExtension compares
        // targetDistance against this value.
        awayDistance = data.attackRange * data.attackRange * 0.5f;
    }

    public override void GotAggroNotify(GameObject target)
    {
        BaseActor actor = target.gameObject.GetComponent<BaseActor>();
        // Only aggro from the current target counts; any other source leaves the retreat state
        // unchanged.
        if (targetActor == actor)
        {
            //Boss 仇恨保持时间更长
            if (targetActor.pawnBaseData.actorType == ActorType.Boss)
            {
                fixedKeepAggroTime = 11f;
            }
            else
            {
                fixedKeepAggroTime = 7f;
            }
            canMoveAway = true;
            Debug.Log(name + "ArcherActor.GotAggroNotify() : " + targetActor);
        }
    }

    public override void LostAggroNotify(GameObject target)
    {
        // This method does not reset keepAggroTime; UpdateExtension clears it after a retreat.
        canMoveAway = false;
        awayDelayTime = 0f;
        Debug.Log(name + "ArcherActor.LostAggroNotify() : " + targetActor);
    }

    public override void UpdateExtension()
    {
        base.UpdateExtension();

        if (canMoveAway)
        {
            //被仇恨时间过长则撤离
            keepAggroTime += Time.deltaTime;
            // For a non-Boss target, after just over 7 accumulated seconds the archer calls
            // MoveAway(11). This branch then stays off until the next GotAggroNotify.
            if (keepAggroTime > fixedKeepAggroTime)
            {
                MoveAway(11f);
                keepAggroTime = 0f;
                canMoveAway = false;
            }
        }
        else
        {
            //目标距离过近则撤离
            canDistanceAway = canAttack && targetDistance < awayDistance;
            // The delay grows every frame whatever the distance, so it acts as a cooldown. Once it
            // passes 8 seconds, the first frame with a close target triggers MoveAway(8) and
            // resets it.
            awayDelayTime += Time.deltaTime;
            if (canDistanceAway && awayDelayTime > 8f)
            {
                MoveAway(8f);
                awayDelayTime = 0f;
            }
        }
    }

    public class ArcherMoveToUsePathState : MoveToUsePathState
    {
        public ArcherActor owner;
        public ArcherMoveToUsePathState(ArcherActor owner)
            : base(owner)
        {
            this.owner = owner;
        }

        public override void Update()
        {
            base.Update();

            // Returns to Idle as soon as canMoveAway is cleared by LostAggroNotify or
            // UpdateExtension.
            if (!owner.canMoveAway)
            {
                owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Idle));
            }
        }
    }

    public class ArcherAttackState : BattleAttackState
    {
        public ArcherAttackState(BattleActor o)
            : base(o)
        {

        }

        public override void Enter()
        {
            base.Enter();

            // Only the attack02 variant gets the passive effect, attached to qr's transform and
            // turned 270 degrees about x.
            if (curAnim == EAnimNames.attack02)
            {
                effectObj = qr.SpawnEffectEx(
                        "Prefab/fx_archer_attack_passive_001",
                        qr.gameObject.transform,
                        Vector3.zero,
                        Quaternion.Euler(270f, 0f, 0f)); 
            }

            //伤害在回调中计算
        }


		public override bool OnMessage(BaseActor sender, BaseEvent evt) {
			// Damage is not applied directly here: a DoSkillAction notify builds an arrow
			// projectile carrying data.GetDamage(). Every message returns false.
			if (evt is ActorAnimNotifyEvent) {
				ActorAnimNotifyEvent animEvt = evt as ActorAnimNotifyEvent;
				if (animEvt.notifyType == AnimNotifyEventType.DoSkillAction) {
					if (qr.targetActor != null) {
						GameObject go = Instantiate (Singleton<ResourceMgr>.instance.Load ("ProcessedPrefab/prop_archer_arrow01_done")) as GameObject;
						go.transform.position = qr.pawnBaseData.GetProjectileStartPos ();
						// Collision is added before the ProjectileBaseNew component.
						// InitProjectile then receives 30, the damage, the target's object and
						// qr's object.
						ProjectileBaseNew.MakeCollision (go, new Vector3 (1, 1, 1));
						ProjectileBaseNew pbn = go.AddComponent<ProjectileBaseNew> ();
						pbn.explodeEffectName = "Prefab/fx_beaten_001";
						pbn.InitProjectile (30, data.GetDamage (), qr.targetActor.gameObject, qr.gameObject);

						// The trail lives on its own object, placed at the arrow's start and then
						// parented to the arrow so it follows the flight.
						GameObject archerTrail = new GameObject ("ArrowTrail");//添加弓箭轨迹
						archerTrail.transform.position = go.transform.position;
						TrailRenderer tr = archerTrail.AddComponent<TrailRenderer> ();

                        //weapon trail
						tr.material = Singleton<ResourceMgr>.instance.Load ("UIResources/UIMat/fx_archer_001") as Material;
						// Reading tr.material gives this renderer its own material instance, so
						// the tint does not affect other renderers.
						tr.material.color = new Color (0, 0, 0, 0.35f);
						tr.time = 0.2f;
						tr.startWidth = 0.15f;
						tr.endWidth = 0.05f;

						tr.transform.parent = go.transform; //设置箭和箭轨迹同步移动的父子关系
                    }
				}
			}
			return false;
		}

    }

    public class ArcherSkillActionState : BattleSkillActionState
    {
        public ArcherActor owner;
        public List<BaseActor> targets;
        public BaseActor selTarget;
        public int targetIndex;

        public ArcherSkillActionState(ArcherActor o)
            : base(o)
        {
            owner = o;
        }

        public override void Enter()
        {
            // skillIndex 0 defers fully to the base state. Any other index plays animName
            // directly, stores its length in animLength and spawns the two strafe effects at the
            // archer's transform.
            if (skillIndex == 0)//被动技能 无动画,打击时弓箭轨迹
            {
                base.Enter();
            }
            else//掠夺射击 带动画
            {
                AnimationController.Play(owner as BaseActor, animName, false, !owner.animation.isPlaying, true);//播放动作 保证从第一帧开始播放动作
                animLength = AnimationController.GetAnimLength(owner, animName);//用于计算动作时间，回到idol动作

                //表现效果
                owner.SpawnEffectEx(
                   "Prefab/fx_archer_skill_strafe_002",
                    owner.transform,//讲特效显示在英雄面前
                    Vector3.zero);//ArcherActor脚下的影子，  也就是当前英雄脚下的影子特效
                owner.SpawnEffectEx(
                    "Prefab/fx_lightline_001",
                    owner.transform,//讲特效显示在英雄面前
                    Vector3.zero);//射线特效


                //不被打断
                owner.ignoreUpdateExt = true;
            }
        }

        void PlayAnim()
        {
            //播放动作 保证从第一帧开始播放动作
            AnimationController.Play(owner as BaseActor, animName, false, !owner.animation.isPlaying, true);
            animLength = AnimationController.GetAnimLength(owner, animName);//用于计算动作时间，回到idol动作//暂时通过动作长度来算，以免高并发卡死。

            //播放特效
            Vector3 v = (selTarget.gameObject.transform.position - owner.gameObject.transform.position).normalized;
            // Zeroing y keeps the archer upright while it turns toward selTarget, which must be
            // set before PlayAnim runs.
            v.y = 0;
            owner.gameObject.transform.forward = v;

            if (skillIndex == 1)//普通技能.释放普通技特效，激光，弓箭全是这个特效
            {
                owner.SpawnEffectEx(
                      "Prefab/fx_archer_skill_strafe_001",
                      owner.transform,//讲特效显示在英雄面前
                      Vector3.zero);
            }
        }

        // 技能状态处理
        public override void Update()
        {
            if (skillIndex == 0)//被动技能
            {
                base.Update();
            }
            else//主动技能
            {
                base.Update();
            }
        }

        public override bool OnMessage(BaseActor sender, BaseEvent evt)
        {
            if (skillIndex == 0)
            {
                base.OnMessage(sender, evt);
            }
            else
            {
                base.OnMessage(sender, evt);
            }
            // Returns false whatever the base OnMessage returned.
            return false;
        }

        public override void Exit()
        {
            base.Exit();
            // Clearing the list and index lets a later strafe start again from the first enemy.
            targets = null;
            targetIndex = 0;
        }

        void OldStrafeEnter()
        {
            // Only living enemies are kept, and at least one is needed because targets[0] is read
            // directly.
            targets = MessageDispatcher.Instance.GetEnemies().FindAll((BaseActor actor) =>
            {
                return !actor.IsDie();
            });
            targetIndex = 0;

            selTarget = targets[0];
            PlayAnim();

            owner.ignoreUpdateExt = true;
        }

        void OldStrafeUpdate()
        {
            // animLength is the per-shot timer; each time it runs out, the next target gets a
            // fresh PlayAnim.
            animLength -= Time.deltaTime;
            if (animLength < 0f)
            {
                targetIndex++;

                // With 3 targets, shots go at indices 0, 1 and 2; then the index reaches 3, equals
                // Count, and the state returns to Idle.
                if (targetIndex == targets.Count)
                {
                    owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Idle));
                    return;
                }

                // Null entries are skipped, and running past the end while skipping also ends the
                // strafe.
                while (targets[targetIndex] == null)
                {
                    targetIndex++;

                    if (targetIndex >= targets.Count)
                    {
                        owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Idle));
                        return;
                    }
                }

                selTarget = targets[targetIndex];
                PlayAnim();
            }
        }
    }

    //Archer相关动作处理
    public class ArcherBirthState : BattleBirthState
    {
        public ArcherBirthState(BattleActor o)
            : base(o)
        {
        }

        public override void Enter()
        {
            // Only slot 2 is filled in this method, with the appear ring raised 0.15 above the
            // archer's origin.
            effPrefabs = new GameObject[4];//一共有四个效果 ，出生时，开始行动，英雄特效，镜头特效 
            pointTrans = PawnBaseData.GetTransformByName(owner.gameObject, "Bip001 Pelvis");

            //出生时的光环
            effPrefabs[2] = owner.SpawnEffectEx(
                "Prefab/fx_archer_appear_001",
                owner.transform,//讲特效显示在英雄面前
                new Vector3(0, 0.15f, 0),//出现光环的偏移
                Quaternion.identity);

            actionFunc = () =>
            {
            };

            base.Enter();
            
            //摄像机效果
            camPrefab.animation.Play("cam_archer_appear_001");
        }
    }
}
