/*
 * After each base LateUpdate, exposes the base list's visible items, all items and scrolling flag
 * through public fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoardScrollList : UIScrollList
{
    public List<IUIListObject> VisibleItems;
    public List<IUIListObject> Items;
    public bool isScroll;

    public override void LateUpdate()
    {
        base.LateUpdate();

        VisibleItems = visibleItems;
        Items = items;
        isScroll = isScrolling;
    }
}
