/*
 * Follows the shared zoom by resizing every child SpriteRoot and scaling its local position,
 * instead of scaling the transform. InitGetSpriteRoot must run first to record each sprite's base
 * size and position; until then ZoomProcess returns at once. After that, Update reapplies the zoom
 * only when GameInfo.zoomFactor changes.
 */
using UnityEngine;


public class GUIZoomControll : GUIControllerBase
{
    SpriteRoot[] mSpRoot;
    Vector2[] mSpRootSize;
    Vector3[] mSpRootPos;

    protected float maxZoomFactor = 0.005f;
    protected float MinZoomFactor = 0.56f;
    protected float absDistance = 100.0f;

    float mSavedZoomFactor;

    protected override void Awake()
    {
        mSavedZoomFactor = -1f;
        base.Awake();
        ZoomProcess();
    }

    /// <summary>
    /// Every later zoom multiplies these recorded values, not the current ones, so repeated zoom
    /// changes do not compound.
    /// </summary>
    public void InitGetSpriteRoot()
    {
        mSpRoot = GetComponentsInChildren<SpriteRoot>();

        mSpRootSize = new Vector2[mSpRoot.Length];

        mSpRootPos = new Vector3[mSpRoot.Length];

        for (int i = 0; mSpRoot.Length > i; i++)
        {
            mSpRootSize[i].x = mSpRoot[i].width;
            mSpRootSize[i].y = mSpRoot[i].height;
            mSpRootPos[i] = mSpRoot[i].transform.localPosition;
        }
    }

    protected override void Update()
    {
        base.Update();

        ZoomProcess();
    }

    protected virtual void ZoomProcess()
    {
        if (mSpRoot == null)
            return;

        float zoomFactor = Singleton<GameInfo>.instance.zoomFactor;

        if (zoomFactor == mSavedZoomFactor)
            return;
        mSavedZoomFactor = zoomFactor;

        float tempZoomFactor = (Singleton<GameInfo>.instance.zoomFactor + absDistance) * maxZoomFactor;

        tempZoomFactor = tempZoomFactor < MinZoomFactor ? MinZoomFactor : tempZoomFactor;

        for (int i = 0; mSpRoot.Length > i; i++)
        {
            // Same formula as GUIScaleZoomControll: at zoom 20 the factor is (20 + 100) × 0.005 =
            // 0.6, so a 100×50 sprite at (10, 0, 0) becomes 60×30 at (6, 0, 0).
            mSpRoot[i].SetSize(mSpRootSize[i].x * tempZoomFactor, mSpRootSize[i].y * tempZoomFactor);
            mSpRoot[i].transform.localPosition = (mSpRootPos[i] * tempZoomFactor);
        }
    }
}
