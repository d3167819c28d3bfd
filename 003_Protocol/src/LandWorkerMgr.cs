/*
 * Tracks the registered land worker actors and hands structures (building dummies or farms) to
 * free workers. Workers join through AddWorker. A structure can reserve a worker in waitingList
 * through AddWaitingList, and PopWork later gives the structure to its reserved worker first, or
 * else to one picked by FindWorker, and sets isWorker on the object's DummyInfo or FarmInfo. A
 * worker counts as free when its state machine is in one of a fixed set of states, its workList is
 * empty, and it is not reserved. After most list changes workerCount is recomputed as standby idle
 * workers minus reservations and pushed to the HUD.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

public class LandWorkerMgr : ManagerBase<LandWorkerMgr> {
    /// <summary>
    /// Values 0 to 5 follow the order of typeList, and 0 to 2 also match workFarmKeyStringList
    /// ("tree" is Wuka, "fishinghole" is Beaver, "artifact" is WorkerDragon); None (-1) is returned
    /// when an actor's data type matches no entry.
    /// </summary>
    public enum WorkerType
    {
        None = -1,
        Wuka,
        Beaver,
        WorkerDragon,
        Huka,
        Winder,
        Cat,
    }

    enum WorkType
    {
        None,
        Farming,
        Building,
    }

    /// <summary>
    /// Index i here is read as WorkerType i by GetWorkerType and FindWorker(). It holds six
    /// entries, so WinderData and CatData map to Winder and Cat.
    /// </summary>
    List<Type> typeList = new List<Type>();
    /// <summary>
    /// FindWorker(StructureBase) casts each index here to a WorkerType, so reordering this list
    /// changes which worker type each work farm asks for first.
    /// </summary>
    List<string> workFarmKeyStringList = new List<string>();
    List<WorkerActor> workerList = new List<WorkerActor>();
    List<KeyValuePair<GameObject, WorkType>> workList = new List<KeyValuePair<GameObject, WorkType>>();
    /// <summary>
    /// Reservations pairing a structure object with the worker kept for it; the add paths refuse an
    /// object or actor that is already in the list, so each appears at most once.
    /// </summary>
    List<KeyValuePair<GameObject, WorkerActor>> waitingList = new List<KeyValuePair<GameObject, WorkerActor>>();

    public LandWorkerMgr()
    {
        typeList.Add(typeof(WukaData));
        typeList.Add(typeof(BeaverData));
        typeList.Add(typeof(WorkerDragonData));
        typeList.Add(typeof(HukaData));
        typeList.Add(typeof(WinderData));
        typeList.Add(typeof(CatData));

        workFarmKeyStringList.Add("tree");
        workFarmKeyStringList.Add("fishinghole");
        workFarmKeyStringList.Add("artifact");

        workerCount = 0;
    }

    public int workerCount
    {
        get; private set;
    }

    /// <summary>
    /// Counts every registered worker whatever its state or job, unlike workerCount; the setter is
    /// empty, so assignments are ignored.
    /// </summary>
    public int totalWorkerCount
    {
        get { return workerList.Count; }
        private set { }
    }

    /// <summary>
    /// Empties all three lists and zeroes the count but does not refresh the HUD; typeList and
    /// workFarmKeyStringList keep their contents.
    /// </summary>
    public void Reset()
    {
        if (workerList != null)
            workerList.Clear();

        if (workList != null)
            workList.Clear();

        if (waitingList != null)
            waitingList.Clear();

        workerCount = 0;
    }

    /// <summary>
    /// If obj is already reserved, only the count is refreshed. Otherwise a free worker is chosen
    /// by the same rules as FindWorker(obj); when none is found, nothing changes and the count is
    /// not refreshed.
    /// </summary>
    public void AddWaitingList(StructureBase obj)
    {
        if (HasWaiting(obj.gameObject))
        {
            RefreshWorkerCount();
            return;
        }

        WorkerActor actor = FindWorker(obj);

        if (actor != null)
        {
            KeyValuePair<GameObject, WorkerActor> pair =
                new KeyValuePair<GameObject, WorkerActor>(obj.gameObject, actor);

            if (!waitingList.Contains(pair))
                waitingList.Add(pair);

            RefreshWorkerCount();
        }
    }

    public void AddWaitingList(GameObject obj, WorkerActor actor)
    {
        // Rejects the pair when either the actor or the object is already reserved, so one worker
        // cannot be promised to two structures.
        if (HasWaiting(actor) ||
            HasWaiting(obj))
        {
            Debug.Log("return: " + actor.ToString() + "/" + obj.ToString());
            return;
        }
            

        KeyValuePair<GameObject, WorkerActor> pair =
            new KeyValuePair<GameObject, WorkerActor>(obj, actor);

        if (!waitingList.Contains(pair))
            waitingList.Add(pair);

        RefreshWorkerCount();
    }

    /// <summary>
    /// A (null, null) pair is the not-found result; callers test Key or Value for null instead of
    /// catching a missing entry.
    /// </summary>
    KeyValuePair<GameObject, WorkerActor> FindWaitingList(GameObject obj)
    {
        for (int i = 0; i < waitingList.Count; ++i)
        {
            if (waitingList[i].Key == obj)
                return waitingList[i];
        }

        return new KeyValuePair<GameObject, WorkerActor>(null, null);
    }

    KeyValuePair<GameObject, WorkerActor> FindWaitingList(WorkerActor actor)
    {
        for (int i = 0; i < waitingList.Count; ++i)
        {
            if (waitingList[i].Value == actor)
                return waitingList[i];
        }

        return new KeyValuePair<GameObject, WorkerActor>(null, null);
    }

    /// <summary>
    /// Removes only the reservation found for obj, and refreshes the count even when nothing was
    /// removed.
    /// </summary>
    public void RemoveWaitingList(GameObject obj)
    {
        KeyValuePair<GameObject, WorkerActor> pair = FindWaitingList(obj);
        if (pair.Key != null)
        {
            if (waitingList.Contains(pair))
                waitingList.Remove(pair);
        }

        RefreshWorkerCount();
    }

    /// <summary>
    /// Drops the jobs of every worker, clearing isWorker on the object of only the first job in
    /// each list; reservations stay, and the count is not refreshed.
    /// </summary>
    public void SetAllWorkerToReady()
    {
        for (int i = 0; i < workerList.Count; ++i)
        {
            WorkerActor actor = workerList[i];
            if (actor != null && actor.workList.Count > 0)
            {
                if (actor.workList[0].type == WorkerActor.EWorkType.Building)
                {
                    actor.workList[0].obj.GetComponent<DummyInfo>().isWorker = false;
                }
                else if (actor.workList[0].type == WorkerActor.EWorkType.Farming)
                {
                    actor.workList[0].obj.GetComponent<FarmInfo>().isWorker = false;
                }
                actor.workList.Clear();
            }
        }
    }

    bool HasWaiting(GameObject obj)
    {
        if (FindWaitingList(obj).Key != null)
            return true;

        return false;
    }

    public bool HasWaiting(WorkerActor actor)
    {
        if (FindWaitingList(actor).Value != null)
            return true;

        return false;
    }

    bool HasWaiting(GameObject obj, WorkerActor actor)
    {
        if (HasWaiting(obj) || HasWaiting(actor))
            return true;

        return false;
    }

    /// <summary>
    /// Returns the first worker in registration order that is free, unreserved and of the requested
    /// type, or null.
    /// </summary>
    public WorkerActor FindWorker(WorkerType workerType)
    {
        for (int i = 0; i < workerList.Count; ++i)
        {
            WorkerActor actor = workerList[i];

            if (IsReady(actor) &&
                !HasWaiting(actor) &&
                GetWorkerType(actor) == workerType)
                return actor;
        }

        return null;
    }

    /// <summary>
    /// Searches type by type in typeList order, so any free Wuka is picked before any Beaver, and
    /// so on up to Cat.
    /// </summary>
    public WorkerActor FindWorker()
    {
        for (int j = 0; j < typeList.Count; ++j)
        {
            WorkerType workerType = (WorkerType)j;

            for (int i = 0; i < workerList.Count; ++i)
            {
                WorkerActor actor = workerList[i];

                if (IsReady(actor) &&
                    !HasWaiting(actor) &&
                    GetWorkerType(actor) == workerType)
                    return actor;
            }
        }

        return null;
    }

    /// <summary>
    /// A worker is free only when both hold: its current state is one of the listed patrol, idle or
    /// movement states, and it has no queued work.
    /// </summary>
    bool IsReady(WorkerActor actor)
    {
        if (actor.StateMachine.currentState is BaseActor.PatrolState ||
            actor.StateMachine.currentState is BaseActor.IdleState ||
            actor.StateMachine.currentState is WorkerActor.StretchState ||
            actor.StateMachine.currentState is WorkerActor.JumpingState ||
            actor.StateMachine.currentState is WorkerActor.CallUpState ||
            actor.StateMachine.currentState is WorkerActor.MoveToPointState ||
            actor.StateMachine.currentState is WorkerActor.TeleportState)
        {
            if (actor.workList.Count == 0)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Matching uses exact type equality, so a component whose class derives from one of the listed
    /// data types gives None.
    /// </summary>
    WorkerType GetWorkerType(WorkerActor actor)
    {
        if (actor != null && actor.gameObject != null)
        {
            PawnBaseData pbd = actor.GetComponent<PawnBaseData>();
            if (pbd != null)
            {
                for (int i = 0; i < typeList.Count; ++i)
                {
                    if (typeList[i].Equals(pbd.GetType()))
                        return (WorkerType)i;
                }
            }
        }

        return WorkerType.None;
    }

    /// <summary>
    /// Registration alone does not refresh workerCount or the HUD.
    /// </summary>
    public void AddWorker(WorkerActor actor)
    {
        if (!workerList.Contains(actor))
            workerList.Add(actor);
    }

    /// <summary>
    /// Also removes any reservation held by this actor, so a removed worker cannot later be handed
    /// work through PopWork.
    /// </summary>
    public void RemoveWorker(WorkerActor actor)
    {
        if (workerList.Contains(actor))
            workerList.Remove(actor);
        waitingList.RemoveAll(p => p.Value == actor);
        ManagerBase<LandWorkerMgr>.instance.RefreshWorkerCount();
    }

    /// <summary>
    /// Only the first job of each worker is compared, so a worker with obj further down its
    /// workList is not found.
    /// </summary>
    public WorkerActor FindWorkingWorker(GameObject obj)
    {
        for (int i = 0; i < workerList.Count; ++i)
        {
            WorkerActor actor = workerList[i];
            if(actor.workList.Count > 0)
            {
                if (actor.workList[0].obj == obj)
                    return actor;
            }
        }

        return null;
    }

    public WorkerActor FindWorker(GameObject obj)
    {
        if (obj != null)
        {
            StructureBase sBase = obj.GetComponent<StructureBase>();
            return FindWorker(sBase);
        }

        return null;
    }

    /// <summary>
    /// Work farms pick a worker type from the structure's key; plant farms and building dummies
    /// take any free worker; other structure controllers get one only when their buildTime is 0.
    /// </summary>
    public WorkerActor FindWorker(StructureBase obj)
    {
        if (obj is StructureController)
        {
            StructureController sController = obj as StructureController;

            FarmBase farmBase = sController.farmInfo;
            if (sController != null && sController.mBldgIdx > 0 && farmBase != null
                && !(farmBase is RecipeFactoryInfo))
            {
                if (farmBase is WorkFarmInfo)
                {
                    for (int i = 0; i < workFarmKeyStringList.Count; ++i)
                    {
                        // Example: a key "fishinghole_2" fails the exact test for "tree", then
                        // starts with "fishinghole" at i = 1 and asks for a Beaver. The loop
                        // returns on the first matching key even if no worker is found, and a work
                        // farm whose key matches none of the three returns null.
                        if (sController.structureInfo.keyString == workFarmKeyStringList[i] || sController.structureInfo.keyString.StartsWith(workFarmKeyStringList[i]))
                        {
                            WorkerActor actor = FindWorker((WorkerType)i);
                            if (actor != null)
                                return actor;
                            else
                            {
                                // Fallback order when the preferred type is busy: Huka, then
                                // Winder, then Cat; Wuka, Beaver and WorkerDragon are never used
                                // as fallbacks.
                                actor = FindWorker(WorkerType.Huka);
                                if (actor != null)
                                    return actor;
                                else
                                {
                                    actor = FindWorker(WorkerType.Winder);
                                    if (actor != null)
                                        return actor;
                                    else
                                    {
                                        actor = FindWorker(WorkerType.Cat);
                                        if (actor != null)
                                            return actor;
                                        else
                                            return null;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (farmBase is PlantFarmInfo)
                {
                    WorkerActor actor = FindWorker();
                    if (actor != null)
                        return actor;
                }
            }
            else
            {
                // Reached for a RecipeFactoryInfo, a controller with mBldgIdx at or below 0, or
                // one with no farmInfo; here only a zero buildTime lets any free worker be picked.
                if (sController.structureInfo.buildTime == 0)
                {
                    WorkerActor actor = FindWorker();
                    if (actor != null)
                        return actor;
                }
            }
        }
        else
        {
            // Any other StructureBase that is not a DummyInfo gets no worker.
            DummyInfo dummyBase = obj as DummyInfo;

            if(dummyBase != null)
            {
                WorkerActor actor = FindWorker();
                if (actor != null)
                    return actor;
            }
        }

        return null;
    }

    /// <summary>
    /// True when at least one registered worker is free and unreserved, whatever its type.
    /// </summary>
    public bool IsPopWorker()
    {
        if (FindWorker() != null)
            return true;

        return false;
    }

    /// <summary>
    /// A structure already holding a reservation counts as able to get a worker, even if that
    /// worker is busy right now.
    /// </summary>
    public bool IsPopWorker(GameObject obj)
    {
        if (HasWaiting(obj))
            return true;

        WorkerActor actor = FindWorker(obj);

        if (actor != null)
            return true;

        return false;
    }

    bool CheckAlreadyWorker(GameObject obj)
    {
        for (int i = 0; i < workerList.Count; ++i)
        {
            WorkerActor actor = workerList[i];
            if (actor.workList.Count > 0)
            {
                if (actor.workList[0].obj == obj)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The HUD update is skipped when MainHud has no instance, but workerCount is still recomputed.
    /// </summary>
    public void RefreshWorkerCount()
    {
        workerCount = GetWorkerCount();

        if (MainHud.instance != null)
            MainHud.instance.coinInfo.SetWorkerCount();
    }

    /// <summary>
    /// Order matters: a structure already being worked returns true without a second assignment; a
    /// reserved worker is used before searching, so a reservation is honoured even if another type
    /// would be preferred.
    /// </summary>
    public bool PopWork(GameObject obj)
    {
        if (CheckAlreadyWorker(obj))
        {
            RefreshWorkerCount();
            return true;
        }
            

        KeyValuePair<GameObject, WorkerActor> waitingPair = FindWaitingList(obj);
        WorkerActor.EWorkType workType = GetWorkType(obj);

        if (waitingPair.Key != null && waitingPair.Value != null)//waitingList 우선
        {
            WorkerActor actor = waitingPair.Value;

            actor.AddWork(obj, workType);
            
            if (workType == WorkerActor.EWorkType.Building)
            {
                obj.GetComponent<DummyInfo>().isWorker = true;
            }
            else if (workType == WorkerActor.EWorkType.Farming)
            {
                obj.GetComponent<FarmInfo>().isWorker = true;
            }

            // Clearing the reservation after assigning keeps GetWorkerCount from subtracting this
            // worker a second time.
            RemoveWaitingList(obj);
            RefreshWorkerCount();
            return true;
        }

        WorkerActor actor1 = FindWorker(obj);

        if (actor1 != null)
        {            
            actor1.AddWork(obj, workType);

            if (workType == WorkerActor.EWorkType.Building)
            {
                obj.GetComponent<DummyInfo>().isWorker = true;
            }
            else if (workType == WorkerActor.EWorkType.Farming)
            {
                obj.GetComponent<FarmInfo>().isWorker = true;
            }

            RemoveWaitingList(obj);
            RefreshWorkerCount();
            return true;
        }

        RefreshWorkerCount();

        // No worker was found, so obj is left untouched and the caller gets false.
        return false;
    }

    /// <summary>
    /// The presence of a DummyInfo component alone decides Building; any object without one is
    /// treated as Farming.
    /// </summary>
    WorkerActor.EWorkType GetWorkType(GameObject obj)
    {
        DummyInfo dInfo = obj.GetComponent<DummyInfo>();

        WorkerActor.EWorkType type = dInfo != null ? WorkerActor.EWorkType.Building : WorkerActor.EWorkType.Farming;

        return type;
    }

    /// <summary>
    /// Example: 4 standby workers with empty workLists and 1 reservation give 3. The result is not
    /// clamped, so it can fall below zero when reserved actors are not counted as standby.
    /// </summary>
    public int GetWorkerCount()
    {
        int count = 0;

        for (int i = 0; i < workerList.Count; ++i)
        {
            if (workerList[i].isStandBy && workerList[i].workList.Count == 0)
            {
                count++;
            }

        }

        count -= waitingList.Count;

        return count;
    }

    /// <summary>
    /// Counts registered workers of the type whatever their state, so busy and reserved workers are
    /// included.
    /// </summary>
    public int GetTypeCount(WorkerType workerType)
    {
        int count = 0;
        for (int i = 0; i < workerList.Count; ++i)
        {
            WorkerActor actor = workerList[i];

            if (GetWorkerType(actor) == workerType)
                count++;
        }

        return count;
    }

    /// <summary>
    /// The int is cast without a range check; -1 counts workers whose data type matched nothing,
    /// and an index above 5 matches no worker and gives 0.
    /// </summary>
    public int GetTypeCount(int index)
    {
        int count = 0;
		WorkerType workerType = (WorkerType)index;
        for (int i = 0; i < workerList.Count; ++i)
        {
            WorkerActor actor = workerList[i];

            if (GetWorkerType(actor) == workerType)
                count++;
        }

        return count;
    }
}
