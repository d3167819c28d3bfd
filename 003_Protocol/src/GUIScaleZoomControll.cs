/*
 * Scales this object uniformly with the shared zoom, recomputing only when GameInfo.zoomFactor has
 * changed since the last frame.
 */
using UnityEngine;


public class GUIScaleZoomControll : GUIControllerBase
{
    private Transform mTransform;

    protected float maxZoomFactor = 0.005f;
    protected float MinZoomFactor = 0.56f;
    protected float absDistance = 100.0f;

    /// <summary>
    /// Starts at -100, so the first ZoomProcess applies a scale unless the zoom is exactly -100.
    /// </summary>
    float mSavedZoomFactor = -100f;
    protected override void Awake()
    {
        mTransform = gameObject.transform;
        base.Awake();
        ZoomProcess();
    }

    protected override void Update()
    {
        base.Update();

        ZoomProcess();
    }

    protected virtual void ZoomProcess()
    {
        float zoomFactor = Singleton<GameInfo>.instance.zoomFactor;

        if (zoomFactor == mSavedZoomFactor)
            return;
        mSavedZoomFactor = zoomFactor;

        // Scale is (zoom + 100) × 0.005, floored at 0.56: zoom 100 gives 1.0, and zoom 0 gives
        // 0.5, which is raised to 0.56.
        float tempZoomFactor = (Singleton<GameInfo>.instance.zoomFactor + absDistance) * maxZoomFactor;

        tempZoomFactor = tempZoomFactor < MinZoomFactor ? MinZoomFactor : tempZoomFactor;

        mTransform.localScale = Vector3.one * tempZoomFactor;
    }

}
