/*
 * Holds, as a singleton, the fixed timing table that SkillControllerNew uses to decide when the
 * skill buttons pop up. LoadData builds three lists of nineteen (time, chance) rows, and the
 * controller reads row skillCoolIndex of datasArray[0], so LoadData must run before the
 * controller's ResetSkillCoolTime or TryToAppearSkill read the table.
 */
using ClientFrameWork;
using System.Collections.Generic;
using UnityEngine;

public class SkillActivationData : Singleton<SkillActivationData>
{
    /// <summary>
    /// One step of the appearance schedule: time is the seconds of Time.deltaTime the controller
    /// waits at this step, and chance, truncated to int, is compared with a roll from 0 to 99, so
    /// it works as a percentage.
    /// </summary>
    public struct ActivationDataBase
    {
        public float time;
        public float chance;

        public ActivationDataBase(float time, float chance)
        {
            this.time = time;
            this.chance = chance;
        }
    }

    public List<ActivationDataBase> SkillActivationDatas = new List<ActivationDataBase>();
    /// <summary>
    /// Three slots that stay null until LoadData fills them; all three lists get the same nineteen
    /// rows.
    /// </summary>
    public List<ActivationDataBase>[] datasArray = new List<ActivationDataBase>[3]
    {
        null,
        null,
        null
    };

    public void LoadData()
    {
        // Slot 2 is filled last, so a non-null slot 2 means the table was already built and a
        // repeat call does nothing.
        if (datasArray[2] != null) return;

        datasArray[0] = new List<ActivationDataBase>();
        datasArray[1] = new List<ActivationDataBase>();
        datasArray[2] = new List<ActivationDataBase>();

        // Inserting at index i into a list of length i appends, so row i lands at index i. Worked
        // path: wait 2 s and roll at 5%, then each later row waits 1 s with a higher chance; row
        // 16 has chance 100, which every roll 0–99 beats, so after about 2 + 16 = 18 seconds
        // without a shown skill the buttons always appear.
        datasArray[0].Insert(0, new ActivationDataBase(2, 5));
        datasArray[0].Insert(1, new ActivationDataBase(1, 10));
        datasArray[0].Insert(2, new ActivationDataBase(1, 15));
        datasArray[0].Insert(3, new ActivationDataBase(1, 20));
        datasArray[0].Insert(4, new ActivationDataBase(1, 20));
        datasArray[0].Insert(5, new ActivationDataBase(1, 30));
        datasArray[0].Insert(6, new ActivationDataBase(1, 35));
        datasArray[0].Insert(7, new ActivationDataBase(1, 40));
        datasArray[0].Insert(8, new ActivationDataBase(1, 40));
        datasArray[0].Insert(9, new ActivationDataBase(1, 60));
        datasArray[0].Insert(10, new ActivationDataBase(1, 60));
        datasArray[0].Insert(11, new ActivationDataBase(1, 70));
        datasArray[0].Insert(12, new ActivationDataBase(1, 70));
        datasArray[0].Insert(13, new ActivationDataBase(1, 70));
        datasArray[0].Insert(14, new ActivationDataBase(1, 80));
        datasArray[0].Insert(15, new ActivationDataBase(1, 90));
        datasArray[0].Insert(16, new ActivationDataBase(1, 100));
        datasArray[0].Insert(17, new ActivationDataBase(1, 100));
        datasArray[0].Insert(18, new ActivationDataBase(1, 100));

        datasArray[1].Insert(0, new ActivationDataBase(2, 5));
        datasArray[1].Insert(1, new ActivationDataBase(1, 10));
        datasArray[1].Insert(2, new ActivationDataBase(1, 15));
        datasArray[1].Insert(3, new ActivationDataBase(1, 20));
        datasArray[1].Insert(4, new ActivationDataBase(1, 20));
        datasArray[1].Insert(5, new ActivationDataBase(1, 30));
        datasArray[1].Insert(6, new ActivationDataBase(1, 35));
        datasArray[1].Insert(7, new ActivationDataBase(1, 40));
        datasArray[1].Insert(8, new ActivationDataBase(1, 40));
        datasArray[1].Insert(9, new ActivationDataBase(1, 60));
        datasArray[1].Insert(10, new ActivationDataBase(1, 60));
        datasArray[1].Insert(11, new ActivationDataBase(1, 70));
        datasArray[1].Insert(12, new ActivationDataBase(1, 70));
        datasArray[1].Insert(13, new ActivationDataBase(1, 70));
        datasArray[1].Insert(14, new ActivationDataBase(1, 80));
        datasArray[1].Insert(15, new ActivationDataBase(1, 90));
        datasArray[1].Insert(16, new ActivationDataBase(1, 100));
        datasArray[1].Insert(17, new ActivationDataBase(1, 100));
        datasArray[1].Insert(18, new ActivationDataBase(1, 100));

        datasArray[2].Insert(0, new ActivationDataBase(2, 5));
        datasArray[2].Insert(1, new ActivationDataBase(1, 10));
        datasArray[2].Insert(2, new ActivationDataBase(1, 15));
        datasArray[2].Insert(3, new ActivationDataBase(1, 20));
        datasArray[2].Insert(4, new ActivationDataBase(1, 20));
        datasArray[2].Insert(5, new ActivationDataBase(1, 30));
        datasArray[2].Insert(6, new ActivationDataBase(1, 35));
        datasArray[2].Insert(7, new ActivationDataBase(1, 40));
        datasArray[2].Insert(8, new ActivationDataBase(1, 40));
        datasArray[2].Insert(9, new ActivationDataBase(1, 60));
        datasArray[2].Insert(10, new ActivationDataBase(1, 60));
        datasArray[2].Insert(11, new ActivationDataBase(1, 70));
        datasArray[2].Insert(12, new ActivationDataBase(1, 70));
        datasArray[2].Insert(13, new ActivationDataBase(1, 70));
        datasArray[2].Insert(14, new ActivationDataBase(1, 80));
        datasArray[2].Insert(15, new ActivationDataBase(1, 90));
        datasArray[2].Insert(16, new ActivationDataBase(1, 100));
        datasArray[2].Insert(17, new ActivationDataBase(1, 100));
        datasArray[2].Insert(18, new ActivationDataBase(1, 100));
    }
}
