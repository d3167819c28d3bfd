/*
 * Holds the farm list and keeps plantFarmCount equal to its number of PlantFarmInfo entries;
 * Refresh calls Refresh on each entry in list order.
 */
using System.Collections.Generic;
using ClientFrameWork;

public class FarmMgr : ManagerBase<FarmMgr, FarmBase>
{
    public List<FarmBase> list = new List<FarmBase>();
    public int plantFarmCount;

    public void Add(FarmBase paramBase)
    {
        list.Add(paramBase);
        CalcFarmCount();
    }

    public void Remove(FarmBase paramBase)
    {
        if (list.Contains(paramBase))
        {
            list.Remove(paramBase);
            CalcFarmCount();
        }
    }

	public override void RemoveAll()
	{
		list.Clear();
	}

    /// <summary>
    /// Full rescan instead of an increment, so an entry added twice counts twice and removing one
    /// copy lowers the count by one.
    /// </summary>
    void CalcFarmCount()
    {
        int temp1 = 0;
        int temp2 = 0;
        
        for(int i = 0; i < list.Count; ++i)
        {
            FarmBase tObject = list[i];
            if (tObject is PlantFarmInfo) { ++temp1; continue; }
        }

        plantFarmCount = temp1;
    }

    public void Refresh()
    {
        for(int i = 0; i < list.Count; ++i) 
        {
            list[i].Refresh();
        }
    }
}
