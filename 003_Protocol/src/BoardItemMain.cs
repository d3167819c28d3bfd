/*
 * Declares a list item container type that adds no members of its own.
 */
using UnityEngine;

public class BoardItemMain : UIListItemContainer {
}
