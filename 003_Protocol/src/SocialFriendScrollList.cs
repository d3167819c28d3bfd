/*
 * Extends UIScrollList to expose its protected mover object and clipping rectangle, and skips
 * Awake and Start when they already ran. After each base LateUpdate it copies the visible items,
 * all items and the scrolling flag into public fields for other code to read. Also declares
 * WishGiftItem, an empty list item type.
 */
using UnityEngine;
using System.Collections.Generic;

public class SocialFriendScrollList : UIScrollList
{
    public List<IUIListObject> socialVisibleItems;
    public List<IUIListObject> socialItems;
    public bool isScroll;
    public GameObject Mover
    {
        get
        {
            return mover;
        }
    }
    public Rect3D ClientClippingRect
    {
        get
        {
            return clientClippingRect;
        }
    }
    protected override void Awake()
    {
        if (this.m_awake)
        {
            return;
        }

        base.Awake();
    }

    protected override void Start()
    {
        if (this.m_started)
        {
            return;
        }
        base.Start();
    }

    public override void LateUpdate()
    {
        base.LateUpdate();
        socialVisibleItems = visibleItems;
        socialItems = items;
        isScroll = this.isScrolling;
    }

}

public class WishGiftItem : UIListItemContainer 
{
}
