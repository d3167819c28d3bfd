/*
 * Computes a scale for each visible item of a horizontal scroll list from its distance to the
 * list's x position, clamped to 0.88–0.99. Each item whose scale stays above the minimum has its
 * Base button's Data passed to ShowExplain.
 */
using UnityEngine;
using System;

public class ShopScrollPage : UIScrollList
{
    public Action<object> ShowExplain;
    public bool IsUpdate = false;

    private Vector3 mItemscale = new Vector3(MaxScale, MaxScale, 1.0f);
    private const float MinScale = 0.88f;
    private const float MaxScale = 0.99f;

    public override void LateUpdate()
    {
        // With IsUpdate true, base.LateUpdate still runs when no items are visible.
        if (visibleItems.Count < 1 && !IsUpdate)
            return;

        base.LateUpdate();
        float xCenter = transform.position.x;
        for (int i = 0; i < visibleItems.Count; i++)
        {
            // Example: an offset of 0.05 × viewableArea.x gives 0.94. At 0.11 or more the value
            // clamps to 0.88, and the item is not explained.
            float scaleFactor = MaxScale - Mathf.Abs((visibleItems[i].transform.position.x - xCenter) / viewableArea.x);
            float finalScale = Mathf.Clamp(scaleFactor, MinScale, MaxScale);
            mItemscale.x = finalScale;
            mItemscale.y = finalScale;

            if (finalScale > MinScale && ShowExplain != null)
            {
                BTButton btnBase = visibleItems[i].transform.FindChild("Base").GetComponent<BTButton>();
                ShowExplain(btnBase.Data);
            }
        }
    }
}
