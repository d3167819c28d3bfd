/*
 * Moves a camera from mouse or touch input: a one-finger drag pans it over the ground, and a
 * two-finger pinch sets a target zoom distance. Momentum built while dragging keeps it gliding
 * after release until damping stops it. Each Update reads input first, then applies glides or
 * requested moves, eases the zoom and damps momentum, and those moves are followed by
 * CheckBoundary, which clamps the position with the zoom offset removed. Presets in cameraMode are
 * entered by a coroutine that blends position, rotation and field of view while input is frozen.
 */
using System;
using System.Collections;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    protected const float speedCorrection = 0.05f;
    protected const float zoomSpeedCorrection = 10f;
    protected const float dampCorrection = 10f;
    protected const float zoomDeltaCorrection = 0.006f;
    protected const float accelerationDamp = 0.82f;
    protected const float draggingDamp = 0.65f;
    protected const float panningDeltaAmplifier = 7f;
    protected const float revisionzoom = 1.2f;
    private const float MouseSpeed = 1.5f;
    /// <summary>
    /// Drag deltas are scaled against this reference size: x by basicWidth / Screen.width and y by
    /// basicHeight / Screen.height, so on a 2222-pixel-wide screen a horizontal drag counts half.
    /// </summary>
    private static float basicWidth = 1111;
    private static float basicHeight = 1211;

    public Transform target;
    private Transform _transform;

    protected bool isSwitching = false;
    /// <summary>
    /// Each tweenSwitch run takes a new value, and a running switch whose value is no longer
    /// current stops after its next frame, so only the newest switch completes.
    /// </summary>
    private int switchId = 0;

    public int currentCameraIndex = -1;
    protected int targetCameraIndex = -1;

    public CameraInfo[] cameraMode;

    public float moveValue = 1f;
    public float zoomValue = 1f;
    public float accelerationValue = 20f;

    protected float moveSpeed = 0f;
    protected float zoommingSpeed = 0f;
    protected float accelerationSpeed = 0f;

    protected Vector3 currentAcceleration;
    protected Vector3 currentPanningDelta;

    protected float currentZoomDelta;
    protected float targetZoomDistance;
    protected float zoommingAmplifier = 80f;

    /// <summary>
    /// targetZoomDistance is kept within -minZoomDistance to maxZoomDistance, so with both at 55
    /// the range is -55 to 55.
    /// </summary>
    public float minZoomDistance = 55;
    public float maxZoomDistance = 55;

    protected Vector3 targetMovePosition;
    protected bool isForceMoveTo = false;
    /// <summary>
    /// Ranges from 0.1 with the target at maxZoomDistance to 1.0 at -minZoomDistance, and scales
    /// how much a drag adds to momentum.
    /// </summary>
    protected float currentZoomRatio;

    /// <summary>
    /// x and y are the minimum world x and z, and width and height are the maximum x and z, not a
    /// size.
    /// </summary>
    public Rect cameraBoundary = new Rect(-100, -100, 100, 100);

    public bool isFreezed = false;
    protected bool bMouseDown = false;
    protected bool bMousePressed = false;
    protected int lastFingerID;
    protected Vector2 mouseMoveDelta;
    protected Vector2 currentMousePos;
    protected float currentZoomDistance;
    protected Vector2 lastMousePos;
    public static bool viewMode;
    public bool isMoveInput = true;
    public bool isZoomInput = true;
    /// <summary>
    /// Set once a drag in the current press passes the start threshold. After that every delta
    /// pans, and the next press clears it.
    /// </summary>
    private bool doDragThreshold = false;

    protected virtual void Initialize()
    {
        _transform = gameObject.GetComponent<Transform>();

        // With no camera modes the transform is left as placed and the index stays -1.
        if (cameraMode != null && cameraMode.Length > 0)
        {
            currentCameraIndex = 0;
            target = cameraMode[currentCameraIndex].target;
            transform.position = cameraMode[currentCameraIndex].position;
            transform.rotation = Quaternion.Euler(cameraMode[currentCameraIndex].rotation);
            camera.fov = cameraMode[currentCameraIndex].fov;

            isFreezed = cameraMode[currentCameraIndex].isFreezed;
            isMoveInput = cameraMode[currentCameraIndex].isMoveInput;
            isZoomInput = cameraMode[currentCameraIndex].isZoomInput;

            if (cameraMode[currentCameraIndex].OnEnter != null)
                cameraMode[currentCameraIndex].OnEnter();
        }

        // With the defaults, moveSpeed is 1 * 0.05 = 0.05, accelerationSpeed is 20 * 0.05 = 1 and
        // zoommingSpeed is 1 * 10 = 10.
        moveSpeed = moveValue * speedCorrection;
        accelerationSpeed = accelerationValue * speedCorrection;
        zoommingSpeed = zoomValue * zoomSpeedCorrection;
        zoommingAmplifier *= zoomValue;

        CamerZoomCheck();
    }

    private void CamerZoomCheck()
    {
        // In this case the minimum grows by 120%: 55 becomes 55 + 66 = 121, widening the negative
        // zoom range.
        if (StructureController.IsHiResCheck() && GlobalSceneController.instance.currentScene == SceneType.Main)
        {
            minZoomDistance += minZoomDistance * revisionzoom;
        }
    }

    protected void Awake()
    {
    }

    protected void Start()
    {
        Initialize();
        SetCurrentZoomRatio();
    }

    protected void Update()
    {
        // Input runs before the motion steps, so a new drag or pinch takes effect in the same
        // frame.
        InputProcess();

        AccelerationMoving();
        AccelerationZooming();
        AccelerationDamping();
    }

    protected void CheckBoundary()
    {
        Vector3 nextPos = _transform.position;
        // Zooming moves the camera forward by currentZoomDistance in total, so subtracting that
        // offset gives the unzoomed position. Only that position is clamped, so zooming by itself
        // does not move it.
        Vector3 offset = _transform.forward * currentZoomDistance;

        Vector3 nextOffsetPos = nextPos - offset;
        if (nextOffsetPos.x < cameraBoundary.x)
            nextPos.x = cameraBoundary.x + offset.x;
        else if (nextOffsetPos.x > cameraBoundary.width)
            nextPos.x = cameraBoundary.width + offset.x;

        if (nextOffsetPos.z < cameraBoundary.y)
            nextPos.z = cameraBoundary.y + offset.z;
        else if (nextOffsetPos.z > cameraBoundary.height)
            nextPos.z = cameraBoundary.height + offset.z;

        _transform.position = nextPos;

        Singleton<GameInfo>.instance.zoomFactor = targetZoomDistance;
    }

    protected virtual void CamZoomming()
    {
        if (!isZoomInput)
            return;

        // Pinching cancels momentum and sets the tracked finger to -1, so for the rest of the
        // press a remaining single finger yields no pan delta.
        currentAcceleration = Vector3.zero;
        lastFingerID = -1;

        float pinchDistanceDelta;
        Touch one = Input.GetTouch(0);
        Touch two = Input.GetTouch(1);
        Vector2 oldOne = one.position - two.position;
        Vector2 oldTwo = (one.position - one.deltaPosition) - (two.position - two.deltaPosition);
        // This is the spread now minus the spread last frame, times -0.006. Fingers moving 100
        // pixels apart give -0.6, which with an amplifier of 80 raises targetZoomDistance by 48
        // and moves the camera forward.
        pinchDistanceDelta = (oldOne.magnitude - oldTwo.magnitude) * -zoomDeltaCorrection;
        targetZoomDistance -= (pinchDistanceDelta * zoommingAmplifier);
        targetZoomDistance = Mathf.Clamp(targetZoomDistance, -minZoomDistance, maxZoomDistance);
        // With min and max at 55, a target of 0 gives 0.9 * 0.5 + 0.1 = 0.55.
        currentZoomRatio = 0.9f * (1 - (targetZoomDistance + minZoomDistance) / (maxZoomDistance + minZoomDistance)) + 0.1f;
    }

    private void SetCurrentZoomRatio()
    {
        targetZoomDistance = Mathf.Clamp(targetZoomDistance, -minZoomDistance, maxZoomDistance);
        currentZoomRatio = 0.9f * (1 - (targetZoomDistance + minZoomDistance) / (maxZoomDistance + minZoomDistance)) + 0.1f;
    }

    protected void InputProcess()
    {
        if (isFreezed)
            return;

        float windowWidthOffset = basicHeight / Screen.height;
        float windowHeightOffset = basicWidth / Screen.width;

        currentMousePos = Input.mousePosition;
        currentMousePos.y = Screen.height - Input.mousePosition.y;
        mouseMoveDelta = Vector2.zero;

        if (!bMouseDown && Input.GetMouseButton(0))
        {
            bMouseDown = true;
            lastMousePos = currentMousePos;
            // Remembers which finger began the press so that another finger's movement is ignored.
            lastFingerID = Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1;
            currentAcceleration = Vector3.zero;

            doDragThreshold = false;
        }

        if (bMouseDown)
        {
            if (Input.touchCount > 0)
            {
                mouseMoveDelta = lastFingerID == Input.GetTouch(0).fingerId ? currentMousePos - lastMousePos : Vector2.zero;
            }
            else
            {
                mouseMoveDelta = currentMousePos - lastMousePos;
            }

            mouseMoveDelta.x *= windowHeightOffset;
            mouseMoveDelta.y *= windowWidthOffset;

            if (0.1f > mouseMoveDelta.magnitude)
                currentPanningDelta = Vector3.zero;
        }

        // Release is checked before pinch and pan, so the frame the button lifts neither zooms nor
        // pans.
        if (bMouseDown && !Input.GetMouseButton(0))
        {
            bMouseDown = false;
        }
        else if (Input.touchCount > 1)
        {
            CamZoomming();
        }
        else
        {
            // With no bcPage, any nonzero delta pans. With one open, panning is blocked while
            // PickController's firstUI is its moveButton.
            if (ManagerBase<LandMgr>.instance.bcPage == null)
            {
                if (mouseMoveDelta.x != 0 || mouseMoveDelta.y != 0)
                {
                    CamPanning();
                }
            }
            else
            {
                if ((ManagerBase<PickController>.instance.firstUI != ManagerBase<LandMgr>.instance.bcPage.moveButton) &&
                        ((ManagerBase<LandMgr>.instance.bcPage.gameObject) != null))
                {
                    if (mouseMoveDelta.x != 0 || mouseMoveDelta.y != 0)
                    {
                        CamPanning();
                    }
                }
            }
        }

        lastMousePos = currentMousePos;
    }

    #region Cam PanningMouse
    protected virtual void CamPanning()
    {
        if (!isMoveInput)
            return;

        Vector3 panDirection = _transform.forward;
        panDirection.y = 0;

        // Dragging right moves the camera left and dragging down moves it forward along the
        // flattened view direction, scaled by moveSpeed.
        currentPanningDelta = panDirection.normalized * mouseMoveDelta.y + _transform.right * -mouseMoveDelta.x;
        currentPanningDelta *= moveSpeed;

        // Both thresholds compare the squared length against moveSpeed. With 0.05, picking is
        // invalidated above 0.025 and a drag starts above 0.05 * 10 = 0.5.
        if (currentPanningDelta.sqrMagnitude > moveSpeed * 0.5f)
            ManagerBase<PickController>.instance.Invalidate();

        if (currentPanningDelta.sqrMagnitude > moveSpeed * zoomSpeedCorrection && !doDragThreshold)
        {
            doDragThreshold = true;
            // Momentum grows by the delta times 7 times the zoom ratio, so drags add less of it
            // when zoomed in.
            currentAcceleration += (currentPanningDelta * panningDeltaAmplifier * currentZoomRatio);

            _transform.Translate(currentPanningDelta, Space.World);

            CheckBoundary();
        }
        else if (doDragThreshold)
        {
            currentAcceleration += (currentPanningDelta * panningDeltaAmplifier * currentZoomRatio);

            _transform.Translate(currentPanningDelta, Space.World);

            CheckBoundary();
        }
    }
    #endregion
    #region Acceleration

    protected void AccelerationMoving()
    {
        // After release the pan delta keeps moving the camera, shrinking by a factor of 1.1 each
        // frame until its squared length falls below moveSpeed * 0.4, which is 0.02 by default.
        if (!bMouseDown && currentPanningDelta != Vector3.zero)
        {
            _transform.Translate(currentPanningDelta, Space.World);
            currentPanningDelta = currentPanningDelta / 1.1f;
            if (moveSpeed * 0.4f > currentPanningDelta.sqrMagnitude)
                currentPanningDelta = Vector3.zero;
        }
        else if (targetMovePosition != Vector3.zero && targetMovePosition != _transform.position)
        {
            if ((targetMovePosition - _transform.position).sqrMagnitude < 0.1f)
            {
                if (!isForceMoveTo)
                    targetMovePosition.y = _transform.position.y;
                _transform.position = targetMovePosition;
                targetMovePosition = Vector3.zero;
                isForceMoveTo = false;
            }
            else
            {
                if (!isForceMoveTo)
                    targetMovePosition.y = _transform.position.y;

                // Covers a fixed share of the remaining distance each frame: with the defaults
                // that is deltaTime * 1 * 10, about 0.17 at 60 fps.
                _transform.position = Vector3.Lerp(_transform.position, targetMovePosition, Time.deltaTime * accelerationSpeed * dampCorrection);
            }
        }
        else
            return;

        CheckBoundary();
    }

    protected void AccelerationDamping()
    {
        float damp = bMouseDown ? draggingDamp : accelerationDamp;
        if (currentAcceleration != Vector3.zero)
        {
            currentAcceleration *= damp;
            // Momentum is cleared once its squared length drops below damp * 10, which is 6.5
            // while held and 8.2 after release.
            if (currentAcceleration.sqrMagnitude < damp * dampCorrection)
                currentAcceleration = Vector3.zero;

            // After release the remaining momentum sets the pan delta that the next frame's
            // AccelerationMoving applies. Once momentum is cleared, this delta becomes zero too.
            if (!bMouseDown)
                currentPanningDelta = currentAcceleration * accelerationSpeed * Time.deltaTime;
        }
        else if (currentPanningDelta != Vector3.zero)
        {

        }
    }

    protected void AccelerationZooming()
    {
        float old = currentZoomDistance;
        // Eases toward the target by deltaTime * zoommingSpeed of the gap each frame and moves the
        // camera forward by the change, so its total forward offset equals currentZoomDistance.
        currentZoomDistance = Mathf.Lerp(currentZoomDistance, targetZoomDistance, Time.deltaTime * zoommingSpeed);
        currentZoomDelta = currentZoomDistance - old;
        _transform.Translate(_transform.forward * currentZoomDelta, Space.World);

        CheckBoundary();
    }
    #endregion

    #region Control Method
    public void ZoomTo(float zoomDistance)
    {
        // In Main or AnotherLand, each call also toggles the shared viewMode, whatever the
        // distance.
        this.targetZoomDistance = Mathf.Clamp(zoomDistance, -minZoomDistance, maxZoomDistance);

        if (GlobalSceneController.instance.currentScene == SceneType.Main || GlobalSceneController.instance.currentScene == SceneType.AnotherLand)
        {
            viewMode = !viewMode;
            Debug.Log(viewMode.ToString());
        }
    }

    public void MoveTo(Vector3 position)
    {
        this.targetMovePosition = position;
        this.targetMovePosition.y = _transform.position.y;
        isForceMoveTo = false;
    }

    public void ForceMoveTo(Vector3 position)
    {
        this.targetMovePosition = position;
        isForceMoveTo = true;
    }

    public void ShakeCamera()
    {
        StartCoroutine(tweenShake(1f, 1f));
    }

    public void ShakeCamera(float duration)
    {
        StartCoroutine(tweenShake(duration, 1f));
    }

    public void ShakeCamera(float duration, float strength)
    {
        StartCoroutine(tweenShake(duration, strength));
    }

    /// <summary>
    /// The first frame offsets by the full strength, later frames by random amounts. The range
    /// shrinks linearly and reaches zero at the end of the duration. Each frame's offset replaces
    /// the previous one, and the last offset is undone at the end.
    /// </summary>
    protected IEnumerator tweenShake(float duration, float strength)
    {
        Vector3 shakeMagnitude = Vector3.one * strength;
        Vector3 appliedOffset = Vector3.zero;
        float curTime = 0f;

        while (curTime < duration)
        {
            Vector3 newVector;
            if (curTime > 0)
            {
                newVector.x = UnityEngine.Random.Range(-shakeMagnitude.x, shakeMagnitude.x);
                newVector.y = UnityEngine.Random.Range(-shakeMagnitude.y, shakeMagnitude.y);
                newVector.z = UnityEngine.Random.Range(-shakeMagnitude.z, shakeMagnitude.z);
            }
            else
            {
                newVector = shakeMagnitude;
            }
            // Only the change from last frame's offset is applied, so movement made by other code
            // during the shake is kept.
            _transform.position += newVector - appliedOffset;
            appliedOffset = newVector;
            yield return 0;

            curTime += Time.deltaTime;
            shakeMagnitude = Vector3.one * (strength * (1f - curTime / duration));
        }
        _transform.position -= appliedOffset;
    }

    public void ShakeCameraAlvevik(float startingShakeDistance, float decreasePercentage, float shakeSpeed, int numberOfShakes)
    {
        // CameraShake freezes input itself, so a second call during a shake or a camera switch is
        // refused here.
        if (isFreezed)
        {
            Debug.LogWarning("Camera freezed.");
            return;
        }

        StartCoroutine(CameraShake(startingShakeDistance, decreasePercentage, shakeSpeed, numberOfShakes));
    }

    public IEnumerator CameraShake(float startingShakeDistance, float decreasePercentage, float shakeSpeed, int numberOfShakes)
    {
        isFreezed = true;
        float hitTime = Time.time;
        // The saved local position is restored at the end, overriding any other movement made in
        // the meantime.
        Vector3 originalPosition = _transform.localPosition;

        int shake = numberOfShakes;
        float shakeDistance = startingShakeDistance;

        while (shake > 0)
        {
            float timer = (Time.time - hitTime) * shakeSpeed;

            // Each shake traces one circle of radius shakeDistance in local x and y. Once the
            // timer passes 2π it restarts and the radius is multiplied by decreasePercentage, so 3
            // shakes starting at 1 with 0.5 give radii 1, 0.5 and 0.25.
            float shakeS = Mathf.Sin(timer) * shakeDistance;
            float shakeC = Mathf.Cos(timer) * shakeDistance;
            _transform.localPosition = new Vector3(originalPosition.x + shakeS, originalPosition.y + shakeC, _transform.localPosition.z);

            if (timer > 2 * Mathf.PI)
            {
                hitTime = Time.time;
                shakeDistance *= decreasePercentage;
                shake--;
            }
            yield return null;
        }

        _transform.localPosition = originalPosition;
        isFreezed = false;
    }

    public void SwitchNextCamera()
    {
        // Wraps past the end: with three modes, index 2 goes to 0, and -1 also goes to 0.
        int index = (int)Mathf.Repeat(currentCameraIndex + 1, cameraMode.Length);

        SwitchCamera(index, 0.7f);
    }

    // 카메라를 특정 위치로 이동시키는 함수 (상인 페이지 - 상인의 위치로 이동)
    public void SwitchCamera(int targetIndex, float duration)
    {
        if (targetIndex == currentCameraIndex || targetIndex == targetCameraIndex)
            return;
        if (cameraMode.Length > targetIndex && cameraMode[targetIndex] != null)
        {
            if (isSwitching)
            {
                StopCoroutine("tweenSwitch");
            }
            else
            {
                isSwitching = true;
            }
            // A switch already under way is also abandoned through switchId, which the new
            // tweenSwitch advances.
            targetCameraIndex = targetIndex;
            StartCoroutine(tweenSwitch(cameraMode[targetCameraIndex], duration));
        }
    }

    // 건물 짓는 페이지
    public void SwitchCamera(int targetIndex, float duration, bool _viewMode)
    {
        if (viewMode == _viewMode)
            return;

        if (isSwitching)
        {
            StopCoroutine("tweenSwitch");
        }
        else
        {
            isSwitching = true;
        }

        targetCameraIndex = targetIndex;

        Vector3 endPos;
        if (_viewMode)
        {
            endPos = new Vector3(63f, 100f, 58f);
        }
        else
        {
            endPos = new Vector3(64f, 90f, 59f);
        }
        //땅(anotherland) 자릿수 -1, -2 --> 63, 100, 58 (수직)
        //도시(house) 자릿수 +1, +2 --> 64, 90, 59 (비스듬함)

        CameraInfo b = new CameraInfo(endPos, _transform.rotation.eulerAngles, 15f, null, false, true, false);

        // The target keeps the current rotation with fov 15. By the constructor order used in
        // tweenSwitch, the switch ends unfrozen with panning on and zooming off.
        StartCoroutine(tweenSwitch(b, duration, _viewMode));
    }

    protected IEnumerator tweenSwitch(CameraInfo target, float duration, bool _viewMode = false)
    {
        int id = ++switchId;
        // Start values for the blend, taken from wherever a cancelled switch left the camera.
        CameraInfo orgCamInfo = new CameraInfo(transform.position, transform.rotation.eulerAngles, camera.fov, null, isFreezed, isMoveInput, isZoomInput);

        // Skipped when currentCameraIndex is -1, as when cameraMode was empty at start.
        if (currentCameraIndex >= 0 && cameraMode[currentCameraIndex].OnLeave != null)
            cameraMode[currentCameraIndex].OnLeave();

        if (target.OnEnter != null)
            target.OnEnter();

        // InputProcess returns early while frozen, and the end of the blend restores the target's
        // freeze setting.
        isFreezed = true;
        float rate = 0f;
        while (rate < duration)
        {
            // Slerp treats positions as vectors from the world origin, so the path curves around
            // it rather than running straight. Rotation blends Euler angles per component, so
            // going from 350 to 10 degrees passes through 180.
            _transform.position = Vector3.Slerp(orgCamInfo.position, target.position, rate / duration);
            _transform.rotation = Quaternion.Euler(Vector3.Lerp(orgCamInfo.rotation, target.rotation, rate / duration));
            camera.fov = Mathf.Lerp(orgCamInfo.fov, target.fov, rate / duration);
            yield return 0;
            if (id != switchId)
                yield break;
            rate += Time.deltaTime;
        }

        _transform.position = target.position;
        Debug.Log(_transform.position);
        _transform.rotation = Quaternion.Euler(target.rotation);
        camera.fov = target.fov;

        isSwitching = false;

        currentCameraIndex = targetCameraIndex;
        this.target = target.target;
        isFreezed = target.isFreezed;
        isMoveInput = target.isMoveInput;
        isZoomInput = target.isZoomInput;

        cameraBoundary = target.cameraBoundary;

        // Zoom is reset because the new position is already the base. A stale distance would make
        // CheckBoundary subtract an offset that no longer applies.
        currentZoomDistance = 0;
        targetZoomDistance = 0;

        viewMode = _viewMode;
    }
    #endregion
}
