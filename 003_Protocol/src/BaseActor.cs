/*
 * Gives a scene actor a table of state objects driven by a StateMachine, along with helpers for
 * movement, effect spawning and path following that those states call. Init must run after Awake
 * and before the actor is used: it stores the data and UI page, adds a sphere collider and a
 * gravity-free rigidbody when the data asks for one, and registers the base states. Each frame
 * Update calls UpdateUI and UpdateExtension, then the skill controller, then the state machine,
 * whose current state steers the actor through nodeList using currentPathIndex. Patrol paths come
 * from LandMgr and RandomPatrolMgr, and the nested states share the owner's ignoreUpdateExt,
 * rotationLerpTime and path fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base for messages that HandleMessage passes to the state machine; Handled starts false.
/// </summary>
public class BaseEvent
{
    public bool Handled;

    public BaseEvent()
    {
        Handled = false;
    }
}

public class SampleEvent : BaseEvent
{
    public float FloatValue;
    public int IntValue;

    public SampleEvent(float floatValue, int intValue)
    {
        FloatValue = floatValue;
        IntValue = intValue;
    }
}
public class BaseActor : MonoBehaviour
{
    /// <summary>
    /// Indexed by (int)EActorState; a slot left null makes GetNewState log and return null.
    /// </summary>
    protected State<BaseActor>[] States;
    public PawnBaseData pawnBaseData;
    public SkillControllerNew skillController;
    public SphereCollider myCollider;

    public StateMachine<BaseActor> StateMachine { get; set; }

    public Vector3 dirVelocity;
    /// <summary>
    /// Blend factor for facing. The movement helpers add 4 per second and clamp it to 0..1, so a
    /// turn completes after 0.25 s of steady movement unless it is reset to 0.
    /// </summary>
    public float rotationLerpTime;

    /// <summary>
    /// Set only by Init when a rigidbody was added. It picks force-based or position-based movement
    /// in the path states and gates SetDetectCollistions.
    /// </summary>
    public bool hasRigidbody = false;

    /// <summary>
    /// States set this true on Enter and false on Exit; nothing in this class reads it.
    /// </summary>
    public bool ignoreUpdateExt = false;

    /// <summary>
    /// Waypoints in world space, followed in order through currentPathIndex.
    /// </summary>
    public Vector3[] nodeList;

    protected GUIControllerBase ownerPage;
    public Transform myTrans;
    public Rigidbody myRigid;

    /// <summary>
    /// -1 means no path is in progress; MoveToUsePathState.Exit sets it back to -1, and
    /// MakeRandomNode sets it to 0.
    /// </summary>
    public int currentPathIndex = -1;

    /// <summary>
    /// Seconds left idling before PatrolState builds a new random path; it is set to a whole number
    /// from 2 to 9.
    /// </summary>
    public float patrolRestTime;

    /// <summary>
    /// Patrol region indexes from RandomPatrolMgr; -1 means none, and MakeRandomNode gives up while
    /// either one is -1.
    /// </summary>
    public int oldBoundIndex = -1;
    public int newBoundIndex = -1;

    #region Interface
    /// <summary>
    /// Created here so HandleMessage and Update work before Init, although the state table only
    /// exists once Init has run.
    /// </summary>
    private void Awake()
    {
        StateMachine = new StateMachine<BaseActor>();
    }

    /// <summary>
    /// data must not be null. The collider and rigidbody are added only when data.hasRigidbody is
    /// set, so myRigid and myCollider stay unset otherwise. An ActorAnimNotifier already on the
    /// object is pointed back at this actor.
    /// </summary>
    public virtual void Init(PawnBaseData data, GUIControllerBase guiPage)
    {
        ownerPage = guiPage;

        pawnBaseData = data;
        myTrans = gameObject.transform;

        if (data.hasRigidbody)
        {
            myCollider = gameObject.AddComponent<SphereCollider>();
            myCollider.radius = data.colliderRadius;
            myCollider.center = data.colliderCenter;

            Rigidbody rigid = gameObject.AddComponent<Rigidbody>();
            rigid.useGravity = false;
            rigid.drag = data.rigidbodyDrag;
            rigid.angularDrag = data.rigidbodyAngularDrag;
            rigid.constraints = data.rigidbodyConstraints;

            myRigid = rigid;
            hasRigidbody = true;
        }
        
        if(gameObject.GetComponent<ActorAnimNotifier>() != null)
		{
			gameObject.GetComponent<ActorAnimNotifier>().actorOwner = this;
		}

        // 28 slots for EActorState values, of which only the seven below are filled here; states
        // such as Die or Teleport stay null unless a subclass fills them or overrides GetNewState.
        States = new State<BaseActor>[28];
        States[(int)EActorState.Default] = new DefaultState(this);
        States[(int)EActorState.Idle] = new IdleState(this);
        States[(int)EActorState.Damaged] = new DamageState(this);
        States[(int)EActorState.MoveToUsePathNode] = new MoveToUsePathState(this); 
        States[(int)EActorState.Patrol] = new PatrolState(this);
        States[(int)EActorState.Stun] = new StunState(this);
        States[(int)EActorState.EndGame] = new EndGameState(this);
    }

	/// <summary>
	/// Returns false when there is no state machine; otherwise returns whatever the state machine
	/// reports.
	/// </summary>
	public bool HandleMessage(BaseActor sender, BaseEvent evt)
    {
        if (StateMachine == null)
            return false;
        return StateMachine.HandleMessage(sender, evt);
    }



    #endregion
    #region MonoSCript
    void Update()
    {
        // Subclass hooks run before the skill controller and the current state each frame.
        // FreezeActor stops all of this by disabling the component.
        UpdateUI();
        UpdateExtension();
        if(skillController != null)
            skillController.Update();
        if (StateMachine != null)
            StateMachine.Update();
    }
    #endregion

    #region protected
    public virtual void UpdateExtension()
    {
    }
    public virtual void UpdateUI()
    {
    }
	
	public virtual void OnTriggerEnter(Collider other)
	{
	}
	
	public virtual void OnTriggerExit(Collider other)
	{
	}

    /// <summary>
    /// A near-zero dir resets the turn blend, so the next move starts turning from scratch.
    /// Otherwise the actor moves at 0.7 × runSpeed per second: runSpeed 10 gives 7 units per
    /// second, about 0.117 per frame at 60 fps.
    /// </summary>
    public void UpdateTransform(Vector3 dir)
    {
        if(dir.magnitude < 0.0001f)
        {
            rotationLerpTime = 0;
            return;
        }

		rotationLerpTime += Time.deltaTime * 4;
		myTrans.position += dir * pawnBaseData.runSpeed * Time.deltaTime * 0.7f;
        myTrans.forward = Vector3.Lerp(myTrans.forward, dir, Mathf.Clamp01(rotationLerpTime));
    }

	/// <summary>
	/// Same step as UpdateTransform but without turning; unlike it, only an exact zero vector is
	/// skipped.
	/// </summary>
	public void Move(Vector3 dir)
	{
		if(dir == Vector3.zero)
		{
			return;
		}
		
		Vector3 moveToPos = dir * pawnBaseData.runSpeed * Time.deltaTime * 0.7f;
		myTrans.position += moveToPos;
	}
	
	/// <summary>
	/// The turning half of UpdateTransform; a zero dir leaves rotationLerpTime as it is instead of
	/// resetting it.
	/// </summary>
	public void LerpRotate(Vector3 dir)
	{
		if(dir == Vector3.zero)
		{
			return;
		}
		rotationLerpTime += Time.deltaTime * 4;
        myTrans.forward = Vector3.Lerp(myTrans.forward, dir, Mathf.Clamp01(rotationLerpTime));
	}

    /// <summary>
    /// Force-based version for actors with a rigidbody. The force along dir is runSpeed × deltaTime
    /// × 230, so each frame's push scales with frame time. A near-zero dir returns without
    /// resetting rotationLerpTime, and myRigid must already be set.
    /// </summary>
    public void UpdateTransformForRigidbody(Vector3 dir)
    {
        if (dir.magnitude < 0.0001f)
        {
            return;
        }
        rotationLerpTime += Time.deltaTime * 4;
		
        myRigid.AddForce(dir * pawnBaseData.runSpeed*Time.deltaTime *230f, ForceMode.Force);
		
        myTrans.forward = Vector3.Lerp(myTrans.forward, dir, Mathf.Clamp01(rotationLerpTime));
    }

	/// <summary>
	/// Push without turning; the threshold here is 0.001 rather than 0.0001.
	/// </summary>
	public void MoveForRigidbody(Vector3 dir)
	{
		if(dir.magnitude < 0.001f)
        {
            return;
        }

        myRigid.AddForce(dir * pawnBaseData.runSpeed*Time.deltaTime *230f, ForceMode.Force);
	}

    /// <summary>
    /// Calls Reset on the shared instance every time, so any field a caller sets on the returned
    /// state has to be set after this call.
    /// </summary>
    public virtual State<BaseActor> GetNewState(EActorState wantedState)
    {
        if(States[(int)wantedState] == null)
        {
            Debug.Log("I could't find State!");
            return null;
        }
        else
        {
            States[(int)wantedState].Reset();
            return States[(int)wantedState];
        }
    }

    //상황에 따라 변하는 Pc 죽음 정의
    public virtual bool IsDie()
    {
        return false;
    }

    /// <summary>
    /// Does nothing without a rigidbody. Turning off makes the body kinematic and stops collision
    /// detection; turning on restores both.
    /// </summary>
    public void SetDetectCollistions(bool turnOn)
    {
        if(!hasRigidbody)
        {
            return;
        }

        myRigid.isKinematic = !turnOn;
        myRigid.detectCollisions = turnOn;
    }

    /// <summary>
    /// In the Main scene, any performance level below BEST returns null before loading. Otherwise
    /// it spawns through the three-argument overload and, if the effect has an Animation, plays
    /// animName on it.
    /// </summary>
    public virtual GameObject SpawnEffectEx(string effectName, Transform attachTrans, Vector3 spawnPos, string animName)
    {
        if (GlobalSceneController.instance.currentScene == SceneType.Main && StructureController.GetSystemPerformance() != SystemPerformance.BEST)
            return null;

        GameObject ret = SpawnEffectEx(effectName, attachTrans, spawnPos);

        if(ret.animation != null)
        {
            ret.animation.Play(animName);
        }

        return ret;
    }

    /// <summary>
    /// Has no performance check of its own. With attachTrans, the effect takes only the actor's yaw
    /// and sits at the actor's position raised by the prefab's own y, then is parented to
    /// attachTrans. Without attachTrans, it goes to spawnPos in world space.
    /// </summary>
    public virtual GameObject SpawnEffectEx(string effectName, Transform attachTrans, Vector3 spawnPos)
    {
        GameObject spawnedEffect = Instantiate(ResourceMgr.instance.Load(effectName)) as GameObject;

        if (attachTrans != null)
        {
            float prevPosY = spawnedEffect.transform.position.y;

            spawnedEffect.transform.rotation = Quaternion.Euler(0, gameObject.transform.rotation.eulerAngles.y, 0);
            spawnedEffect.transform.position = gameObject.transform.position + new Vector3(0, prevPosY, 0);
            spawnedEffect.transform.parent = attachTrans;
        }
        else
        {
            spawnedEffect.transform.position = spawnPos;
        }
		
		// Points an ActorAnimNotifier on the effect back at this actor, as Init does for the actor
		// itself.
		if(spawnedEffect.gameObject.GetComponent<ActorAnimNotifier>())
		{
			spawnedEffect.gameObject.GetComponent<ActorAnimNotifier>().actorOwner = this;
		}
        return spawnedEffect;
    }

    /// <summary>
    /// Places the effect at a world position and rotation without parenting it, behind the same
    /// Main-scene performance gate.
    /// </summary>
    public virtual GameObject SpawnEffectEx(string effectName, Vector3 spawnPos, Quaternion spawnRot)
    {
        if (GlobalSceneController.instance.currentScene == SceneType.Main && StructureController.GetSystemPerformance() != SystemPerformance.BEST)
            return null;

        GameObject spawnedEffect = Instantiate(ResourceMgr.instance.Load(effectName)) as GameObject;
        spawnedEffect.transform.position = spawnPos;
        spawnedEffect.transform.rotation = spawnRot;

        if (spawnedEffect.gameObject.GetComponent<ActorAnimNotifier>())
        {
            spawnedEffect.gameObject.GetComponent<ActorAnimNotifier>().actorOwner = this;
        }

        return spawnedEffect;
    }

    /// <summary>
    /// attachTrans must not be null. The effect is rotated by attachTrans.rotation × addRot, placed
    /// at attachTrans.position plus addPos (a world offset, not rotated), then parented.
    /// </summary>
    public virtual GameObject SpawnEffectEx(string effectName, Transform attachTrans, Vector3 addPos, Quaternion addRot)
    {
        if (GlobalSceneController.instance.currentScene == SceneType.Main && StructureController.GetSystemPerformance() != SystemPerformance.BEST)
            return null;

        GameObject spawnedEffect = Instantiate(ResourceMgr.instance.Load(effectName)) as GameObject;

        spawnedEffect.transform.rotation = attachTrans.rotation*addRot;
        spawnedEffect.transform.position = attachTrans.position + addPos;
        spawnedEffect.transform.parent = attachTrans;
        if (spawnedEffect.gameObject.GetComponent<ActorAnimNotifier>())
        {
            spawnedEffect.gameObject.GetComponent<ActorAnimNotifier>().actorOwner = this;
        }

        return spawnedEffect;
    }

    /// <summary>
    /// Adds a floating label showing calcDam over damagedObject. The chained settings on its
    /// UITargetChaser end by destroying the label when its animation finishes.
    /// </summary>
    public static void DrawDamage(MonoBehaviour damagedObject, int calcDam)
    {
        GUIControllerBase attachObj = ManagerBase<GUIControlMgr>.instance.AddAttachObj("UI_Prefab/DamageLabel", damagedObject, ATTACHTYPE.Exclamation);
        attachObj.GetComponent<SpriteText>().Text = calcDam.ToString();

        UITargetChaser chaser = attachObj.GetComponent<UITargetChaser>();
        chaser.SetAnimY(120, 1, false)
            .SetColor(chaser.GetComponent<SpriteText>(), new Color(0, 0, 0, 0))
            .SetAnimEndFunc(() => { GameObject.Destroy(chaser.gameObject); });
    }

    //얼음 등으로 액터를 잠시 정지시킬때 사용하는 코루틴
    public static IEnumerator FreezeActor(BaseActor actor, float duration)
    {
        // Disabling the component halts Update, so the skill controller and state machine stop
        // along with the animation for the whole duration.
        actor.enabled = false;
        actor.animation.enabled = false;
        GameObject effectObj = Instantiate(ResourceMgr.instance.Load("Prefab/fx_sorcerer_skill_icewall_beaten_001")) as GameObject;
        effectObj.transform.position = actor.transform.position;
        effectObj.transform.rotation = actor.transform.rotation * effectObj.transform.rotation;
        effectObj.transform.parent = actor.transform;

        yield return new WaitForSeconds(duration);

        // Turns the component and animation back on and removes the effect at once; one frame then
        // passes before hp is checked.
        actor.animation.enabled = true;
        actor.enabled = true;
        DestroyImmediate(effectObj);
        yield return null;

        // hp at or below 0 after the thaw is clamped to 0, and the actor enters the Die state
        // returned by GetNewState.
        if(actor.pawnBaseData.hp <= 0)
        {
            actor.pawnBaseData.hp = 0;
            actor.StateMachine.ChangeState(actor.GetNewState(EActorState.Die));
        }
    }

    /// <summary>
    /// Targets the node after the nearest one. With four nodes, a nearest index of 1 gives a target
    /// of 2, while a nearest index of 3 (the last) keeps the target at 3. An index already at 0 is
    /// simply advanced to 1 without measuring, and an empty nodeList leaves the index unchanged.
    /// </summary>
    public void FindNearNode()
    {
        if (nodeList.Length < 1)
            return;

        if(currentPathIndex == 0)
        {
            currentPathIndex++;
            return;
        }

        // Keys are distances, so of two nodes at the exact same distance only the first is kept.
        var distanceNodeList = new Dictionary<float, int>();

        Vector3 pos = myTrans.position;

        for (int i = 0; i < nodeList.Length; i++)
        {
            float nodeDistance = Vector3.Distance(nodeList[i], pos);
            if (!distanceNodeList.ContainsKey(nodeDistance))
                distanceNodeList.Add(nodeDistance, i);
        }
		
		// Sorting by ascending distance puts the nearest node first.
		List<KeyValuePair<float, int>> sortedList = new List<KeyValuePair<float, int>>();
		sortedList.AddRange(distanceNodeList);
		sortedList.Sort(
			delegate(KeyValuePair<float, int> kvp1, KeyValuePair<float, int> kvp2)
			{
				return Comparer<float>.Default.Compare(kvp1.Key, kvp2.Key);
			}
		);
		
		if(sortedList[0].Value == (nodeList.Length-1))
		{
			currentPathIndex = sortedList[0].Value;
		}
		else
		{
			currentPathIndex = sortedList[0].Value+1;
		}
    }

    /// <summary>
    /// Counts as arrived when one full frame step at runSpeed would reach or pass the node, or when
    /// the node is within 0.001. With runSpeed 5 and deltaTime 0.02 the step is 0.1, so a node 0.08
    /// away counts as reached. The movement helpers cover only 0.7 of that step.
    /// </summary>
    public bool IsCurPathNodeArrived()
    {
        Vector3 curNodePos = nodeList[currentPathIndex];
        Vector3 length = curNodePos - myTrans.position;
        Vector3 dir = Vector3.Normalize(length);
        return  (dir * pawnBaseData.runSpeed * Time.deltaTime).magnitude >= length.magnitude || (length.magnitude < 0.001f);
    }

    /// <summary>
    /// Advances and returns true unless the current node is the last; in that case the index stays
    /// and false is returned.
    /// </summary>
    public bool SetNextPathNode()
    {
        if (currentPathIndex + 1 == nodeList.Length)
            return false;
        else
        {
            currentPathIndex++;
            return true;
        }
    }

    /// <summary>
    /// Returns false only when either bound index is -1, and true otherwise, even if no usable node
    /// was found.
    /// </summary>
    protected bool MakeRandomNode()
    {
        newBoundIndex = RandomPatrolMgr.instance.GetAdjustBound();

        if (oldBoundIndex == -1 || newBoundIndex == -1)
            return false;
        
        // Gives 1 to 12 steps, because the integer Random.Range excludes its upper bound.
        int randNodeCount = 1 + Random.Range(0, 12);
        List<Vector3> tempNodeList = new List<Vector3>();

        Vector3 firstPos = this.transform.position;
        // One of -1, 0 or 1.
        int randDir = Random.Range(-1, 2);

        // Scans the 3×3 cells around the actor. The flag stays true only if no cell is both free
        // and in the build area; a WorkerActor then switches to Teleport while the path below is
        // still built.
        bool bEnemyBaseFound = true;
        for (int i = -1; i < 2; i++)
        {
            for(int j = -1; j<2; j++)
            {
                Vector3 tempPos = this.transform.position;
                tempPos.x += i;
                tempPos.z += j;

                if(!LandMgr.instance.IsCollide(tempPos, false) && LandMgr.instance.IsBuildArea(tempPos))
                {
                    bEnemyBaseFound = false;
                }
            }
        }
        if(bEnemyBaseFound && this is WorkerActor)
        {
            this.StateMachine.ChangeState(GetNewState(EActorState.Teleport));
        }

        // Random walk: x moves by the previous random offset and z by a new one. A colliding step
        // is undone, and a free step outside the build area is kept as the position but not
        // recorded. From (0,0) with randDir 1 and a new offset of 0, the step lands on (1,0).
        for (int i = 0; i < randNodeCount; i++)
        {
            Vector3 positionTemp = firstPos;

            firstPos.x += randDir;
            randDir = Random.Range(-1, 2);

            firstPos.z += randDir;

            if (LandMgr.instance.IsCollide(firstPos, false) == false)
            {
                if (LandMgr.instance.IsBuildArea(firstPos))
                {
                    tempNodeList.Add(firstPos);
                }
            }
            else
            {
                firstPos = positionTemp;
            }
        }

        // With no recorded nodes, nodeList and the bounds keep their old values; the index is
        // reset to 0 either way.
        if(tempNodeList.Count > 0)
        {
            nodeList = new Vector3[tempNodeList.Count];
            tempNodeList.CopyTo(nodeList);
            
            RandomPatrolMgr.instance.TransitionBound(oldBoundIndex, newBoundIndex);
            oldBoundIndex = newBoundIndex;
        }
        currentPathIndex = 0;
        return true;
    }

    #endregion

    /// <summary>
    /// Plays the looping idle clip on entry.
    /// </summary>
    public class IdleState : State<BaseActor>
    {
        public BaseActor owner;
        public IdleState(BaseActor owner)
        {
            this.owner = owner;
        }

        public override void Enter()
        {
            AnimationController.Play(owner, EAnimNames.idle01, true, false, true);
        }
    }

    /// <summary>
    /// Holds the damage clip for its length, then idles another 0.5 s before returning to Idle.
    /// </summary>
    public class DamageState : State<BaseActor>
    {
        public BaseActor owner;
        private float animLength;
        private float delay;
        public DamageState(BaseActor owner)
        {
            this.owner = owner;
        }

        public override void Reset()
        {
            delay = 0;
        }

        public override void Enter()
        {
            owner.ignoreUpdateExt = true;
            AnimationController.Play(owner, EAnimNames.damaged01, false, false, true);
            // animLength counts down in Update; delay starts counting only once animLength has
            // gone negative.
            animLength = AnimationController.GetAnimLength(owner, EAnimNames.damaged01);
            delay = 0.5f;
        }

        public override void Update()
        {
            animLength -= Time.deltaTime;

            if(animLength < 0)
            {
                delay -= Time.deltaTime;

                if(delay < 0)
                {
                    owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Idle));
                }
                else
                {
                    // Replayed on every frame of the 0.5 s wait.
                    AnimationController.Play(owner, EAnimNames.idle01, true, false, true);
                }
            }
        }

        public override void Exit()
        {
            owner.ignoreUpdateExt = false;
        }
    }

    /// <summary>
    /// Follows the owner's existing nodeList, starting from the node after the nearest one. At the
    /// last node it calls nextStateFunc, which Reset sets to switch to Idle; endFunc runs on Exit.
    /// </summary>
    public class MoveToUsePathState : State<BaseActor>
    {
        public BaseActor owner;
        public BaseActor savedTarget;
        public bool canMoveNext;
        Animation ownerAnim;

        public System.Action endFunc;
        public System.Action nextStateFunc;

        public MoveToUsePathState(BaseActor owner)
        {
            this.owner = owner;
            canMoveNext = false;
            ownerAnim = owner.gameObject.animation;
        }

        /// <summary>
        /// Because GetNewState calls Reset, custom endFunc or nextStateFunc values must be assigned
        /// after GetNewState returns.
        /// </summary>
        public override void Reset()
        {
            canMoveNext = false;
            savedTarget = null;
            ownerAnim = owner.gameObject.animation;
            endFunc = null;
            nextStateFunc = () => { owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Idle)); };
        }

        public override void Enter()
        {
            owner.FindNearNode();

			if(ownerAnim != null)
			{
				AnimationController.Play(owner, EAnimNames.run, true, !owner.gameObject.animation.isPlaying, true);
			}
			else
			{
				AnimationController.Play(owner, EAnimNames.run, true, false, true);
			}
			
            owner.ignoreUpdateExt = true;
        }

        public override void Update()
        {
			// Restarts the run clip whenever the clip at index 3 of aniNameArray isn't playing.
			if(ownerAnim != null && !ownerAnim.IsPlaying(owner.pawnBaseData.aniNameArray[3]))
			{
				AnimationController.Play(owner, EAnimNames.run, true, true, true);
			}

            // The direction is taken before the arrival check, so on the frame a new node is
            // chosen the actor still moves toward the node it just reached.
            Vector3 length = owner.nodeList[owner.currentPathIndex] - owner.myTrans.position;
            Vector3 dir = Vector3.Normalize(length);
			
			if (owner.IsCurPathNodeArrived())
            {
                canMoveNext = owner.SetNextPathNode();
			
                if (canMoveNext)
                {
                    // Restarting the turn blend makes the actor turn smoothly toward the new node.
                    owner.rotationLerpTime = 0;
                }
                else
                {
                    if(nextStateFunc != null)
                        nextStateFunc();
                    return;
                }
            }
			
			if (owner.hasRigidbody)
            {
                owner.UpdateTransformForRigidbody(dir);
            }
            else
            {
                owner.UpdateTransform(dir);
            }
        }

        public override void Exit()
        {
            // Setting -1 rather than 0 means the next FindNearNode measures distances instead of
            // taking the index-0 shortcut.
            owner.currentPathIndex = -1;
            owner.ignoreUpdateExt = false;
            if(endFunc != null)
            {
                endFunc();
            }
        }
    }

    /// <summary>
    /// Alternates between resting and walking random paths from MakeRandomNode. It registers the
    /// actor with RandomPatrolMgr on Enter and leaves its bound on Exit.
    /// </summary>
    public class PatrolState : State<BaseActor>
    {
        public BaseActor owner;
        public PawnBaseData data;
        /// <summary>
        /// A snapshot of data.runSpeed taken on Enter and written back on Exit, so speed changes
        /// made during patrol are undone when the state ends.
        /// </summary>
        public float runSpeed;

        public bool canMoveNext;
        public bool isPathEnd;
        public bool canCreateRandom;

        public PatrolState(BaseActor owner)
        {
            this.owner = owner;
            data = owner.pawnBaseData;
            runSpeed = data.runSpeed;
            canMoveNext = false;
            isPathEnd = false;
            canCreateRandom = true;
        }

        /// <summary>
        /// A missing or empty nodeList means resting for 2 to 9 seconds instead of walking.
        /// </summary>
        private void NewRandomNode()
        {
            owner.MakeRandomNode();

            if (owner.nodeList == null || owner.nodeList.Length < 1)
            {
                AnimationController.Play(owner, EAnimNames.idle01, true, false, true);
                owner.patrolRestTime = Random.Range(2, 10);
            }
            else
            {
                AnimationController.Play(owner, EAnimNames.walk, true, true, true);
            }
        }
        public override void Reset()
        {
            canMoveNext = false;
            isPathEnd = false;
            canCreateRandom = true;
        }
        public override void Enter()
        {
            owner.ignoreUpdateExt = true;
            owner.oldBoundIndex = RandomPatrolMgr.instance.EnterPC(owner.myTrans.position);

            // A rest left over from an earlier patrol resumes instead of a new path being built.
            if (owner.patrolRestTime > 0)
            {
                AnimationController.Play(owner, EAnimNames.idle01, false, false, true);
            }
            else
            {
                NewRandomNode();
            }

            runSpeed = data.runSpeed;
        }

        public override void Update()
        {
            // The rest counts down only while canCreateRandom is true; when it runs out, a new
            // path is built.
            if (owner.patrolRestTime > 0 && canCreateRandom == true)
            {
                owner.patrolRestTime -= Time.deltaTime;

                if (owner.patrolRestTime <= 0)
                {
                    NewRandomNode();
                }
                return;
            }

            Vector3 length = owner.nodeList[owner.currentPathIndex] - owner.myTrans.position;
            Vector3 dir = Vector3.Normalize(length);

            if (owner.IsCurPathNodeArrived())
            {
                owner.rotationLerpTime = 0;
                canMoveNext = owner.SetNextPathNode();

                // A WorkerActor stops at the path end: with canCreateRandom false the rest never
                // counts down, so every later frame comes back here and idles again. Other actors
                // rest 2 to 9 seconds and then patrol anew.
                if (canMoveNext == false)
                {
                    if (owner is WorkerActor)
                    {
                        isPathEnd = true;
                        canCreateRandom = false;
                    }
                    else
                    {
                        canCreateRandom = true;
                    }

                    owner.patrolRestTime = Random.Range(2, 10);

                    AnimationController.Play(owner, EAnimNames.idle01, true, true, true);
                    return;
                }
            }

            // Restarts the walk clip if the clip at index 2 of aniNameArray isn't playing.
            if (owner.animation.IsPlaying(data.aniNameArray[2]) == false)
            {
                AnimationController.Play(owner, EAnimNames.walk, true, false, true);
            }

            if (owner.hasRigidbody)
            {
                owner.UpdateTransformForRigidbody(dir);
            }
            else
            {
                owner.UpdateTransform(dir);
            }
        }

        public override void Exit()
        {
            owner.ignoreUpdateExt = false;
            data.runSpeed = runSpeed;

            if(owner.newBoundIndex != -1)
            {
                RandomPatrolMgr.instance.LeavePC(owner.newBoundIndex);
            }
        }
    }

    /// <summary>
    /// Plays the stun clip and disables skills. Without parentTrans it returns to Idle once
    /// endTime, which Reset does not touch, drops below 0. With parentTrans, the actor rides that
    /// transform and Destroyer handles the release.
    /// </summary>
    public class StunState : State<BaseActor>
    {
        public BaseActor owner;

        public Transform parentTrans;
        public float endTime;
        GameObject effObj;

        public StunState(BaseActor o) { owner = o; }
        public override void Reset()
        {
            parentTrans = null;
            effObj = null;
        }

        public override void Enter()
        {
            owner.ignoreUpdateExt = true;
            if(owner.skillController != null)
                owner.skillController.SetEnabled(false);
            AnimationController.Play(owner, EAnimNames.stun, true, !owner.animation.isPlaying, true);

            if (parentTrans != null)
            {
                owner.transform.parent = parentTrans;
                owner.transform.localPosition = Vector3.zero;
                owner.StartCoroutine(Destroyer(parentTrans));
            }
        }

        public override void Update()
        {
            endTime -= Time.deltaTime;
            if (endTime < 0 && parentTrans == null)
                owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Idle));

        }

        public override void Exit()
        {
            owner.ignoreUpdateExt = false;
            if(owner.skillController != null)
                owner.skillController.SetEnabled(true);
        }
        /// <summary>
        /// After 3.3 s it detaches the actor, retrying each frame, and destroys the root object of
        /// the parent. It then sets the height to 0.5, restores skills, physics and
        /// ignoreUpdateExt, and removes the stun effect. The owner needs a Rigidbody here.
        /// </summary>
        IEnumerator Destroyer(Transform _parentTrans)
        {
            owner.ignoreUpdateExt = true;
			owner.rigidbody.isKinematic = true;

            effObj = owner.SpawnEffectEx("Prefab/fx_pc_sturn_001", owner.transform, Vector3.up * 3f, Quaternion.Euler(270f, 0, 0));

			if(owner.skillController != null)
                owner.skillController.SetEnabled(false);
			yield return new WaitForSeconds(3.3f);

            while (owner .transform.parent != null)
            {
                owner.transform.parent = null;
                yield return new WaitForEndOfFrame();
            }
            
            if (owner.transform.parent == null)
            {
                DestroyImmediate(_parentTrans.root.gameObject);
            }
            Vector3 adjustPos = owner.transform.position;
            adjustPos.y = 0.5f;
            owner.transform.position = adjustPos;

            if (owner.skillController != null)
                owner.skillController.SetEnabled(true);

            if (effObj != null)
                Destroy(effObj);
            owner.rigidbody.isKinematic = false;

            owner.ignoreUpdateExt = false;
        }
    }

    /// <summary>
    /// Idles with skills disabled while this state is active.
    /// </summary>
    public class DefaultState : State<BaseActor>
    {
        public BaseActor owner;
        public DefaultState(BaseActor o) { owner = o; }
        public override void Enter()
        {
            AnimationController.Play(owner, EAnimNames.idle01, true, !owner.animation.isPlaying, true);
            if(owner.skillController != null)
                owner.skillController.SetEnabled(false);
        }

        public override void Exit()
        {
            if (owner.skillController != null)
                owner.skillController.SetEnabled(true);
        }
    }


    /// <summary>
    /// Stops all animation, plays idle, and clears the state machine's global state.
    /// </summary>
    public class EndGameState : State<BaseActor>
    {
        public BaseActor owner;

        public EndGameState(BaseActor owner)
        {
            this.owner = owner;
        }

        public override void Enter()
        {
            owner.animation.Stop();
            AnimationController.Play(owner, EAnimNames.idle01, true, true, true);
            owner.StateMachine.globalState = null;
        }
    }
}
