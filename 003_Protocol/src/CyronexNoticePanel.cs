/*
 * List item container that adds one public string field, detailLink, to each item.
 */
using UnityEngine;

public class CyronexNoticePanel : UIListItemContainer
{
    public string detailLink;
}
