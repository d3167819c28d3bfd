/*
 * Pairs a worker index and level with its TableInfo.WorkerInfo row.
 */
using UnityEngine;

public struct WorkerInfo
{
    public int index;
    public int level;
    public TableInfo.WorkerInfo info;
}
