/*
 * Orbits a camera around a pivot object created in Start, with the camera parented to the pivot
 * and kept desiredDistance back along its own forward. A one-finger drag moves the pivot within
 * cameraBoundary and leaves momentum, and a two-finger pinch changes the desired distance in
 * proportion to the current one. Each LateUpdate first applies momentum and eases the distance,
 * then reads touches through OnDrag and OnZoom, which Initialize points at the touch handlers.
 */
using UnityEngine;
using System;

public class CameraTouchController : MonoBehaviour {
    public Camera camera;
    public bool isFreezed;

    protected Transform target;

    protected float currentDistance;
    protected float desiredDistance;
    protected float orgDistance;

    protected Vector3 moveDelta;
    protected Vector3 moveMomentum;
    protected Vector3 position;

    protected Action OnDrag;
    protected Action OnZoom;

    /// <summary>
    /// x and y bound the pivot's minimum x and z, and width and height its maximum.
    /// </summary>
    protected Rect cameraBoundary = new Rect(-15, -15, 15, 15);

    protected float moveSpeed = 1f;
    protected float moveFriction = 0.9f;

    protected float curDistance = 75.0f;
    protected float maxDistance = 125.0f;
    protected float minDistance = 30.0f;
    protected float zoomRate = 0.2f;
    protected float zoomDampening = 10.0f;

    /// <summary>
    /// The percent position between min and max distance, from 1 to 101, which scales momentum
    /// decay.
    /// </summary>
    protected int currentZoomRatio = 100;

    protected virtual void CheckBoundary()
    {
        Vector3 nextPos = target.position;

        if (nextPos.x < cameraBoundary.x)
            nextPos.x = cameraBoundary.x;
        else if (nextPos.x > cameraBoundary.width)
            nextPos.x = cameraBoundary.width;

        if (nextPos.z < cameraBoundary.y)
            nextPos.z = cameraBoundary.y;
        else if (nextPos.z > cameraBoundary.height)
            nextPos.z = cameraBoundary.height;

        target.position = nextPos;
    }

    protected virtual void CamZoommingTouch()
    {
        moveMomentum = Vector3.zero;

        Touch one = Input.GetTouch(0);
        Touch two = Input.GetTouch(1);
        Vector2 oldOne = one.position - two.position;
        Vector2 oldTwo = (one.position - one.deltaPosition) - (two.position - two.deltaPosition);

        float pinchDistanceDelta = (oldOne.magnitude - oldTwo.magnitude);
        // The change is scaled by the current distance: at 100, fingers spreading 50 pixels lower
        // it by 50 * 0.2 * 100 * 0.01 = 10.
        desiredDistance -= pinchDistanceDelta * zoomRate * Mathf.Abs(desiredDistance) * 0.01f;

        desiredDistance = Mathf.Clamp(desiredDistance, minDistance, maxDistance);
    }

    protected virtual void CamPanningTouch()
    {
        moveMomentum = Vector3.zero;
        moveDelta = new Vector3(-Input.GetTouch(0).deltaPosition.x, 0, -Input.GetTouch(0).deltaPosition.y);
        moveMomentum = moveDelta * moveSpeed * 0.01f;

        // Picking is invalidated past about 7 pixels per frame and the pivot moves only past about
        // 22, though the momentum is kept either way.
        if (moveDelta.sqrMagnitude > 50)
            ManagerBase<PickController>.instance.Invalidate();

        if (moveDelta.sqrMagnitude > 500)
        {
            target.Translate(moveMomentum);
            CheckBoundary();
        }
    }

    protected virtual void CamPanningMouse()
    {
        if (Input.GetMouseButton(0))
        {
            moveMomentum = Vector3.zero;
            moveDelta = new Vector3(-Input.GetAxis("Mouse X"), 0, -Input.GetAxis("Mouse Y"));
            moveMomentum = moveDelta * moveSpeed * 0.3f;

            if (moveDelta.sqrMagnitude > 0.2f)
            {
                target.Translate(moveMomentum);
                ManagerBase<PickController>.instance.Invalidate();
                CheckBoundary();
            }
        }

    }

    protected virtual void CamZoommingMouse()
    {
        moveMomentum = Vector3.zero;
        desiredDistance -= Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * zoomRate * 200.0f * Mathf.Abs(desiredDistance);
        desiredDistance = Mathf.Clamp(desiredDistance, minDistance, maxDistance);
    }

    public virtual void SetNormalMode()
    {
        OnDrag = CamPanningTouch;
        OnZoom = CamZoommingTouch;
    }

    public virtual void Initialize()
    {
        SetNormalMode();
    }

    public virtual void CameraUpdate()
    {
        if (moveMomentum.sqrMagnitude > 0.2f)
        {
            // Each frame momentum is multiplied by 0.9 times the zoom percent, giving 0.9 at 100
            // and 0.45 at 50, so it dies faster when close. Momentum with a squared length under
            // 0.2 is dropped.
            moveMomentum *= moveFriction * currentZoomRatio * 0.01f;
            target.Translate(moveMomentum);
        }
        else
        {
            moveMomentum = Vector3.zero;
        }

        if (Mathf.Abs(desiredDistance - currentDistance) > 0.1f)
        {

            currentDistance = Mathf.Lerp(currentDistance, desiredDistance, Time.deltaTime * zoomDampening);
            position = target.position - (transform.forward * currentDistance);
            transform.position = position;

            // Example: a distance of 77.5 with limits 30 and 125 gives 47.5 / 95 * 100 + 1 = 51.
            currentZoomRatio = (int)((currentDistance - minDistance) / (maxDistance - minDistance) * 100.0f) + 1;
        }
    }

    public virtual void InputProcessing()
    {
        if (!this.camera.enabled || isFreezed)
            return;

        // Three or more touches do nothing.
        switch (Input.touchCount)
        {
            case 1:
                if (OnDrag != null)
                    OnDrag();
                break;
            case 2:
                if (OnZoom != null)
                    OnZoom();
                break;
        }
    }

    public virtual void Start()
    {
        Initialize();

        GameObject newObject = new GameObject("CameraControlObject");
        newObject.transform.position = Vector3.zero;
        // The pivot takes only the camera's yaw, so its local translations follow the view
        // direction across the ground.
        newObject.transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);

        target = newObject.transform;
        transform.parent = target;
        transform.position = target.position - (transform.forward * curDistance);
        camera = GetComponent<Camera>();

        position = transform.position;
        // This equals curDistance only because the pivot sits at the world origin.
        currentDistance = desiredDistance = position.magnitude;
    }

    public virtual void LateUpdate()
    {
        // Motion from last frame's input is applied before new input is read.
        CameraUpdate();
        InputProcessing();
    }
}
