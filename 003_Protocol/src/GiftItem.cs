/*
 * Declares a list item container that adds nothing to its base.
 */
using UnityEngine;

public class GiftItem : UIListItemContainer
{

}
