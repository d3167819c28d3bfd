/*
 * An empty list item container subclass with no members beyond those it inherits.
 */
using UnityEngine;

public class BoardItemDetailMain : UIListItemContainer {
}
