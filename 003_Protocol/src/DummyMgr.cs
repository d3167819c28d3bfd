/*
 * Keeps a list of DummyInfo entries without duplicates: Add skips an entry already present, Remove
 * ignores one that is absent.
 */
using System.Collections.Generic;
using ClientFrameWork;

public class DummyMgr : ManagerBase<DummyMgr, DummyInfo>
{
    public List<DummyInfo> list = new List<DummyInfo>();

    public void Add(DummyInfo info)
    {
        if (list.Contains(info) == false) list.Add(info);
    }

    public void Remove(DummyInfo info)
    {
        if (list.Contains(info)) list.Remove(info);
    }

    public override void RemoveAll()
    {
        list.Clear();        
    }
}
