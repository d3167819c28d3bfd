/*
 * Loads board profile photos for items entering view and resets them when they leave, comparing
 * with the previous frame's VisibleItems snapshot. The BoardInfo.show flag on each item's data
 * marks a loaded photo, so each image is requested once per appearance. Users reported inactive by
 * PictureManager are skipped in both directions. The optional textureAdd callback runs once for
 * each item that leaves view.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoardPageScroll : UIScrollList
{
    private UserInfo.BoardInfo boardInfo;

    private System.Action textureAdd;

    public List<IUIListObject> VisibleItems = new List<IUIListObject>();

    public void TextureADD(System.Action picAdd)
    {
        textureAdd = picAdd;
    }

    public override void LateUpdate()
    {
        base.LateUpdate();

        foreach (IUIListObject item in visibleItems)
        {
            if (item.Data == null)
                continue;

            // What remains in VisibleItems after this pass is exactly the set of items no longer
            // visible.
            if (VisibleItems.Contains(item))
                VisibleItems.Remove(item);

            boardInfo = (UserInfo.BoardInfo)item.Data;

            if (!boardInfo.show)
            {
                boardInfo.show = true;

                if (!Singleton<PictureManager>.instance.IsInactiveUser(boardInfo.fIdx))
                    NetworkBase.getInstance().LoadImage(boardInfo.fIdx, item.transform.FindChild("Photo"), false, 0);

                (item as IEZDragDrop).Data = boardInfo;
            }
        }

        foreach (IUIListObject item in VisibleItems)
        {
            if (item.Data == null)
                continue;

            boardInfo = (UserInfo.BoardInfo)item.Data;

            if (boardInfo.show)
            {
                boardInfo.show = false;
                // The photo child is assumed to carry a SimpleSprite; its material is replaced
                // with the (0, 1) photo texture.
                SimpleSprite spr = item.transform.FindChild("Photo").GetComponent<SimpleSprite>();

                if (!Singleton<PictureManager>.instance.IsInactiveUser(boardInfo.fIdx))
                    spr.renderer.material = Singleton<PictureManager>.instance.GetPhotoTex(0, 1);

                (item as IEZDragDrop).Data = boardInfo;

                if (textureAdd != null)
                    textureAdd();
            }
        }

        // Stores this frame's visible items for the next LateUpdate's comparison.
        VisibleItems.Clear();
        VisibleItems.InsertRange(0, visibleItems);
    }
}
