/*
 * Base projectile: after InitProjectile, Update flies it each frame either toward a live target
 * (its collider center when it has one) or toward the fixed point TargetPos. Each step is
 * subtracted from maxDistance, and the object is destroyed once that budget runs out. The
 * projectile explodes when it comes within radius of its aim point. A target explosion runs
 * explodeFunc, destroys the object and sends the target an AttackEvent from the owner. A point
 * explosion only runs explodeFunc and spawns the effect. MakeCollision and onCollisionEnter let
 * skills handle trigger hits themselves.
 */
using UnityEngine;

public class ProjectileBaseNew : MonoBehaviour {

	public enum DamageType {
		single = 0,
		all = 1
	}

	public GameObject target = null;	// not necessarily equal to targetCol
	Collider targetCol = null;
	
	public GameObject ownerObject;		// owner object
	
	public float speed;
	public Vector3 direction;
	public int damage;
	
	public enum TraceType
	{
		target = 0,
		direction = 1,
	}

	/// <summary>
	/// Stays direction unless the target overload receives a non-null target.
	/// </summary>
	public TraceType traceType = TraceType.direction;
	
	public float radius = 1f, maxDistance = 100f;

	public EDamageType damageType;
	
	public bool canKnockback = false;
	public float knockbackForce = 0f;
	
	public bool lookTarget = false;

	public string explodeEffectName = string.Empty;

	public System.Action<Collider> onCollisionEnter;	// 碰撞的回调

	public Vector3 TargetPos = new Vector3();// 目标位置

	public delegate void NotifyExplode();
	public NotifyExplode explodeFunc = null;	// 爆炸的回调
	
	public virtual void InitProjectile(float inSpeed, int inDamage, GameObject inTarget, GameObject inOwnerObject) {
		speed = inSpeed;
		damage = inDamage;

		ownerObject = inOwnerObject;
		if(inTarget!=null) {
			target = inTarget;
			targetCol = target.collider;
			// With a null inTarget nothing here sets target, so Update takes the point path toward
			// TargetPos.
			traceType = TraceType.target;
		}
	}
	
	// 没有目标,只有位置，所以只贴图片
	public virtual void InitProjectile(float inSpeed, int inDamage, Vector3 targetPos, GameObject inOwnerObject) {
		speed = inSpeed;
		damage = inDamage;

		ownerObject = inOwnerObject;
		TargetPos = targetPos;
		// traceType is left as it is; this setup only moves through UpdateForPos, which never
		// reads it.
		target = null;
	}
	
	public void EnableKnockback( float force ) {
		this.canKnockback = true;
		this.knockbackForce = force;
	}
	
	public virtual void Update() {
		// Unity's overloaded null check also treats a destroyed target as null, so a projectile
		// whose target dies mid-flight switches to UpdateForPos and heads for TargetPos.
		if (target != null) {
			UpdateForTarget();
		}else {
			UpdateForPos();
		}
	}
	
	public virtual void UpdateForTarget() {
		// 对着目标碰撞盒的范围计算，可以让子弹更真实，实际上直接计算（对着怪物位置）效果也差不多（体型较正常时）
		Vector3 targetPos = targetCol != null ? targetCol.bounds.center : target.transform.position;	
		//每次计算方向，使之可以跟着移动
		if( traceType == TraceType.target && target != null) {
			direction = Vector3.Normalize( targetPos - this.gameObject.transform.position );
		} else if( traceType == TraceType.target && target == null) {
			ExplodeForTarget(null);
			return;
		}
		
		// Example: speed 20 at a deltaTime of 0.05 moves 1 unit and lowers maxDistance from 100 to
		// 99.
		Vector3 moveVec = direction * speed * Time.deltaTime;
		this.gameObject.transform.position += moveVec;
	
		this.gameObject.transform.forward = direction;
		this.maxDistance -= moveVec.magnitude;
		Vector3 ownerDis = targetPos - this.transform.position;

		if(maxDistance < 0) {
			GameObject.Destroy(this.gameObject);
		}
		if(radius > ownerDis.magnitude) {
			ExplodeForTarget(this.target);
		}
	}
	
	public virtual void UpdateForPos() {
		direction = Vector3.Normalize(TargetPos - this.gameObject.transform.position);
		
		Vector3 moveVec = direction * speed * Time.deltaTime;
		this.gameObject.transform.position += moveVec;
	
		this.gameObject.transform.forward = direction;
		this.maxDistance -= moveVec.magnitude;
		Vector3 ownerDis = TargetPos - this.transform.position;
		if(maxDistance < 0) {
			GameObject.Destroy(this.gameObject);
		}
		if(radius > ownerDis.magnitude) {
			ExplodeForPos();
		}
	}
	
	public virtual void ExplodeForTarget( GameObject target ) {

		if(explodeFunc != null) {
			explodeFunc();
		}
		// Destroy takes effect at the end of the frame, so the transform and components used below
		// are still readable.
		GameObject.Destroy(this.gameObject);
		if(target == null) { return; }

		BaseActor ba = target.GetComponent<BaseActor>();
		if ( ba == null) {
			return;
		}
		
		MessageDispatcher.Instance.Discharge(
			ba, 		
			this.ownerObject.GetComponent<BaseActor>(), 		
			new AttackEvent( this.damage, this.damageType, this.canKnockback , this.knockbackForce)
		);

		if (explodeEffectName != string.Empty) {
			ownerObject.GetComponent<BaseActor>().SpawnEffectEx(explodeEffectName, null, gameObject.transform.position);
		}
	}
	
	public virtual void ExplodeForPos() {
		if(explodeFunc != null) {
			explodeFunc();
		}
		if (explodeEffectName != string.Empty) {
			ownerObject.GetComponent<BaseActor>().SpawnEffectEx(explodeEffectName, null, gameObject.transform.position);
		}
		GameObject.Destroy(this.gameObject);
	}

	public static void MakeCollision(GameObject inGameObject, Vector3 wantedSize) {
		if(inGameObject != null) {
			BoxCollider bc = inGameObject.AddComponent<BoxCollider>();
			bc.size = wantedSize;
			// Trigger messages only arrive when one of the two colliders also has a Rigidbody.
			bc.isTrigger = true;
		} else {
			Debug.Log("SkillBase MakeCollision inGameObject=null");
		}
	}
	
	private void OnTriggerEnter(Collider col) {
		if (onCollisionEnter != null) {
			onCollisionEnter(col);
		}
	}
	
}
