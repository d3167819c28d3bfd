/*
 * Compares the list's visible rows from frame to frame. Rows that come into view with data start
 * loading their photo once, and rows that leave view are marked unshown and run the registered
 * callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AlbaReportScroll : UIScrollList
{

    UserInfo.AlbaResponseInfo AlbaInfo;
    Action textureAdd;

    /// <summary>
    /// Holds last frame's visible rows. Rows still visible are removed from it, so whatever remains
    /// has scrolled out of view.
    /// </summary>
    public List<IUIListObject> VisibleItems = new List<IUIListObject>();


    public void TextureADD(Action picAdd)
    {
        textureAdd = picAdd;
    }
	
	public override void LateUpdate ()
    {
        base.LateUpdate();

	    foreach(IUIListObject item in visibleItems)
        {
            if (item.Data == null)
                continue;

            if (VisibleItems.Contains(item))
                VisibleItems.Remove(item);

            AlbaInfo = (UserInfo.AlbaResponseInfo)item.Data;

            if (!AlbaInfo.show)
            {
                AlbaInfo.show = true;
                NetworkBase.getInstance().LoadImage(AlbaInfo.MasterId, item.transform.FindChild("Photo"), false, 0);
                // Writes the changed info back so the row's stored data carries the updated show
                // flag.
                item.Data = AlbaInfo;
            }
        }

            foreach(IUIListObject item in VisibleItems)
            {
            if (item.Data == null)
                continue;

                AlbaInfo = (UserInfo.AlbaResponseInfo)item.Data;
                if (AlbaInfo.show)
                {
                    AlbaInfo.show = false;
                    item.Data = AlbaInfo;
                    if (textureAdd != null)
                        textureAdd();
                }
            }
        VisibleItems.Clear();

        VisibleItems.InsertRange(0, visibleItems);
    }
   


}
