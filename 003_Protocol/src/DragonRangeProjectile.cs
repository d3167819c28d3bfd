/*
 * Moves a projectile toward its target each frame while stepping through the three clips in
 * animNames. The first clip plays on init, and the second replaces it once the first clip's length
 * has elapsed. Exploding stops movement and plays the third clip. After that clip's length,
 * control passes to the base explode, which destroys the object and damages the target.
 */
using UnityEngine;
using System.Collections;

public class DragonRangeProjectile : ProjectileBaseNew {

	private float animLength;
	private string[] animNames = new string[3] { "fx_dragon_range_st_001", "fx_dragon_range_md_001", "fx_dragon_range_ed_001" };
	private bool isUpdate = true;
	
	public override void InitProjectile (float inSpeed, int inDamage, GameObject inTarget, GameObject inOwnerObject) {
		base.InitProjectile (inSpeed, inDamage, inTarget, inOwnerObject);
		animation.Play(animNames[0]);
		// Seeds the countdown with the first clip's length; Update switches to the second clip
		// once the countdown goes negative.
		animLength = base.animation[animNames[0]].length;
	}

	public override void Update () {
		if(isUpdate == false) { return; }
		
		//每次計算方向，使之可以跟著移動
		if( traceType == TraceType.target && target != null) {
			direction = Vector3.Normalize( target.transform.position - this.gameObject.transform.position );
		} else if( traceType == TraceType.target && target == null) {
			ExplodeForTarget(null);
			return;
		}
		
		this.animLength -= Time.deltaTime;
		if(this.animLength < 0) {
			AnimationController.Play(this.gameObject, animNames[1], true, true, true);
			// Pushes the countdown far out so the second clip is not restarted on every later
			// frame.
			this.animLength = 999f;
		}
		
		Vector3 moveVec = direction * speed * Time.deltaTime;
		this.gameObject.transform.position += moveVec;
	
		this.gameObject.transform.forward = direction;
		this.maxDistance -= moveVec.magnitude;
		Vector3 ownerDis = this.target.transform.position - this.transform.position;
		if(maxDistance < 0) {
			ExplodeForTarget(null);
		}
		if(radius > ownerDis.magnitude) {
			ExplodeForTarget(this.target);
		}
	}
	
	public override void ExplodeForTarget( GameObject target ) {
		// The coroutine passes this field to the base explode, so the target given here is the one
		// that takes damage.
		this.target = target;
		isUpdate = false;
		StartCoroutine(DelayDestroy(animation[animNames[2]].length));
	}
	
	private IEnumerator DelayDestroy(float time) {
		animation.Play(animNames[2]);
		yield return new WaitForSeconds( time );
		base.ExplodeForTarget(target);
	}
	
}
