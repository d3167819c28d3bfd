/*
 * Sorts friend and worker lists in place with List.Sort and hand-written comparers. Most comparers
 * put larger values first and end on fIdx, so two entries tie only when all their keys match. The
 * two battle sorts also read the item timestamp and the current time from UserInfo. The
 * battle-ability sort looks up hero and equipment tables on every comparison.
 */
using System;
using System.Collections.Generic;

public class SortMgr : Singleton<SortMgr>
{
    public void FollowingListSortBySP(List<UserInfo.FriendInfo> friendList)
    {
        if(friendList == null)
            return;
        
        // Order is i_grade descending, then point descending, then fIdx descending; a null list is
        // left alone.
        friendList.Sort(delegate(UserInfo.FriendInfo x, UserInfo.FriendInfo y)
        {
            if(x.i_grade < y.i_grade)
                return 1;
            if(x.i_grade > y.i_grade)
                return -1;
            if(x.point < y.point)
                return 1;
            if(x.point > y.point)
                return -1;
            if(x.fIdx < y.fIdx)
                return 1;
            if(x.fIdx > y.fIdx)
                return -1;
            return 0;
        });
    }

    public void FollowingListSortByFriendSP(List<UserInfo.FriendInfo> friendList)
    {
        if(friendList == null)
            return;

        friendList.Sort(delegate(UserInfo.FriendInfo x, UserInfo.FriendInfo y)
        {
            // Two entries whose fIdx is 0 compare equal to each other.
            if(x.fIdx == 0L && y.fIdx == 0L)
                return 0;
            // After that check, entries are ordered by u_grade, then u_sp, then fIdx, each
            // descending.
            if(x.u_grade < y.u_grade)
                return 1;
            if(x.u_grade > y.u_grade)
                return -1;
            if(x.u_sp < y.u_sp)
                return 1;
            if(x.u_sp > y.u_sp)
                return -1;
            if(x.fIdx < y.fIdx)
                return 1;
            if(x.fIdx > y.fIdx)
                return -1;
            return 0;
        });
    }

    public void FollowingListSortByHighLevel(List<UserInfo.FriendInfo> friendList)
    {
        if(friendList == null)
            return;

        friendList.Sort(delegate(UserInfo.FriendInfo x, UserInfo.FriendInfo y)
        {
            // Order is level, then u_grade, then fIdx, all descending.
            if(x.level < y.level)
                return 1;
            if(x.level > y.level)
                return -1;
            if(x.u_grade < y.u_grade)
                return 1;
            if(x.u_grade > y.u_grade)
                return -1;
            if(x.fIdx < y.fIdx)
                return 1;
            if(x.fIdx > y.fIdx)
                return -1;
            return 0;
        });
    }

    public void FollowingListSortByLowLevel(List<UserInfo.FriendInfo> friendList)
    {
        if(friendList == null)
            return;

        friendList.Sort(delegate(UserInfo.FriendInfo x, UserInfo.FriendInfo y)
        {
            // Level and u_grade sort ascending here, but the final fIdx tie-break stays descending
            // as in the other sorts.
            if(x.level > y.level)
                return 1;
            if(x.level < y.level)
                return -1;
            if(x.u_grade > y.u_grade)
                return 1;
            if(x.u_grade < y.u_grade)
                return -1;
            if(x.fIdx < y.fIdx)
                return 1;
            if(x.fIdx > y.fIdx)
                return -1;
            return 0;
        });
    }

