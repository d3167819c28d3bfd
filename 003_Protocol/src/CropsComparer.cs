/*
 * Sorts CropsInfo by ascending info.level, then by ascending index; for example, level 2 index 5
 * comes before level 2 index 7, which comes before any level 3.
 */
using System.Collections.Generic;

public class CropsComparer : IComparer<CropsInfo>
{
    public int Compare(CropsInfo x, CropsInfo y)
    {
        if (x.info.level > y.info.level)
        {
            return 1;
        }
        if (x.info.level < y.info.level)
        {
            return -1;
        }
        if (x.index > y.index)
        {
            return 1;
        }
        if (x.index < y.index)
        {
            return -1;
        }
        return 0;
    }
}
