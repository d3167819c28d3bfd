/*
 * A screen-space label or gauge that follows an attached target through the base class's Attach
 * tracking, then adds its own offsets and an optional vertical bob and colour fade. It is
 * configured with chained setters that each return this. Update measures elapsed time with
 * realtimeSinceStartup, so the animation keeps running when Time.timeScale is 0. Start forces
 * autoDestroy on, so the object destroys itself when a new level loads.
 */
using UnityEngine;

public class UITargetChaser : GUIControllerBase 
{
	public Transform target = null;
	Vector2 adjustScreenSize;
	bool ignoreZDepth = false;
	public Vector3 offset = Vector3.zero;
	public Vector3 offset3D = Vector3.zero;
	public bool autoDestroy = false;
	
	bool canAnim = false;
	bool isLoopAnim = false;
	float curTime = 0;
	float animTotalTime = 0;
	float startAnimY = 0;
	float destAnimY = 0;

	SpriteText spriteText = null;
	Color endColor;

	System.Action animEndFunc = null;

	Vector3 newPos;

	//////////////////
	/// Realtime
	/// ////////////////

	private float startTime;
	private float realTime;
	
	/// <summary>
	/// This overrides any inspector value of autoDestroy; startTime seeds the first frame's time
	/// delta.
	/// </summary>
	void Start() {
		autoDestroy = true;
		startTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// When the base class has just placed the object on its target, height and offsets apply to
	/// that new position; otherwise they add onto the previous frame's localPosition.
	/// </summary>
	protected override void Update() {
		base.Update();

		newPos = transform.localPosition;
        
		realTime = Time.realtimeSinceStartup;
		float dt = realTime - startTime;
		startTime = realTime;

		if (canAnim == true) {
			curTime += dt;
			float height = Easing.linear(startAnimY, destAnimY, curTime / animTotalTime);
			
			if (spriteText != null) {
				// Lerps from the current colour each frame rather than from a fixed start colour,
				// so the fade compounds along the eased curve.
				spriteText.SetColor(Color.Lerp(spriteText.Color, endColor, Easing.Quartic.easeIn(curTime / animTotalTime)));
			}

  			// At the end, a looping animation swaps start and destination to go back and forth:
  			// SetAnimY(30, 0.5f, true) rises from 0 to 30 over half a second, then falls back.
  			// canAnim stays true either way, so a non-looping run restarts from startAnimY and
  			// calls animEndFunc again at the end of every run.
  			if (curTime > animTotalTime) {
				if (isLoopAnim == true) {
					float tempY = startAnimY;
					startAnimY = destAnimY;
					destAnimY = tempY;
				} else {

					if (animEndFunc != null) {
						animEndFunc();
					}
				}
				curTime = 0;
			}

			newPos.y += height;
		}

		// Local z is zeroed before the offsets are added, so offset3D and offset still contribute
		// their z.
		if (ignoreZDepth) {
			newPos.z = 0;
		}

		transform.localPosition = newPos + offset3D + offset;
	}
	
	///게이지 이동.
	public UITargetChaser SetOffset(Vector3 _offset) {
		this.offset = _offset;
		return this;
	}
    

    public UITargetChaser SetOffset3D(Vector3 _offset) {
		this.offset3D = _offset;
		return this;
	}
	
	///게이지 동기화 할 타겟을 지정.
	public UITargetChaser SetParent(MonoBehaviour _parent) {
		// Following through the base Update also needs SetUIType(UITYPE.Attach); a null argument
		// keeps the earlier attachment, as in SetTarget below.
		if (_parent != null) {
			this.SetAttachObj(_parent);
		}
		
		return this;
	}

	///게이지 동기화 할 타겟을 지정.
	public UITargetChaser SetTarget(MonoBehaviour _target) {
		if (_target != null) {
			this.SetAttachObj(_target);
		}
		
		return this;
	}

	public UITargetChaser SetIgnoreZ(bool canIgnore) {
		ignoreZDepth = canIgnore;
		return this;
	}

	/// <summary>
	/// Every call restarts the bob from 0; animTime is the length of one leg.
	/// </summary>
	public UITargetChaser SetAnimY(float destY, float animTime, bool _isLoopAnim) {
		canAnim = true;
		isLoopAnim = _isLoopAnim;
		startAnimY = 0;
		destAnimY = destY;
		curTime = 0;
		animTotalTime = animTime;
		return this;
	}

	public UITargetChaser SetAnimEndFunc(System.Action action) {
		animEndFunc = action;
		return this;
	}

	public UITargetChaser SetColor(SpriteText _sprText, Color _endCol) {
		spriteText = _sprText;
		endColor = _endCol;
		return this;
	}

	/// <summary>
	/// DestroyImmediate removes the object inside the level-load callback instead of at the end of
	/// the frame.
	/// </summary>
	private void OnLevelWasLoaded(int level) {
		if (autoDestroy == true) {
			Object.DestroyImmediate(gameObject);
		}
	}
}
