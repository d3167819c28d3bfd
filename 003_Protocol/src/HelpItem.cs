/*
 * Subclass of UIListItemContainer that adds no members of its own.
 */
using UnityEngine;

public class HelpItem : UIListItemContainer
{
}
