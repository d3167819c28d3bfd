/*
 * Declares a scroll list that adds nothing to UIScrollList.
 */
using UnityEngine;

public class GiftItemScrollList : UIScrollList
{
}
