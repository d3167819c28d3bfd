/*
 * Swaps board blog photos in and out as list items scroll into and out of view. It runs after each
 * base LateUpdate. VisibleItems holds the previous frame's visible set, and each item's
 * BlogInfo.show flag records whether its photo is currently loaded. Items that newly appear get a
 * network image or a placeholder material, and items that have left view get a material by read
 * state and fire the textureAdd callback. Nothing loads until TextureADD supplies a non-negative
 * uidx.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoardPageBlogScroll : UIScrollList
{
    private UserInfo.BlogInfo blogInfo;
    private System.Action textureAdd;
    /// <summary>
    /// Starts at -1, meaning no uidx is set yet; LateUpdate stops early while it stays negative.
    /// </summary>
    long mUidx = -1;
    public List<IUIListObject> VisibleItems = new List<IUIListObject>();

    public void TextureADD(System.Action picAdd, long uidx)
    {
        textureAdd = picAdd;
        mUidx = uidx;
    }

    public override void LateUpdate()
    {
        base.LateUpdate();

        foreach (IUIListObject item in visibleItems) 
        {
            if (item.Data == null)
                continue;

            // Removing items that are still visible leaves in VisibleItems only the items that
            // scrolled out since last frame.
            if (VisibleItems.Contains(item))
                VisibleItems.Remove(item);

            blogInfo = (UserInfo.BlogInfo)item.Data;

            if (!blogInfo.show)
            {
                // This return leaves the whole LateUpdate, so the second loop and the refresh at
                // the end are skipped and VisibleItems keeps its old contents.
                if (mUidx < 0)
                    return;

                blogInfo.show = true;

                UserInfo.BoardInfo boardInfo = new UserInfo.BoardInfo();
                boardInfo.idx = blogInfo.blogIndex;
                boardInfo.fIdx = blogInfo.blogFirstidx;

                SimpleSprite photoSprite = item.transform.FindChild("Photo").GetComponent<SimpleSprite>();
                if (photoSprite != null)
                {
                    // Read blog entries request their image for this uidx and blog index; unread
                    // ones get the (0, 3) photo material instead.
                    if (Singleton<GameInfo>.instance.IsReadBlogData(boardInfo))
                        NetworkBase.getInstance().LoadBlogImage(mUidx, blogInfo.blogIndex, photoSprite.transform, blogInfo.ImageIndex);
                    else
                        item.transform.FindChild("Photo").renderer.material = Singleton<PictureManager>.instance.GetPhotoTex(0, 3);
                }
                

                (item as IEZDragDrop).Data = blogInfo;
            }
        }

        foreach (IUIListObject item in VisibleItems)
        {
            if (item.Data == null)
                continue;

            blogInfo = (UserInfo.BlogInfo)item.Data;

            if (blogInfo.show)
            {
                blogInfo.show = false;

                UserInfo.BoardInfo boardInfo = new UserInfo.BoardInfo();
                boardInfo.idx = blogInfo.blogIndex;
                boardInfo.fIdx = blogInfo.blogFirstidx;

                // Leaving view resets the photo to the (0, 2) material if read or (0, 3) if not.
                if (Singleton<GameInfo>.instance.IsReadBlogData(boardInfo))
                    item.transform.FindChild("Photo").renderer.material = Singleton<PictureManager>.instance.GetPhotoTex(0, 2);
                else
                    item.transform.FindChild("Photo").renderer.material = Singleton<PictureManager>.instance.GetPhotoTex(0, 3);

                (item as IEZDragDrop).Data = blogInfo;

                if (textureAdd != null)
                    textureAdd();
            }
        }

        // Snapshots the base list's current visible items so that next frame's comparison can find
        // which ones left.
        VisibleItems.Clear();
        VisibleItems.InsertRange(0, visibleItems);
    }
}
