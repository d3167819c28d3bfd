/*
 * A list item container type with no members beyond UIListItemContainer.
 */
using UnityEngine;

public class BoardItemLoading : UIListItemContainer {
}
