/*
 * Extends the base camera controller with a main-camera setup that lowers the first camera mode's
 * preset height by a tenth and fixes its x and z before base initialization. Pinch zoom is handed
 * to the base in mode 0; in other modes it becomes a horizontal push along the camera's facing,
 * followed by a boundary check. Panning is skipped while LandMgr's mRedesign flag is set. Both
 * reset methods zero the target and current zoom distances along with placing the camera.
 */
using UnityEngine;

public class MainCameraController : CameraController
{

    protected Vector3 InitPos = new Vector3(63, 90, 58);
    public bool isBuildMode;
	public float unitCullDistance; // 시야
	
    protected override void Initialize()
    {
        // Ten percent of the preset height; for example y = 50 gives fAmount 5, so the preset
        // becomes (63, 45, 58).
        float fAmount = cameraMode[0].position.y / 100f * 10;
        cameraMode[0].position = new Vector3(63, cameraMode[0].position.y - fAmount, 58);
        base.Initialize();

		// 시야
		float[] distances = camera.layerCullDistances;
		camera.layerCullDistances = distances;
	}
	
	/// <summary>
	/// 카메라 초기위치.
	/// </summary>
    public void InitCamer()
    {
        transform.position = InitPos;
        // Zeroing both target and current leaves no pending zoom to carry on after the jump.
        targetZoomDistance = 0;
        currentZoomDistance = 0;
    }

	/// <summary>
	/// 빌드 모드일 경우 이동 제약을 받음.
	/// </summary>
	/// <param name="flag"></param>
    public void SetBuildMode(bool flag)
    {
        isBuildMode = flag;
    }

    protected override void CamZoomming()
    {
        if (isZoomInput == false) return;

        if (currentCameraIndex == 0)
        {
            base.CamZoomming();
            return;
        }
        Debug.LogWarning("aaaa");

		Vector3 forwardVector = transform.forward;
		// Dropping y keeps the zoom horizontal, and normalizing on use stops a tilted camera from
		// shrinking the step.
		forwardVector.y = 0;
		
		lastFingerID = -1;
		float zoomDelta;
		
		// Requires at least two active touches.
		Touch touch1 = Input.GetTouch(0);
		Touch touch2 = Input.GetTouch(1);
		
		Vector2 currTouchDist = touch1.position - touch2.position;
		// The previous positions are rebuilt by subtracting each touch's movement this frame;
		// fingers now 100 px apart that were 90 px apart give zoomDelta = 10 ×
		// zoomDeltaCorrection, moving the camera forward.
		Vector2 prevTouchDist = (touch1.position - touch1.deltaPosition) - (touch2.position - touch2.deltaPosition);
		
		//use percentage of zoom to cover different distance in different device
		zoomDelta = (currTouchDist.magnitude - prevTouchDist.magnitude) * zoomDeltaCorrection;
		
		// Added onto the accumulated acceleration rather than replacing it.
		currentAcceleration += forwardVector.normalized * zoomDelta * zoommingAmplifier;
		transform.Translate(currentAcceleration * Time.deltaTime, Space.World);
		
		CheckBoundary();
    }

    protected override void CamPanning()
    {
        if (!ManagerBase<LandMgr>.instance.mRedesign) base.CamPanning();
    }
    
	/// <summary>
	/// 기본 카메라 위치
	/// </summary>
    public void MoveDefaultPosition()
    {
        // Index 0 uses the first preset and any other index uses the second.
        if (currentCameraIndex == 0)
        {
            this.transform.position = cameraMode[0].position;
        }
        else
        {
            this.transform.position = cameraMode[1].position;
        }
        
        targetZoomDistance = 0;
        currentZoomDistance = 0;
    }
}
