/*
 * An empty list item container type that adds nothing to UIListItemContainer.
 */
using UnityEngine;

public class BoardItem : UIListItemContainer {
}
