/*
 * Holds a farm list and a pearl count; mFarmInfos creates the list on first read, so it never
 * returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public class AllImmediately
{
    public List<FarmBase> farmInfos;
    public int mPearCount;

    public List<FarmBase> mFarmInfos
    {
        get
        {
            if (null == farmInfos)
            {
                farmInfos = new List<FarmBase>();
            }
            return farmInfos;
        }
    }
}
