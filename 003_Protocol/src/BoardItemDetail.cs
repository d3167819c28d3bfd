/*
 * An empty list item container subclass that adds no fields or behavior of its own.
 */
using UnityEngine;

public class BoardItemDetail : UIListItemContainer {
    
}