    public List<UserInfo.FriendInfo> FriendInfoListSortByBattleAbillty(List<UserInfo.FriendInfo> friendList)
    {
        // These variables live outside the comparer and are overwritten on every comparison, so
        // they mean nothing once Sort returns.
        int xCalcAtk;
        int xCalcDef;
        int yCalcAtk;
        int yCalcDef;
        int xHeroTotal;
        int yHeroTotal;

        if (friendList == null)
            return new List<UserInfo.FriendInfo>();

        friendList.Sort(delegate (UserInfo.FriendInfo x, UserInfo.FriendInfo y)
        {
            TableInfo.HeroDataInfo xHeroInfo = Singleton<TableInfo>.instance.GetHeroDataInfo(x.type);
            TableInfo.HeroDataInfo yHeroInfo = Singleton<TableInfo>.instance.GetHeroDataInfo(y.type);

            xCalcAtk = Singleton<TableInfo>.instance.GetEquipmentItemInfo(x.weaponType).effectAtk;
            xCalcDef = Singleton<TableInfo>.instance.GetEquipmentItemInfo(x.armorType).effectDef;

            yCalcAtk = Singleton<TableInfo>.instance.GetEquipmentItemInfo(y.weaponType).effectAtk;
            yCalcDef = Singleton<TableInfo>.instance.GetEquipmentItemInfo(y.armorType).effectDef;

            // The score adds the friend's own atk and def, the hero table's defence and damage for
            // its type, and the weapon's effectAtk plus the armor's effectDef. Each comparison
            // repeats the three table lookups for each side.
            xHeroTotal = (x.atk + x.def) + (xHeroInfo.defence + xHeroInfo.damage) + (xCalcAtk + xCalcDef);
            yHeroTotal = (y.atk + y.def) + (yHeroInfo.damage + yHeroInfo.defence) + (yCalcAtk + yCalcDef);

            // While the item stamp is later than the current timestamp, battle times are ignored:
            // score, then level, then fIdx, all descending.
            if (Singleton<UserInfo>.instance.battles.inUseItemStamp > Singleton<UserInfo>.instance.timestamp)
            {
                if (xHeroTotal < yHeroTotal)
                    return 1;
                if (xHeroTotal > yHeroTotal)
                    return -1;
                if (x.level < y.level)
                    return 1;
                if (x.level > y.level)
                    return -1;
                if (x.fIdx < y.fIdx)
                    return 1;
                if (x.fIdx > y.fIdx)
                    return -1;
                return 0;
            }
            else if (x.didBattleTime + 24 * 60 * 60 < (int)Singleton<UserInfo>.instance.timestamp && y.didBattleTime + 24 * 60 * 60< (int)Singleton<UserInfo>.instance.timestamp)
            {
                if (xHeroTotal < yHeroTotal)
                    return 1;
                if (xHeroTotal > yHeroTotal)
                    return -1;
                if (x.level < y.level)
                    return 1;
                if (x.level > y.level)
                    return -1;
                if (x.fIdx < y.fIdx)
                    return 1;
                if (x.fIdx > y.fIdx)
                    return -1;
                return 0;
            }
            else
            {
                // Otherwise the earlier didBattleTime goes first. Equal times compare equal.
                if (x.didBattleTime < y.didBattleTime)
                    return -1;
                if (x.didBattleTime > y.didBattleTime)
                    return 1;
                return 0;
            }
        });
            
        // The same list object is returned, reordered; only a null input yields a new empty list.
        return friendList;
    }
    public List<UserInfo.FriendInfo> FollowingListSortForBattle(List<UserInfo.FriendInfo> followingList)
    {
        if (followingList == null)
            return new List<UserInfo.FriendInfo>();

        followingList.Sort(delegate (UserInfo.FriendInfo x, UserInfo.FriendInfo y)
        {
            // While the item is active, only atk + def counts, higher first.
            if (Singleton<UserInfo>.instance.battles.inUseItemStamp > Singleton<UserInfo>.instance.timestamp)
            {
                if (x.atk + x.def < y.atk + y.def)
                    return 1;
                if (x.atk + x.def > y.atk + y.def)
                    return -1;
                return 0;
            }
            // Otherwise the older didBattleTime comes first, and ties are broken by atk + def,
            // higher first.
            if (x.didBattleTime > y.didBattleTime)
                return 1;
            if(x.didBattleTime < y.didBattleTime)
                return -1;
            if (x.atk + x.def < y.atk + y.def)
                return 1;
            if (x.atk + x.def > y.atk + y.def)
                return -1;
            return 0;
        });

        return followingList;

    }

    public List<WorkerInfo> WorkListSortLevel(List<WorkerInfo> workerList)
    {
        if (workerList == null)
            return workerList;

        workerList.Sort(delegate (WorkerInfo x, WorkerInfo y)
        {
            // Order is level ascending, then index ascending; a null list is returned as null.
            if (x.level > y.level)
                return 1;
            if (x.level < y.level)
                return -1;
            if (x.index > y.index)
                return 1;
            if (x.index < y.index)
                return -1;
            return 0;
        });

        return workerList;
    }
}
