/*
 * Orders friend entries by descending point, so a sort puts the highest point first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FriendPointComparer : IComparer<UserInfo.FriendInfo>
{

    #region IComparer<UserInfo.FriendInfo> 成员

    public int Compare(UserInfo.FriendInfo x1, UserInfo.FriendInfo x2)
    {
        // Returning -1 for the larger point reverses the usual ascending order.
        if (x1.point > x2.point)
        {
            return -1;
        }
        else if (x1.point < x2.point)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    #endregion
}
