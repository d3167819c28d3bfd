/*
 * Drives a worker character as a finite state machine: `Init` registers one state object per
 * `EActorState` slot, and each state's `Enter`/`Update`/`Exit` moves the worker between idling,
 * patrolling, digging under to a job, working, teleporting and being discharged. Jobs arrive
 * through `AddWork` into `workList`, whose head entry is the current job. The patrol state sees a
 * job and switches to `WorkerMoveToTarget`, which burrows the worker next to the target and hands
 * over to `WorkState`; that state plays tool animations until the target's farm state changes or
 * it disappears. The `isStandBy` flag and `workList` are shared by all states, and the
 * `Is...AbleState` checks read them to decide whether the worker can be picked, clicked, called or
 * given work. Most state changes that touch `isStandBy` are followed by
 * `LandWorkerMgr.RefreshWorkerCount` so the manager's tally follows the flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The nested state classes are built with this actor as `owner` and reach back into its public
/// fields (`workList`, tool objects, destination vectors) rather than keeping copies of their own.
/// </summary>
public class WorkerActor : BaseActor
{
	public int currentWork;
	/// <summary>
	/// Job queue: `AddWork` appends, and `WorkerPatrolState`, `WorkerMoveToTarget` and `WorkState`
	/// always read and remove index 0, so the order of addition is the order of work.
	/// </summary>
	public List<WorkInfo>	workList = new List<WorkInfo>();
	
	/// <summary>
	/// Each time a tool is made current, its rotation is copied from this bone's rotation.
	/// </summary>
	public Transform weaponBone;
	public GameObject hammerObj;
	public GameObject pitchforkObj;
	public GameObject wateringpotObj;
	public GameObject pickaxObj;
	/// <summary>
	/// Set by `WorkState.SetToolObj` and `WorkState.Enter` while working, and set back to null in
	/// `WorkState.Exit`.
	/// </summary>
	public GameObject currentToolObj;
	public GameObject cutaxeObj;
	public GameObject fishingrodObj;
	
	/// <summary>
	/// Set to true when the Idle, Stretch, CallUp, Other or Patrol states are entered, and to false
	/// by `WorkerMoveToTarget` and `Discharge`; the click, call and work checks below all need it
	/// to be true.
	/// </summary>
	public bool isStandBy;

	/// <summary>
	/// Read only by `MoveToPointState`, together with `AddMovePosition`, which is added to it as an
	/// offset before the collision search.
	/// </summary>
	public Vector3 DestinationPosition;		//목적지
	public Vector3 AddMovePosition;

	/// <summary>
	/// Only `Farming` is tested by name (in `WorkerPatrolState`), and only `Building` is tested by
	/// name (in `WorkState.Enter`) to choose the hammer path.
	/// </summary>
	public enum EWorkType { None, Farming, Building, }

	/// <summary>
	/// A value type, so `List.Remove(workInfo)` matches on field equality and removes the first
	/// entry with the same object and type, and a change to a copy has to be written back into
	/// `workList[0]` (as `WorkState.Update` does).
	/// </summary>
	public struct WorkInfo
	{
		public GameObject		obj;
		public EWorkType		type;
		
		public WorkInfo(GameObject _obj, EWorkType _type)
		{
			obj = _obj;
			type = _type;
		}
	}

	/// <summary>
	/// True only while the current state is Idle, Patrol or CallUp; unlike the checks below, it
	/// ignores `isStandBy` and the job queue.
	/// </summary>
	public bool IsPickAbleState()
	{
		if(StateMachine.currentState is WorkerIdleState
			|| StateMachine.currentState is WorkerPatrolState
			|| StateMachine.currentState is CallUpState
		)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Needs standby, an empty job queue, and one of the Idle, Patrol, PickUp or CallUp states;
	/// `Count &lt;= 0` is simply the empty case.
	/// </summary>
	public bool IsClickAbleState()
	{
		if(isStandBy && workList.Count <= 0)
		{
			if( StateMachine.currentState is WorkerIdleState
				|| StateMachine.currentState is WorkerPatrolState
				|| StateMachine.currentState is PickUpState
				|| StateMachine.currentState is CallUpState
			)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Same gate as clicking, but with Other and Stretch states in place of CallUp, and with a
	/// further rule: the manager must not already list this worker as waiting.
	/// </summary>
	public bool IsCallAbleState()
	{
		if(isStandBy && workList.Count <= 0)
		{
			if( StateMachine.currentState is WorkerIdleState
				|| StateMachine.currentState is WorkerPatrolState
				|| StateMachine.currentState is PickUpState
				|| StateMachine.currentState is OtherState
				|| StateMachine.currentState is StretchState
			)
			{
				if(!ManagerBase<LandWorkerMgr>.instance.HasWaiting(this))
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// The widest of the checks: any of nine states qualifies once the worker is on standby with no
	/// queued jobs.
	/// </summary>
	public bool IsWorkAbleState()
	{
		if(isStandBy && workList.Count <= 0)
		{
			if(StateMachine.currentState is JumpingState
				|| StateMachine.currentState is StretchState
				|| StateMachine.currentState is CallUpState
				|| StateMachine.currentState is WorkerIdleState
				|| StateMachine.currentState is OtherState
				|| StateMachine.currentState is MoveToPointState
				|| StateMachine.currentState is PickUpState
				|| StateMachine.currentState is WorkerPatrolState
				|| StateMachine.currentState is TeleportState
			){
				return true;
			}
		}
		return false;
	}


	/// <summary>
	/// Only stores the two vectors; nothing moves until the state machine is switched to
	/// `MoveToPointState`, which reads them during its first `GoDestination`.
	/// </summary>
	public void MoveToPoint(Vector3 _DestinationPosition, Vector3 _AddMovePosition)
	{
		DestinationPosition = _DestinationPosition;
		AddMovePosition = _AddMovePosition;
	}

	/// <summary>
	/// A null target is ignored; the same object may be queued more than once, since nothing checks
	/// for duplicates.
	/// </summary>
	public void AddWork(GameObject obj, EWorkType type)
	{
		if(obj != null)
		{
			workList.Add(new WorkInfo(obj, type));
		}
	}

	/// <summary>
	/// The base `Init` has to run first, because the `States` array and `StateMachine` used below
	/// come from it; each slot is then filled with a worker-specific state bound to this actor.
	/// </summary>
	public override void Init(PawnBaseData data, GUIControllerBase guiPage)
	{
		base.Init(data, guiPage);

		States[(int)EActorState.Idle] = new WorkerIdleState(this);
		States[(int)EActorState.build0] = new WorkState(this);
		States[(int)EActorState.Patrol] = new WorkerPatrolState(this);
		States[(int)EActorState.Other] = new OtherState(this);
		States[(int)EActorState.Stretch] = new StretchState(this);
		States[(int)EActorState.MoveToTarget] = new WorkerMoveToTarget(this);
		States[(int)EActorState.FastBuild] = new FastWorkState(this);
		States[(int)EActorState.Teleport] = new TeleportState(this);
		States[(int)EActorState.Discharge] = new Discharge(this);
		States[(int)EActorState.PickUp] = new PickUpState(this);
		States[(int)EActorState.CallUp] = new CallUpState(this);
		States[(int)EActorState.MoveToPoint] = new MoveToPointState(this);

		// Starts in Idle, which sets standby and refreshes the manager's count on entry.
		StateMachine.ChangeState(GetNewState(EActorState.Idle));
	}

	private void OnDestroy()
	{
	}

	/// <summary>
	/// Plays the jump clip once and then hands over to Stretch; it lives only by time, so it ends
	/// whatever happens around it.
	/// </summary>
	public class JumpingState : State<BaseActor>{
		public WorkerActor owner;
		protected float animLength;

		public JumpingState(WorkerActor owner){
			this.owner = owner;
		}

		/// <summary>
		/// Stops whatever clip is playing so the jump starts cleanly instead of blending from the
		/// previous pose.
		/// </summary>
		public override void Enter (){
			if(owner.animation.isPlaying)
				owner.animation.Stop();
			AnimationController.Play(owner, EAnimNames.jump, false, false, true);
			animLength = AnimationController.GetAnimLength(owner, EAnimNames.jump);
		}

		/// <summary>
		/// `animLength` is counted down by frame time; once it is below zero, the switch to Stretch
		/// happens on that frame.
		/// </summary>
		public override void Update (){
			animLength -= Time.deltaTime;
			if(animLength < 0) owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Stretch));
		}
	}


	/// <summary>
	/// Plays the stretch clip, marks the worker as on standby, and moves on to Patrol when the
	/// clip's length has run out.
	/// </summary>
	public class StretchState : State<BaseActor>{
		public WorkerActor owner;
		protected float animLength;

		public StretchState(WorkerActor owner){
			this.owner = owner;
		}

		public override void Enter (){
			AnimationController.Play(owner, EAnimNames.stretch, false, false, true);
			animLength = AnimationController.GetAnimLength(owner, EAnimNames.stretch);

			owner.isStandBy = true;
			ManagerBase<LandWorkerMgr>.instance.RefreshWorkerCount();
		}

		public override void Update (){
			animLength -= Time.deltaTime;
			if(animLength < 0) owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Patrol));
		}
	}

	/// <summary>
	/// Waiting pose after arriving through `MoveToPointState`: the worker turns to a fixed yaw and
	/// waits for a job, and after `DelayTime` seconds it teleports away.
	/// </summary>
	public class CallUpState : State<BaseActor>{
		public float SpendTime;
		public float DelayTime;
		public WorkerActor owner;
		private Quaternion targetRotation;	//팬이 목표지점 이동 후 바라보는 곳
		private float rotSpeed = 2.5f;	//이동 후 카메라 방향 돌아보는 속도
		public CallUpState(WorkerActor owner){
			this.owner = owner;
		}

		public override void Enter (){
			// Keeps the current pitch and roll and replaces only the yaw with 45 degrees.
			targetRotation	= Quaternion.Euler(owner.transform.rotation.eulerAngles.x, 45.0f, owner.transform.rotation.eulerAngles.z);
			AnimationController.Play(owner, EAnimNames.idle01, true, false, true);
			// `SpendTime` records when the wait began; `Update` compares it against `Time.time`
			// instead of counting down.
			SpendTime = Time.time;
			DelayTime = 5.0f;
			owner.isStandBy = true;
			ManagerBase<LandWorkerMgr>.instance.RefreshWorkerCount();
		}
		/// <summary>
		/// Order matters: a queued job wins over the timeout, and the turning code runs only on
		/// frames where neither has fired, because each branch returns.
		/// </summary>
		public override void Update (){
			if(owner.workList.Count > 0)
			{
				owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Patrol));
				return;
			}
			else if( Time.time - SpendTime > DelayTime)
			{
				owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Teleport));
				return;
			}
			
			
			if(owner.transform.rotation != targetRotation)
			{
				// The blend factor is `deltaTime * 2.5`; at 60 frames per second that is about
				// 0.042, so each frame closes roughly 4% of the remaining angle and the turn eases
				// out rather than ending at a set time.
				owner.transform.rotation = Quaternion.Lerp (owner.transform.rotation, targetRotation, Time.deltaTime * rotSpeed);
			}
		}
		/// <summary>
		/// Clears the patrol rest timer and the path so the next patrol starts with no leftover
		/// wait and a new path.
		/// </summary>
		public override void Exit ()
		{
			base.Exit();
			owner.patrolRestTime = 0.0f;
			owner.nodeList = null;
		}
	}

	/// <summary>
	/// Plays the looping idle clip and waits until a path exists; it has no timer of its own.
	/// </summary>
	public class WorkerIdleState : State<BaseActor>{
		public WorkerActor owner;

		public WorkerIdleState(WorkerActor owner){
			this.owner = owner;
		}

		public override void Enter (){
			AnimationController.Play(owner, EAnimNames.idle01, true, false, true);
			owner.isStandBy = true;
			ManagerBase<LandWorkerMgr>.instance.RefreshWorkerCount();
		}

		/// <summary>
		/// Leaves for Patrol only once `nodeList` holds at least one node; a null or empty list
		/// keeps the worker idle.
		/// </summary>
		public override void Update (){
			if(owner.nodeList != null && owner.nodeList.Length > 0)
			{
				owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Patrol));
				return;
			}
		}
	}
	/// <summary>
	/// Plays the `other` clip, turns toward the fixed yaw, and in the Main scene attaches the
	/// worker control page to this worker; when the clip's length has run out it goes back to
	/// Patrol.
	/// </summary>
	public class OtherState : State<BaseActor>
	{
		public WorkerActor owner;
		private float animLength;
		private Quaternion targetRotation;	//팬이 목표지점 이동 후 바라보는 곳
		private float rotSpeed = 2.5f;	//이동 후 카메라 방향 돌아보는 속도

		public OtherState(WorkerActor owner){
			this.owner = owner;
		}
		
		public override void Enter (){
			
			Debug.LogWarning("OtherState");
			
			targetRotation	= Quaternion.Euler(owner.transform.rotation.eulerAngles.x, 45.0f, owner.transform.rotation.eulerAngles.z);
			AnimationController.Play(owner, EAnimNames.other, true, true, true);
			animLength = AnimationController.GetAnimLength(owner, EAnimNames.other);
			// A single `wcPage` on `LandMgr` is shared by all workers: it is created the first
			// time and re-pointed at this worker after that, then rebuilt for this worker in both
			// cases.
			if (GlobalSceneController.instance.currentScene == SceneType.Main)
			{
				if(ManagerBase<LandMgr>.instance.wcPage == null)
				{
					ManagerBase<LandMgr>.instance.wcPage = ManagerBase<GUIControlMgr>.instance.AddAttachObj("UI_Prefab/WorkerControllPage", owner, ATTACHTYPE.BuildControll) as WorkerControllPage;
				}
				else
				{
					ManagerBase<LandMgr>.instance.wcPage.SetAttachObj(owner);
				}
				ManagerBase<LandMgr>.instance.wcPage.CreateWorkerControllPage(owner);
			}

			owner.isStandBy = true;
			ManagerBase<LandWorkerMgr>.instance.RefreshWorkerCount();
		}
		
		/// <summary>
		/// Turning still runs on the frame the state changes, because there is no return after
		/// `ChangeState`.
		/// </summary>
		public override void Update (){
			animLength -= Time.deltaTime;
			if(animLength < 0){
				owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Patrol));
			}
			
			if(owner.transform.rotation != targetRotation)
			{
				owner.transform.rotation = Quaternion.Lerp (owner.transform.rotation, targetRotation, Time.deltaTime * rotSpeed);
			}
		}
		/// <summary>
		/// Stops the `other` clip explicitly, since it was started looping and would otherwise keep
		/// playing into the next state.
		/// </summary>
		public override void Exit ()
		{
			base.Exit();
			AnimationController.Stop(owner, EAnimNames.other);
		}
	}



	/// <summary>
	/// Digs the worker down, places it near `DestinationPosition`, and digs it back up, then
	/// switches to CallUp; `bMoved` tells the two phases apart.
	/// </summary>
	public class MoveToPointState : State<BaseActor>{
		public WorkerActor owner;
		private float animLength;
		private bool bMoved;

		public MoveToPointState(WorkerActor owner){
			this.owner = owner;
		}

		/// <summary>
		/// The dig effect depends on the runtime type of `pawnBaseData`; the dragon type has no
		/// effect at this point, and any type not listed gets none.
		/// </summary>
		public override void Enter (){
			AnimationController.Play(owner, EAnimNames.goIn, false, true, true);
			animLength = AnimationController.GetAnimLength(owner, EAnimNames.goIn);

			if(owner.pawnBaseData is WukaData)
			{
				owner.SpawnEffectEx("Prefab/fx_workman_dig_001", owner.transform, Vector3.zero, "fx_workman_digin_001");
			}
			else if(owner.pawnBaseData is WorkerDragonData)
			{
			}
			else if(owner.pawnBaseData is BeaverData)
			{
				// The beaver effect is delayed until 0.15 s before the dig-in clip ends; for
				// example, a 1.0 s clip spawns the effect after 0.85 s.
				owner.StartCoroutine(DelayedBeaverFunc(animLength - 0.15f));
			}
			else if(owner.pawnBaseData is HukaData)
			{
				owner.SpawnEffectEx("Prefab/fx_workman_3_dig_001", owner.transform.position, Quaternion.Euler(270, 0, 0));
			}
			else if(owner.pawnBaseData is WinderData)
			{
				owner.SpawnEffectEx("Prefab/fx_workman_3_dig_001", owner.transform.position, Quaternion.Euler(270, 0, 0));
			}
			else if(owner.pawnBaseData is CatData)
			{
				owner.SpawnEffectEx("Prefab/fx_workman_3_dig_001", owner.transform.position, Quaternion.Euler(270, 0, 0));
			}

			// Reset on every entry so a reused state instance always begins with the dig-in phase.
			bMoved = false;
		}

		/// <summary>
		/// The first time the timer runs out, `GoDestination` relocates the worker and reloads the
		/// timer with the dig-out length; the second time, the state switches to CallUp.
		/// </summary>
		public override void Update (){
			animLength -= Time.deltaTime;
			if(animLength < 0)
			{
				if(bMoved == false)
				{
					GoDestination();
				}
				else
				{
					owner.StateMachine.ChangeState(owner.GetNewState(EActorState.CallUp));
				}
			}
		}

		/// <summary>
		/// Teleports to a position that is not blocked, faces the requested destination on the
		/// horizontal plane, plays the dig-out clip with effects for each type, and then marks the
		/// move as done.
		/// </summary>
		private void GoDestination(){

			Vector3 finalPos = ValidPosition(owner.DestinationPosition, owner.AddMovePosition);
			
			owner.gameObject.transform.position = finalPos;
			// The direction from the final spot toward `DestinationPosition` is applied, then the
			// next line zeroes its Y so the worker stays upright; if the two points coincide,
			// forward becomes a zero vector.
			owner.gameObject.transform.forward = owner.DestinationPosition - finalPos;
			owner.gameObject.transform.forward = new Vector3(owner.gameObject.transform.forward.x, 0.0f, owner.gameObject.transform.forward.z);
			AnimationController.Play(owner, EAnimNames.goOut, false, true, true);

			if(owner.pawnBaseData is HukaData)
			{
				owner.SpawnEffectEx("Prefab/fx_workman_3_dig_001", owner.transform.position, Quaternion.Euler(270, 0, 0));
			}
			else if(owner.pawnBaseData is WinderData)
			{
				owner.SpawnEffectEx("Prefab/fx_workman_3_dig_001", owner.transform.position, Quaternion.Euler(270, 0, 0));
			}
			else if(owner.pawnBaseData is CatData)
			{
				owner.SpawnEffectEx("Prefab/fx_workman_3_dig_001", owner.transform.position, Quaternion.Euler(270, 0, 0));
			}
			
			
			animLength = AnimationController.GetAnimLength(owner, EAnimNames.goOut);
			if(owner.pawnBaseData is WukaData)
			{
				owner.SpawnEffectEx("Prefab/fx_workman_dig_001", owner.transform, Vector3.zero, "fx_workman_digout_001");
			}
			else if(owner.pawnBaseData is BeaverData)
			{
				owner.SpawnEffectEx("Prefab/fx_workman_1_dig_001", owner.transform, Vector3.zero);
			}
			else if(owner.pawnBaseData is WorkerDragonData)
			{
				Transform findTrs = owner.myTrans.FindChild("digin_mesh");
				if(findTrs != null)
				{
					findTrs.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 0.0f);
				}
				findTrs = owner.myTrans.FindChild("digin_particle");
				if(findTrs != null)
				{
					findTrs.particleEmitter.maxEmission = 0.0f;
				}
			}
			
			bMoved = true;
		}

		/// <summary>
		/// Tests up to three candidate spots against `LandMgr.IsCollide`: offsets from `StartPos +
		/// AddMovePosition` of (0,0,0), then (2,0,0) after i=1, then (2,0,-4) after i=2 (x is kept
		/// when z changes). The offset worked out when i reaches 3 is never checked, because the
		/// loop exits first.
		/// </summary>
		private Vector3 ValidPosition(Vector3 StartPos, Vector3 AddMovePosition)
		{
			Vector3 finalPos = Vector3.zero;
			for(int i = 0; i < 3; )
			{
				Vector3 checkPos = StartPos + AddMovePosition + finalPos;
				
				if(ManagerBase<LandMgr>.instance.IsCollide(checkPos, false) == false)
				{
					Vector3 startPos = checkPos;
					startPos.y += 5.0f;
					Vector3 endPos		= startPos;
					endPos.y -= 20.0f;
					
					// Returns the same point as `checkPos`, the first candidate that is not
					// blocked.
					return (StartPos + AddMovePosition + finalPos);
				}
				
				i++;
				float addSize = 0.0f;
				if(i%2 == 0)
				{
					addSize = -1.0f * i;
				}
				else
				{
					addSize = 1.0f * i;
				}
				
				if(i%4 < 2)
				{
					finalPos.x = addSize * 2.0f;
				}
				else
				{
					finalPos.z = addSize * 2.0f;
				}
			}
			
			// When all three candidates collide, the worker lands on `StartPos` itself, without
			// `AddMovePosition`.
			return StartPos;
		}

		/// <summary>
		/// For the dragon type, the particle energies are zeroed and the skidmark material is made
		/// fully transparent, so the burrow visuals stop when the state is left.
		/// </summary>
		public override void Exit ()
		{
			base.Exit();
			if(owner.pawnBaseData is WorkerDragonData)
			{
				Transform findTrs = owner.myTrans.FindChild("Particle System");
				if(findTrs != null)
				{
					findTrs.particleEmitter.minEnergy = 0.0f;
					findTrs.particleEmitter.maxEnergy = 0.0f;
				}
				findTrs = owner.myTrans.FindChild("fx_workman_skidmark_001");
				if(findTrs != null)
				{
					findTrs.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 0.0f);
				}
			}
		}
		/// <summary>
		/// Runs on the owner's `MonoBehaviour`, so it continues after this state is left and spawns
		/// the effect regardless of the current state.
		/// </summary>
		IEnumerator DelayedBeaverFunc(float delayTime)
		{
			yield return new WaitForSeconds(delayTime);
			owner.SpawnEffectEx("Prefab/fx_workman_1_dig_001", owner.transform, Vector3.zero);
		}
	}

	/// <summary>
	/// Held state while the player drags the worker: it plays the run loop, stops camera movement
	/// by input, and turns toward the fixed yaw until the mouse is released.
	/// </summary>
	public class PickUpState : State<BaseActor>
	{
		public WorkerActor owner;
		private float animLength;
		public CameraController camCtlr = null;
		private Quaternion targetRotation;	//팬이 목표지점 이동 후 바라보는 곳
		private float rotSpeed = 2.5f;	//이동 후 카메라 방향 돌아보는 속도
		
		public PickUpState(WorkerActor owner){
			this.owner = owner;
		}
		
		public override void Enter (){
			Debug.LogWarning("PickUpState");
			
			targetRotation	= Quaternion.Euler(owner.transform.rotation.eulerAngles.x, 45.0f, owner.transform.rotation.eulerAngles.z);
			// Looked up on each entry; when no `CameraController` exists, camera locking is
			// skipped both here and in `Exit`.
			camCtlr = FindObjectOfType(typeof(CameraController)) as CameraController;
			AnimationController.Play(owner, EAnimNames.run, true, true, true);

			if(camCtlr != null)
			{
				camCtlr.isMoveInput = false;	//카메라 이동 막기
			}
		}
		
		/// <summary>
		/// On release, the switch to Idle happens first, so `Exit` gives camera input back before
		/// `PickController` is invalidated and updated on the same frame.
		/// </summary>
		public override void Update (){
			if(Input.GetKeyUp(KeyCode.None) || Input.GetKeyUp(KeyCode.Mouse0) )
			{
				owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Idle));
				ManagerBase<PickController>.instance.Invalidate();
				ManagerBase<PickController>.instance.Update();
				return;
			}
			else if(owner.StateMachine.currentState is PickUpState)	//이벤트가 IDLE로 전환된 경우 체크
			{
				if(owner.transform.rotation != targetRotation)
				{
					owner.transform.rotation = Quaternion.Lerp (owner.transform.rotation, targetRotation, Time.deltaTime * rotSpeed);
				}
			}
		}

		/// <summary>
		/// Edge panning with a 50-pixel border: for example, a mouse at (10, 10) adds (+1,-1) from
		/// x and (+1,+1) from y, giving (2, 0), which is normalised to (1, 0) and moved by
		/// `deltaTime * 20` units in world space.
		/// </summary>
		void CamPanning()
		{
			Vector2 camPanning = (Vector2)Input.mousePosition;
			int ptrX = 0;
			int ptrZ = 0;

			if(0 < camPanning.x && camPanning.x < 50)
			{
				ptrX += +1;
				ptrZ += -1;

			}
			else if(Screen.width-50 < camPanning.x && camPanning.x < Screen.width)
			{
				ptrX += -1;
				ptrZ += +1;
			}
			
			if(0 < camPanning.y && camPanning.y < 50)
			{
				ptrZ += +1;
				ptrX += +1;
			}
			else if(Screen.height-50 < camPanning.y && camPanning.y < Screen.height)
			{
				ptrZ += -1;
				ptrX += -1;
			}

			Vector3 tempVec = new Vector3(ptrX, 0, ptrZ);
			tempVec.Normalize();
			tempVec *= Time.deltaTime*20.0f;
			Camera.mainCamera.transform.Translate(tempVec, Space.World);
		}

		/// <summary>
		/// Gives camera movement by input back, and stops the looping run clip that `Enter`
		/// started.
		/// </summary>
		public override void Exit ()
		{
			base.Exit();
			AnimationController.Stop(owner, EAnimNames.run);
			if(camCtlr != null)
			{
				camCtlr.isMoveInput = true;	//카메라 다시 이동
			}
		}


	}

	/// <summary>
	/// Digs down where the worker stands, resurfaces beside the head job's object, and then
	/// switches to the work state (`build0` slot).
	/// </summary>
	public class WorkerMoveToTarget : State<BaseActor>
	{
		public WorkerActor owner;
		public WorkInfo workInfo;
		private float animLength;
		
		/// <summary>
		/// Phases of this state: `Order_Move` is the dig-in before relocating, and `Order_Build` is
		/// the dig-out before work begins.
		/// </summary>
		enum OrderList{
			Order_Move,
			Order_Build,
		}
		OrderList order;
		
		public WorkerMoveToTarget(WorkerActor owner){
			this.owner = owner;
			order = OrderList.Order_Move;
		}
		
		/// <summary>
		/// Puts the phase back to `Order_Move`, as the constructor does, so a reused instance
		/// starts from the dig-in.
		/// </summary>
		public override void Reset (){
			order = OrderList.Order_Move;
		}
		
		/// <summary>
		/// Marks the worker as busy as soon as it starts digging, so the click, call and work
		/// checks fail from this point on.
		/// </summary>
		public override void Enter (){
			
			
			AnimationController.Play(owner, EAnimNames.goIn, false, true, true);
			animLength = AnimationController.GetAnimLength(owner, EAnimNames.goIn);
			if(owner.pawnBaseData is WukaData)
			{
				owner.SpawnEffectEx("Prefab/fx_workman_dig_001", owner.transform, Vector3.zero, "fx_workman_digin_001");
			}
			else if(owner.pawnBaseData is WorkerDragonData)
			{
			}
			else if(owner.pawnBaseData is BeaverData)
			{
				owner.StartCoroutine(DelayedBeaverFunc(animLength - 0.15f));
			}
			else if(owner.pawnBaseData is HukaData)
			{
				owner.SpawnEffectEx("Prefab/fx_workman_3_dig_001", owner.transform.position, Quaternion.Euler(270, 0, 0));
			}
			else if(owner.pawnBaseData is WinderData)
			{
				owner.SpawnEffectEx("Prefab/fx_workman_3_dig_001", owner.transform.position, Quaternion.Euler(270, 0, 0));
			}
			else if(owner.pawnBaseData is CatData)
			{
				owner.SpawnEffectEx("Prefab/fx_workman_3_dig_001", owner.transform.position, Quaternion.Euler(270, 0, 0));
			}
			owner.isStandBy = false;
			ManagerBase<LandWorkerMgr>.instance.RefreshWorkerCount();
		}
		
		/// <summary>
		/// Each time the timer runs out, the next step is taken: in the move phase it relocates and
		/// reloads the timer, and in the build phase it switches to `WorkState`.
		/// </summary>
		public override void Update (){

			animLength -= Time.deltaTime;
			if(animLength < 0){
				if(order == OrderList.Order_Move)
					GoDestination();
				else if(order == OrderList.Order_Build)
					owner.StateMachine.ChangeState(owner.GetNewState(EActorState.build0));
			}
		}
		

		
		/// <summary>
		/// Needs `workList` to be non-empty. A destroyed head target is dropped and the worker goes
		/// back to Patrol; otherwise it is placed at an offset from the target and faces it.
		/// </summary>
		private void GoDestination()
		{
			if(owner.workList[0].obj == null)
			{
				owner.workList.Remove(owner.workList[0]);
				owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Patrol));
				return;
			}
			
			workInfo = owner.workList[0];
			
			Vector3 startPos = workInfo.obj.transform.position;
			WorkFarmInfo workFarm = workInfo.obj.GetComponent<WorkFarmInfo>();
			// A fishing hole puts the worker slightly in front and above (z −0.1, y +0.7); any
			// other target puts it 3 units along +z.
			if(workFarm != null && workFarm.plantInfo.keyString == "fishinghole"){
				
				startPos.z -= 0.1f;
				startPos.y += 0.7f;
			}else{
				startPos.z += 3.0f;
			}
			
			// Objects whose name begins with `DummyUpgradeBig` add another 3 units, which puts the
			// worker 6 units along +z in total.
			if(workInfo.obj.name.StartsWith("DummyUpgradeBig")){
				startPos.z += 3.0f;
			}
			
			owner.gameObject.transform.position = startPos;
			// Facing is computed from the target's position to the new spot, and the next line
			// removes its Y component.
			owner.gameObject.transform.forward = owner.workList[0].obj.transform.position - startPos;
			owner.gameObject.transform.forward = new Vector3(owner.gameObject.transform.forward.x, 0.0f, owner.gameObject.transform.forward.z);
			
			AnimationController.Play(owner, EAnimNames.goOut, false, true, true);
			if(owner.pawnBaseData is HukaData)
			{
				owner.SpawnEffectEx("Prefab/fx_workman_3_dig_001", owner.transform.position, Quaternion.Euler(270, 0, 0));
			}
			else if(owner.pawnBaseData is WinderData)
			{
				owner.SpawnEffectEx("Prefab/fx_workman_3_dig_001", owner.transform.position, Quaternion.Euler(270, 0, 0));
			}
			else if(owner.pawnBaseData is CatData)
			{
				owner.SpawnEffectEx("Prefab/fx_workman_3_dig_001", owner.transform.position, Quaternion.Euler(270, 0, 0));
			}
			animLength = AnimationController.GetAnimLength(owner, EAnimNames.goOut);
			if(owner.pawnBaseData is WukaData)
			{
				owner.SpawnEffectEx("Prefab/fx_workman_dig_001", owner.transform, Vector3.zero, "fx_workman_digout_001");
			}
			else if(owner.pawnBaseData is BeaverData)
			{
				owner.SpawnEffectEx("Prefab/fx_workman_1_dig_001", owner.transform, Vector3.zero);
			}
			
			else if(owner.pawnBaseData is WorkerDragonData)
			{
				Transform findTrs = owner.myTrans.FindChild("digin_mesh");
				if(findTrs != null)
				{
					findTrs.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 0.0f);
				}
				findTrs = owner.myTrans.FindChild("digin_particle");
				if(findTrs != null)
				{
					findTrs.particleEmitter.maxEmission = 0.0f;
				}
			}
			
			// Switches to the build phase; the next time `goOut` has finished playing, `Update`
			// moves on to `WorkState`.
			order = OrderList.Order_Build;
		}
		
		/// <summary>
		/// The dragon clean-up here is the same as in `MoveToPointState.Exit`.
		/// </summary>
		public override void Exit ()
		{
			base.Exit();
			if(owner.pawnBaseData is WorkerDragonData)
			{
				Transform findTrs = owner.myTrans.FindChild("Particle System");
				if(findTrs != null)
				{
					findTrs.particleEmitter.minEnergy = 0.0f;
					findTrs.particleEmitter.maxEnergy = 0.0f;
				}
				findTrs = owner.myTrans.FindChild("fx_workman_skidmark_001");
				if(findTrs != null)
				{
					findTrs.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 0.0f);
				}
			}
		}
		IEnumerator DelayedBeaverFunc(float delayTime)
		{
			yield return new WaitForSeconds(delayTime);
			owner.SpawnEffectEx("Prefab/fx_workman_1_dig_001", owner.transform, Vector3.zero);
		}
	}
	
	/// <summary>
	/// Performs the head job: it picks a tool and animation from the target's components, keeps the
	/// worker placed at the target, and leaves when the target's farm state moves on or the target
	/// is gone. `FastWorkState` reuses it at double animation speed.
	/// </summary>
	public class WorkState : State<BaseActor>
	{
		public WorkerActor owner;
		public WorkInfo workInfo;
		private float showingTime;
		Vector3 savedStartPos;
		Vector3 savedForward;
		private float animChangeTime;
		private bool isBuilding = false;
		private float workStayTime;
		Vector3 workPos;
		private Transform trs;
		
		/// <summary>
		/// Applied to each `AnimationState` started in this class; `FastWorkState` changes it
		/// around `Enter` and `Exit`.
		/// </summary>
		protected float animationSpeed = 1.0f;
		
		/// <summary>
		/// The constructor with no parameters is the one `FastWorkState` implicitly calls, and that
		/// class then sets `owner` itself.
		/// </summary>
		public WorkState()
		{

		}
		
		public WorkState(WorkerActor owner){
			this.owner = owner;
			Reset();

		}
		
		/// <summary>
		/// The constructors call `Reset`; `isBuilding` must start false for the look-at block in
		/// `Update` to run.
		/// </summary>
		public override void Reset (){
			showingTime = 0.5f;
			isBuilding = false;
		}

		/// <summary>
		/// Needs `workList` to be non-empty. A destroyed target is dropped and the worker sent to
		/// Patrol before any other setup, so the later fields are not set on that path.
		/// </summary>
		public override void Enter (){
			trs = null;
			if(owner.workList[0].obj == null)
			{
				owner.workList.Remove(owner.workList[0]);
				owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Patrol));
				return;
			}
			
			workInfo = owner.workList[0];
			
			Vector3 startPos = workInfo.obj.transform.position;
			WorkFarmInfo workFarm = workInfo.obj.GetComponent<WorkFarmInfo>();
			
			// Only targets without a `WorkFarmInfo` are offset 3 units along +z; work farms use
			// the target's own position.
			if(workFarm == null)
			{
				startPos.z += 3.0f;
			}			
			
			//워커의 타입별로 공사해야하나 돌리는 방식을 따른다.
			
			DummyInfo dummyInfo = workInfo.obj.GetComponent<DummyInfo>();
			// Building jobs on a `DummyInfo` target show the hammer and play `build1` straight
			// away; every other case goes through the `FarmInfo` branch.
			if(dummyInfo != null && workInfo.type == EWorkType.Building)
			{
				owner.hammerObj.GetComponent<Renderer>().enabled = true;
				owner.currentToolObj = owner.hammerObj;
				owner.currentToolObj.transform.rotation = owner.weaponBone.rotation;
				
				dummyInfo.isWorker = true;
				AnimationState state;
				state = owner.animation.CrossFadeQueued(owner.pawnBaseData.aniNameArray[(int)EAnimNames.build1], 0.3f, QueueMode.PlayNow);
				state.speed = animationSpeed;
			}else{
				
				
				FarmInfo farmInfo = workInfo.obj.GetComponent<FarmInfo>();
				if(farmInfo != null){
					farmInfo.isWorker = true;
					
					//filter out animal
					if(farmInfo.isAnimal)
					{
						// Animal farms are dropped from the list and the worker returns to patrol.
						owner.workList.Remove(owner.workList[0]);
						owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Patrol));
						return;
					}
					
					AnimationState state;
					// The clip chosen for a `WorkFarmInfo` depends on the prefix of
					// `plantInfo.keyString`: "tree", "fishinghole" or "artifact"; any other key
					// plays no new clip.
					if(farmInfo is WorkFarmInfo){
						if(farmInfo.plantInfo.keyString != null){
							if(farmInfo.plantInfo.keyString.StartsWith("tree"))
							{
								SetToolObj("cutax");
								owner.currentToolObj = owner.pitchforkObj;
								owner.currentToolObj.transform.rotation = owner.weaponBone.rotation;
								
								state = owner.animation.CrossFadeQueued(owner.pawnBaseData.aniNameArray[(int)EAnimNames.cutwood], 0.3f, QueueMode.PlayNow);
								state.speed = animationSpeed;
							}else if(farmInfo.plantInfo.keyString.StartsWith("fishinghole")){
								
								SetToolObj("fishing");
								
								// The fishing sequence queues the worker's start clip and then the
								// loop clip with `CompleteOthers`, while the rod runs its own cast
								// clip followed by its wait clip, so the two stay in step.
								state = owner.animation.CrossFadeQueued(owner.pawnBaseData.aniNameArray[(int)EAnimNames.fishingStart], 0.3f, QueueMode.PlayNow);
								
								owner.fishingrodObj.animation.CrossFadeQueued("building_deco_fishingrod_cast_001", 0.3f, QueueMode.PlayNow);
								owner.fishingrodObj.animation.CrossFadeQueued("building_deco_fishingrod_wait_001", 0.3f, QueueMode.CompleteOthers);
								state = owner.animation.CrossFadeQueued(owner.pawnBaseData.aniNameArray[(int)EAnimNames.fishing], 0.3f, QueueMode.CompleteOthers);
								state.speed = animationSpeed;
							}else if(farmInfo.plantInfo.keyString.StartsWith("artifact")){
								state = owner.animation.CrossFadeQueued(owner.pawnBaseData.aniNameArray[(int)EAnimNames.artifact], 0.3f, QueueMode.PlayNow);
							}
						}else{
							Debug.LogError("farmInfo.plantInfo.keyString is null");
						}
					}else{
						// Plain farms show the pitchfork and turn off the worker's box collider;
						// `Exit` turns the collider back on.
						owner.pitchforkObj.GetComponent<Renderer>().enabled = true;
						owner.GetComponent<BoxCollider>().collider.enabled = false;
						
						SetToolObj("pitch");
						owner.currentToolObj = owner.pitchforkObj;
						owner.currentToolObj.transform.rotation = owner.weaponBone.rotation;
						state = owner.animation.CrossFadeQueued(owner.pawnBaseData.aniNameArray[(int)EAnimNames.farm0], 0.3f, QueueMode.PlayNow);
						state.speed = animationSpeed;
					}
				}else{
					Debug.Log("WorkerActor Enter() : can not find FarmInfo " + (workInfo.obj == null));
				}
				
			}
			
			//set player pos
			owner.gameObject.transform.position = startPos;
			owner.gameObject.transform.forward = owner.workList[0].obj.transform.position - startPos;
			
			workStayTime = 10.0f;
			workPos = new Vector3(workInfo.obj.transform.position.x, workInfo.obj.transform.position.y, workInfo.obj.transform.position.z + 3.0f);

			// The first random building animation is chosen once this 5-second countdown has run
			// out, and again every 5 seconds after that.
			animChangeTime = 5.0f;

			// Clears the path so patrolling after the work starts over.
			owner.nodeList = null;
		}

		/// <summary>
		/// Runs every frame while working: it keeps the worker placed and facing the target until a
		/// building animation is chosen, checks whether the job has ended, and every 5 seconds
		/// picks a new building pose for dummy targets.
		/// </summary>
		public override void Update (){

			
			showingTime -= Time.deltaTime;
			
			// `workInfo` is a struct copy, so it is written back to keep the head of the queue in
			// step with this state.
			owner.workList[0] = workInfo;
			//LookAt
			if(owner.workList[0].obj != null && !isBuilding)
			{
				// `savedForward` and `savedStartPos` keep being updated only until `isBuilding`
				// turns true, and `Exit` restores the worker to them.
				savedForward = owner.gameObject.transform.forward;
				if(owner.workList[0].obj.transform.position - owner.gameObject.transform.position != Vector3.zero)
				{
					owner.gameObject.transform.forward = owner.workList[0].obj.transform.position - owner.gameObject.transform.position;
				}
				
				
				Vector3 startPos = workInfo.obj.transform.position;
				
				
				WorkFarmInfo workFarm = workInfo.obj.GetComponent<WorkFarmInfo>();
				if(workFarm != null && workFarm.plantInfo.keyString == "fishinghole"){
					// Two fishing hole positions, matched exactly, get a fixed yaw; any other
					// fishing hole keeps the look-at direction set above.
					if(startPos.x == 43f && startPos.z == -33f)
					{
						owner.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0,57,0));
					}
					else if(startPos.x == 38f && startPos.z == -48f)
					{
						owner.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0,60.8f,0));
					}
				}else{
					startPos.z += 3.0f;
					owner.gameObject.transform.position = startPos;
				}
				
				savedStartPos = startPos;
			}
			
			//작업 중 작물의 상태가 바뀌었다면 이동 상태로 변경 (물주기상태->수확 준비, 씨뿌리기상태->물주기상태)
			if(workInfo.obj != null)
			{
				FarmInfo farmInfo = workInfo.obj.GetComponent<FarmInfo>();
				if(farmInfo != null)
				{
					// For farms, work goes on only while the plant is in SPROUT or INTERMEDIATE;
					// any other state removes the job and teleports the worker away.
					if(farmInfo.plantsState != FarmBase.EPlantsState.SPROUT && farmInfo.plantsState !=FarmBase.EPlantsState.INTERMEDIATE)
					{
						owner.workList.Remove(owner.workList[0]);
						owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Teleport));
					}
				}
				else
				{
					//dummy info..
					if(workInfo.obj.GetComponent<DummyInfo>()==null){
						owner.workList.Remove(owner.workList[0]);
						owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Patrol));
					}
				}
				
				animChangeTime -= Time.deltaTime;
				// When the timer has run out on a dummy target, a new pose is chosen; on other
				// frames, the worker is snapped to the last chosen pose point (`trs`) if there is
				// one.
				if(workInfo.obj.GetComponent<DummyInfo>()!=null && animChangeTime < 0){//animation random selection in dummy.
					//hide the top stage ~at case of building.
					DummyInfo dummyInfo = workInfo.obj.GetComponent<DummyInfo>();
					// From building phase 2 on, the worker's `shadow_opacity_001` renderer is
					// hidden; `Exit` shows it again.
					if(dummyInfo.buildingPhase > 1)
					{
						Transform findTrs = owner.transform.FindChild("shadow_opacity_001");
						if(findTrs != null && findTrs.renderer != null){
							findTrs.renderer.enabled = false;
						}
					}
					
					//adjust position when changing animation due to accurate Y pos in good loc.
					GameObject tmpgo = null;
					if(dummyInfo.modelRendererList != null){
						// If several renderers of the current phase have "building_stage" in their
						// name, the last one found wins; its parent is searched for pose points.
						foreach(Renderer rd in dummyInfo.modelRendererList[dummyInfo.buildingPhase]){
							if(rd.name.Contains("building_stage")){
								tmpgo = rd.gameObject;
							}
						}
						GameObject stagego = tmpgo.transform.parent.gameObject;
						
						List<Transform> trlist = new List<Transform>(stagego.GetComponentsInChildren<Transform>());
						List<Transform> dummytrlist = new List<Transform>();
						
						foreach(Transform tr in trlist){
							if(tr.name.Contains("_dummy_")){
								dummytrlist.Add(tr);
							}
						}
						
						// Picks one random child whose name contains "_dummy_", and uses the text
						// after its last underscore as the animation key; for example,
						// "stage_dummy_build1" gives "build1".
						Transform destTrans = dummytrlist[Random.Range(0,dummytrlist.Count)].transform;
						int lastidx = destTrans.name.LastIndexOf('_')+1;
						string chooseName = destTrans.name.Substring(lastidx);
						
						PerformBuildingAnim(chooseName, destTrans);
						
						//save best
						trs = destTrans;
					}
					
					// Restarts the 5-second countdown until the next random pose.
					animChangeTime = 5.0f;
				}else{
					//apply adjusted pos
					if(trs != null)
						owner.gameObject.transform.position	= trs.position;
				}
				
			}else{
				owner.workList.Remove(owner.workList[0]);
				owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Teleport));
				return;
			}

		}
		
		/// <summary>
		/// Turns the collider back on, restores the saved position and facing, hides every tool,
		/// and shows the shadow again, so any way of leaving work ends in the same state.
		/// </summary>
		public override void Exit ()
		{
			owner.GetComponent<BoxCollider>().collider.enabled = true;
			
			owner.gameObject.transform.position = savedStartPos;
			owner.gameObject.transform.forward = savedForward;
			
			SetToolObj(string.Empty);
			owner.currentToolObj = null;

			
			Transform findTrs = owner.transform.FindChild("shadow_opacity_001");
			if(findTrs != null && findTrs.renderer != null){
				findTrs.renderer.enabled = true;
			}
		}
		
		
		/// <summary>
		/// Hides all six tool renderers and then shows only the named one; an unknown name, such as
		/// "none" or an empty string, leaves them all hidden and `currentToolObj` unchanged.
		/// </summary>
		public void SetToolObj(string toolName)
		{
			owner.hammerObj.GetComponent<Renderer>().enabled = false;
			owner.wateringpotObj.GetComponent<Renderer>().enabled = false;
			owner.pitchforkObj.GetComponent<Renderer>().enabled = false;
			owner.pickaxObj.GetComponent<Renderer>().enabled = false;
			owner.cutaxeObj.GetComponent<Renderer>().enabled = false;
			owner.fishingrodObj.GetComponentInChildren<Renderer>().enabled = false;
			
			GameObject targetObj = null;
			switch(toolName)
			{
			case "hammer":
				targetObj = owner.hammerObj;
				break;
			case "wateringPot":
				targetObj = owner.wateringpotObj;
				break;
			case "pitch":
				targetObj = owner.pitchforkObj;
				break;
			case "pickax":
				targetObj = owner.pickaxObj;
				break;
			case "cutax":
				targetObj = owner.cutaxeObj;
				break;
			case "fishing":
				targetObj = owner.fishingrodObj;
				break;
			}
			
			if(targetObj != null)
			{
				// The fishing rod's renderer sits on a child object, which is why both the hide
				// step and this line use `GetComponentInChildren`.
				if(toolName == "fishing")
				{
					targetObj.GetComponentInChildren<Renderer>().enabled = true;
				}
				else
				{
					targetObj.GetComponent<Renderer>().enabled = true;

				}
				owner.currentToolObj = targetObj;
				owner.currentToolObj.transform.rotation = owner.weaponBone.rotation;
			}
		}
		
		//animation sink for dummy anim select.
		public void PerformBuildingAnim(string chooseName, Transform targetTrans){
			// Maps the suffix of a pose point's name to a clip and tool; an unknown suffix plays
			// `build0` with a hammer or a pickax chosen at random (`Random.Range(0,2)` gives 0 or
			// 1).
			EAnimNames animName = EAnimNames.build0; 
			switch(chooseName)
			{
			case "build0":
				animName = EAnimNames.build0;
				SetToolObj("pickax");
				break;
			case "build1":
				animName = EAnimNames.build1;
				SetToolObj("hammer");
				break;
			case "build2":
				animName = EAnimNames.build2;
				SetToolObj("hammer");
				break;
			case "product0":
				animName = EAnimNames.product0;
				SetToolObj("none");
				break;
			case "ranch0":
				animName = EAnimNames.ranch0;
				SetToolObj("none");
				break;
			default:
				if(Random.Range(0,2) == 0)
				{
					SetToolObj("hammer");
				}else{
					SetToolObj("pickax");
				}
				
				
				break;
			}
			
			//play anim
			owner.animation[owner.pawnBaseData.aniNameArray[(int)animName]].speed = animationSpeed;
			AnimationController.Play(owner, animName, true, true, true);
			
			if(targetTrans != null)
			{
				// Snaps the worker to the pose point's position and rotation so the clip lines up
				// with the building model.
				owner.transform.position = targetTrans.position;
				owner.transform.rotation = targetTrans.rotation;
			}
			
			// From here on, `Update` stops running its look-at and placement block, and only the
			// pose point keeps the worker in place.
			isBuilding = true;
		}
	}
	
	/// <summary>
	/// Same flow as `WorkState`, at double animation speed.
	/// </summary>
	public class FastWorkState : WorkState{
		public FastWorkState(WorkerActor owner){
			this.owner = owner;
			Reset();
		}
		
		public override void Enter (){
			// Set before `base.Enter` so the clip speeds assigned there pick up 2.0; `Exit` sets
			// it back to 1.0 before the base clean-up.
			animationSpeed = 2.0f;
			base.Enter();
		}
		
		public override void Exit ()
		{
			animationSpeed = 1.0f;
			base.Exit();
		}
	}
	
	/// <summary>
	/// Patrol that also dispatches jobs: a valid head job sends the worker to `MoveToTarget`;
	/// otherwise the base patrol runs, and at the end of a path there is a chance of teleporting
	/// elsewhere.
	/// </summary>
	public class WorkerPatrolState : BaseActor.PatrolState{
		public WorkerActor owner;
		
		public bool isAutoJob = false;
		public GameObject targetBuilding = null;
		
		public WorkerPatrolState(WorkerActor owner) : base(owner){
			this.owner = owner;
			isAutoJob = false;
			targetBuilding = null;
		}
		
		public override void Enter (){
			base.Enter();
			owner.isStandBy = true;
			ManagerBase<LandWorkerMgr>.instance.RefreshWorkerCount();
		}
		
		public void NewAutoJob(){
			owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Teleport));
		}

		public override void Reset ()
		{
			base.Reset ();
			
			isAutoJob = false;
			targetBuilding = null;
		}
		
		/// <summary>
		/// Each frame, the job queue is checked first, because a queued job must take priority over
		/// wandering.
		/// </summary>
		public override void Update (){

			
			if(owner.workList.Count > 0 )
			{
				if(owner.workList[0].obj != null)	//로드 된 작업이 있을 때
				{
					WorkerActor.WorkInfo workInfo = owner.workList[0];
					if(workInfo.type == WorkerActor.EWorkType.Farming)	//밭을 일굴때라면
					{
						FarmInfo farmInfo = workInfo.obj.GetComponent<FarmInfo>();
						// A farming job whose plant has already reached COMPLETE or later is
						// dropped, the worker is taken off the manager's waiting list, and Patrol
						// is entered again.
						if(farmInfo.plantsState >= FarmInfo.EPlantsState.COMPLETE)
						{
							owner.workList.Remove(workInfo);
							owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Patrol));
							ManagerBase<LandWorkerMgr>.instance.RemoveWaitingList(workInfo.obj);
							return;
						}
					}
					
					owner.StateMachine.ChangeState(owner.GetNewState(EActorState.MoveToTarget));
					return;	//자신의 배치 영역에서 해당 물체까지 이동 후 작업
				}
				else
				{
					// A destroyed head target is removed; only one is removed each frame, and
					// patrol goes on below.
					owner.workList.RemoveAt(0);
				}
			}

			if(isPathEnd == true && isAutoJob == false)
			{
				// `Random.Range(0, 10)` returns 0 to 9, so values 0 and 1 give a 20% chance of
				// teleporting at each path end; otherwise a new random path is allowed.
				if(Random.Range(0, 10) < 2)
				{
					NewAutoJob();
					return;
				}
				else
				{
					canCreateRandom = true;
				}
				isPathEnd = false;
			}
			else if(isPathEnd == true && isAutoJob == true && targetBuilding != null)
			{
				StructureController targetController = targetBuilding.GetComponent<StructureController>();
				// The facing vector works out to (0, 0, −mSize.y·0.5), so the worker always looks
				// along −z whatever the building's size, and then plays `build1` once as its rest
				// time.
				owner.gameObject.transform.forward = targetBuilding.transform.position - new Vector3(targetBuilding.transform.position.x, targetBuilding.transform.position.y, targetBuilding.transform.position.z + targetController.mSize.y * 0.5f);
				AnimationController.Play(owner, EAnimNames.build1, false, false, true);
				owner.patrolRestTime = AnimationController.GetAnimLength(owner, EAnimNames.build1);

				isAutoJob = false;
				isPathEnd = false;
				canCreateRandom = true;
			}

			// Runs the inherited patrol movement after the job and path-end handling above.
			base.Update();

			//New Patrol
			if(owner.oldBoundIndex == -1 || owner.newBoundIndex == -1)
			{
					// If either patrol bound index is −1, the worker teleports to get a new area.
					owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Teleport));
			}
		}

	}
	
	/// <summary>
	/// Digs down, picks a random spot in an adjacent patrol area, pops up there, and then returns
	/// to Patrol.
	/// </summary>
	public class TeleportState : State<BaseActor>{
		public WorkerActor owner;
		public Vector3 destinationPosition;
		private float animLength;
		
		public TeleportState(WorkerActor owner){
			this.owner = owner;
		}
		
		public override void Reset (){
		}
		
		/// <summary>
		/// The path is cleared and a new bound and random position are requested; only
		/// `newBoundIndex` is updated here, and `oldBoundIndex` is passed in as it stands.
		/// </summary>
		public override void Enter (){
			owner.nodeList = null;	//패스파인더 초기화
			int newBound = Singleton<RandomPatrolMgr>.instance.GetAdjustBound();
			owner.newBoundIndex = newBound;
			destinationPosition = Singleton<RandomPatrolMgr>.instance.MakeRandomPos(owner.oldBoundIndex, newBound);	//구역에서 잡힌 새로운 랜덤 랜드 위치

			//지하개척으로 인해 랜덤하게 위치가 생성되는 곳이 건물 위일 수도 있다.
			if(ManagerBase<LandMgr>.instance.IsCollide(destinationPosition, true))
			{
				
				// If the random spot collides, a ray is cast down from height 100, and the first
				// hit tagged "build" that has a `StructureController` moves the destination beside
				// that structure.
				Vector3 rayStartPos = new Vector3(destinationPosition.x, 100.0f, destinationPosition.z);
				RaycastHit[] hits = ManagerBase<PickController>.instance.RaycastAll(new Ray(rayStartPos, Vector3.down));
				for(int i=0; i<hits.Length; ++i){
					if(hits[i].collider.gameObject.tag == "build"){
						//가장 가까운 오브젝트에 가서 멈춰서 자기 길이 정도만큼 떨어지도록 처리
						StructureController structureController = hits[i].collider.gameObject.GetComponent<StructureController>();
						if(structureController != null){
							destinationPosition = structureController.transform.position;
							// The worker is placed half the structure's depth plus 0.5 units along
							// +z from its centre, at ground height 0.
							destinationPosition.z += (structureController.mSize.y*0.5f + .5f);
							destinationPosition.y = 0;
							
							//이유는 알 수 없지만 아래와 같이 고유한 이름을 주어 충돌을 피하기로한다.. ~(DungeonBase.BuildingYOffset)
							structureController.gameObject.name = (structureController.gameObject.GetInstanceID().ToString());
							break;
						}
					}
				}
				
				AnimationController.Play(owner, EAnimNames.goIn, false, true, true);
				animLength = AnimationController.GetAnimLength(owner, EAnimNames.goIn);

				if(owner.pawnBaseData is WukaData)
				{
					owner.SpawnEffectEx("Prefab/fx_workman_dig_001", owner.transform, Vector3.zero, "fx_workman_digin_001");
				}
				else if(owner.pawnBaseData is WorkerDragonData)
				{
				}
				else if(owner.pawnBaseData is BeaverData)
				{
					owner.StartCoroutine(DelayedBeaverFunc(animLength - 0.15f));
				}
			}
			else
			{
				AnimationController.Play(owner, EAnimNames.goIn, false, true, true);
				animLength = AnimationController.GetAnimLength(owner, EAnimNames.goIn);
				if(owner.pawnBaseData is WukaData)
				{
					owner.SpawnEffectEx("Prefab/fx_workman_dig_001", owner.transform, Vector3.zero, "fx_workman_digin_001");
				}
				else if(owner.pawnBaseData is WorkerDragonData)
				{
				}
				else if(owner.pawnBaseData is BeaverData)
				{
					owner.StartCoroutine(DelayedBeaverFunc(animLength - 0.15f));
				}
			}
		}
		/// <summary>
		/// When the timer first runs out, `GoDestination` moves the worker and reloads the timer;
		/// the next time it runs out, the position already matches and Patrol is entered. If the
		/// worker already stands on the destination at the start, the first call goes straight to
		/// Patrol.
		/// </summary>
		public override void Update (){
			
			if(animLength < 0 )
			{
				GoDestination();
			}
			else
			{
				animLength -= Time.deltaTime;
			}
		}
		
		private void GoDestination()
		{
			// Exact vector equality is what ends the state, because the position was set to this
			// very vector on the previous pass.
			if(owner.gameObject.transform.position == destinationPosition)
			{
				owner.StateMachine.ChangeState(owner.GetNewState(EActorState.Patrol));
				return;
			}
			owner.gameObject.transform.position = destinationPosition;

			AnimationController.Play(owner, EAnimNames.goOut, false, true, true);
			
			animLength = AnimationController.GetAnimLength(owner, EAnimNames.goOut);
			if(owner.pawnBaseData is WukaData)
			{
				owner.SpawnEffectEx("Prefab/fx_workman_dig_001", owner.transform, Vector3.zero, "fx_workman_digout_001");
			}
			else if(owner.pawnBaseData is BeaverData)
			{
				owner.SpawnEffectEx("Prefab/fx_workman_1_dig_001", owner.transform, Vector3.zero);
			}
			else if(owner.pawnBaseData is WorkerDragonData)
			{
				Transform findTrs = owner.myTrans.FindChild("digin_mesh");
				if(findTrs != null)
				{
					findTrs.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 0.0f);
				}
				findTrs = owner.myTrans.FindChild("digin_particle");
				if(findTrs != null)
				{
					findTrs.particleEmitter.maxEmission = 0.0f;
				}
			}
			else if(owner.pawnBaseData is HukaData)
			{
				owner.SpawnEffectEx("Prefab/fx_workman_3_dig_001", owner.transform.position, Quaternion.Euler(270, 0, 0));
			}
			else if(owner.pawnBaseData is WinderData)
			{
				owner.SpawnEffectEx("Prefab/fx_workman_3_dig_001", owner.transform.position, Quaternion.Euler(270, 0, 0));
			}
			else if(owner.pawnBaseData is CatData)
			{
				owner.SpawnEffectEx("Prefab/fx_workman_3_dig_001", owner.transform.position, Quaternion.Euler(270, 0, 0));
			}
		}

		/// <summary>
		/// The dragon clean-up is the same as in the other burrowing states.
		/// </summary>
		public override void Exit ()
		{
			base.Exit();
			if(owner.pawnBaseData is WorkerDragonData)
			{
				Transform findTrs = owner.myTrans.FindChild("Particle System");
				if(findTrs != null)
				{
					findTrs.particleEmitter.minEnergy = 0.0f;
					findTrs.particleEmitter.maxEnergy = 0.0f;
				}
				findTrs = owner.myTrans.FindChild("fx_workman_skidmark_001");
				if(findTrs != null)
				{
					findTrs.renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 0.0f);
				}
			}
		}
		IEnumerator DelayedBeaverFunc(float delayTime)
		{
			yield return new WaitForSeconds(delayTime);
			owner.SpawnEffectEx("Prefab/fx_workman_1_dig_001", owner.transform, Vector3.zero);
		}
	}
	
	/// <summary>
	/// Leaving animation: it plays the discharge clip with a portal effect, turns fast toward the
	/// fixed yaw, and destroys the worker's `GameObject` once the clip's length has run out.
	/// </summary>
	public class Discharge : State<BaseActor>{
		public WorkerActor owner;
		public Vector3 destinationPosition;
		private float animLength;
		
		private Quaternion targetRotation;	//팬이 목표지점 이동 후 바라보는 곳
		
		public Discharge(WorkerActor owner){
			this.owner = owner;
		}
		
		public override void Reset (){
		}
		
		public override void Enter (){
			AnimationController.Play(owner, EAnimNames.discharge, false, true, true);
			animLength = AnimationController.GetAnimLength(owner, EAnimNames.discharge);
			
			owner.SpawnEffectEx("Prefab/fx_portal_001", owner.transform, Vector3.zero);
			
			targetRotation	= Quaternion.Euler(owner.transform.rotation.eulerAngles.x, 45.0f, owner.transform.rotation.eulerAngles.z);
			
			// Expects a child named `shadow_opacity_001`; its local offset is reset so the shadow
			// sits under the worker during the clip.
			owner.gameObject.transform.FindChild("shadow_opacity_001").localPosition = Vector3.zero;
			
			// Clears standby first, so the manager's refreshed count already leaves out this
			// worker.
			owner.isStandBy = false;
			ManagerBase<LandWorkerMgr>.instance.RefreshWorkerCount();
		}
		public override void Update (){
			
			if(animLength < 0 )
			{
				// `Destroy` is deferred to the end of the frame by Unity, so this branch may run
				// on more than one frame before the object is gone.
				Destroy(owner.gameObject);
			}
			else
			{
				animLength -= Time.deltaTime;
				if(owner.transform.rotation != targetRotation)
				{
					// A factor of `deltaTime * 20` (about 0.33 per frame at 60 fps) makes this
					// turn much faster than the 2.5 used in the other states.
					owner.transform.rotation = Quaternion.Lerp (owner.transform.rotation, targetRotation, Time.deltaTime * 20.0f);
				}
				
			}
		}
	}
}
