/*
 * Inspector-set fields: a list item's visit and add buttons, and a page holding a user index.
 */
using UnityEngine;

public class SocialFriendItem : UIListItemContainer
{
	public UIButton visitButton;
	public UIButton addButton;
}

public class SocialShip : GUIControllerBase
{
	public long uidx;
}
