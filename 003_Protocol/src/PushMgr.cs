/*
 * Turns the player's buildings into scheduled local notifications. MappingFarmList rebuilds
 * farmList from a list of FarmBase objects, keeping only those whose category is switched on in
 * OptionMgr, and stamps each with a completion time. MakeLocalNotification then rebuilds pushDic
 * from the entries still growing, keeping the earliest time per key string. SetSchedule joins
 * those entries into one string for EtceteraBindingAndroid.AddScheduls. MappingFarmList must run
 * first, because MakeLocalNotification only reads the farmList left by the last mapping.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PushMgr : ManagerBase<PushMgr>
{
    public enum FARM_TYPE { farm, ranch, factory, auto, worker };

    /// <summary>
    /// One pending completion: the building's state, its completion timestamp, a category and the
    /// key string that groups notifications and selects their text.
    /// </summary>
    public struct PushData
    {
        public FarmBase.EPlantsState plantsState;
        public double completeTime;
        public int gainproductIndex;
        public FARM_TYPE type;
        public string keystring;

        public PushData(FarmBase.EPlantsState _plantState, double _completeTime, int _gainproductIndex, FARM_TYPE _type, string _keystring)
        {
            this.plantsState = _plantState;
            this.completeTime = _completeTime;
            this.gainproductIndex = _gainproductIndex;
            this.type = _type;
            this.keystring = _keystring;
        }
    };
    /// <summary>
    /// Rebuilt from scratch by every MappingFarmList call and read by MakeLocalNotification.
    /// </summary>
    public List<PushData> farmList;
    /// <summary>
    /// Maps a key string to the earliest completion time seen for it, in whole seconds; emptied at
    /// the start of each MakeLocalNotification.
    /// </summary>
    private Dictionary<string, int> pushDic;

    public PushMgr()
    {
        pushDic = new Dictionary<string, int>();
        farmList = new List<PushData>();
    }


    /// <summary>
    /// Holds no state of its own; reads and writes GlobalSceneController.instance.IsPush directly.
    /// </summary>
    public bool isPush
    {
        get
        {
            return GlobalSceneController.instance.IsPush;
        }
        set
        {
            GlobalSceneController.instance.IsPush = value;
        }
    }

    /// <summary>
    /// Adds the timer's totalTime and a fixed 20 seconds to the current UTC Unix timestamp, e.g.
    /// now 1,000,000 and totalTime 300 give 1,000,320.
    /// </summary>
    public double GetTimestamp(CustomTimer timer)
    {
        DateTime now = DateTime.UtcNow;
        return CustomTimer.ConvertToUnixTimestamp(now) + timer.totalTime + 20d;
    }

    public void MappingFarmList(List<FarmBase> list)
    {
        // Cleared first so repeated mappings replace the list instead of appending to it.
        farmList.Clear();

        foreach (FarmBase fi in list)
        {
            // Each branch needs both the type test and its option switch, so a category switched
            // off in OptionMgr produces no entry.
            if ((fi is RanchFarmInfo) && Singleton<OptionMgr>.instance.GetRanchFarm())
            {
                RanchFarmInfo ranchfarminfo = fi as RanchFarmInfo;
                PushData pd = new PushData();
                pd.plantsState = ranchfarminfo.plantsState;
                pd.completeTime = GetTimestamp(ranchfarminfo.timer);
                pd.type = FARM_TYPE.ranch;
                pd.keystring = ranchfarminfo.productInfo.keyString;
                farmList.Add(pd);
            }
            else if ((fi is AutoFarmInfo) && Singleton<OptionMgr>.instance.GetGoldFactory())
            {
                AutoFarmInfo autofarminfo = fi as AutoFarmInfo;
                PushData pd = new PushData();
                pd.plantsState = autofarminfo.plantsState;
                pd.completeTime = GetTimestamp(autofarminfo.timer);
                pd.type = FARM_TYPE.factory;
                pd.keystring = autofarminfo.decoInfo.keyString;
                farmList.Add(pd);
            }
            else if ((fi is FactoryInfo) && Singleton<OptionMgr>.instance.GetProductFactory())
            {
                FactoryInfo factoryinfo = fi as FactoryInfo;
                PushData pd = new PushData();
                pd.plantsState = factoryinfo.plantsState;
                pd.completeTime = GetTimestamp(factoryinfo.timer);
                pd.type = FARM_TYPE.factory;

                pd.keystring = factoryinfo.productInfo.keyString;
                farmList.Add(pd);

            }
            else if ((fi is WorkFarmInfo) && Singleton<OptionMgr>.instance.GetProductFactory())
            {
                WorkFarmInfo autofarminfo = fi as WorkFarmInfo;
                PushData pd = new PushData();

                TableInfo.ItemInfo data = Singleton<TableInfo>.instance.GetItemInfo(autofarminfo.mProductIndex);

                pd.plantsState = autofarminfo.plantsState;
                pd.completeTime = GetTimestamp(autofarminfo.timer);
                pd.type = FARM_TYPE.worker;

                pd.keystring = data.keyString;
                farmList.Add(pd);
            }
            else if ((fi is PlantFarmInfo) && Singleton<OptionMgr>.instance.GetPlantFarm())
            {
                PlantFarmInfo plantfarminfo = fi as PlantFarmInfo;
                // A plant farm with no plantInfo has nothing growing and is skipped.
                if (plantfarminfo.plantInfo == null) continue;
                PushData pd = new PushData();
                pd.plantsState = plantfarminfo.plantsState;
                pd.completeTime = GetTimestamp(plantfarminfo.timer);
                pd.type = FARM_TYPE.farm;
                pd.keystring = plantfarminfo.plantInfo.keyString;
                farmList.Add(pd);
            }
        }
    }

    public void MakeLocalNotification()
    {
        // On a device whose model string contains "M110S", nothing is scheduled and pushDic keeps
        // its previous contents.
        if (SystemInfo.deviceModel.Contains("M110S"))
        {
            return;
        }
        else
        {
            pushDic.Clear();

            for(int i=0; i<farmList.Count; i++)
            {
                // Only SPROUT and INTERMEDIATE entries still have a completion to announce.
                if (farmList[i].plantsState == FarmBase.EPlantsState.SPROUT || farmList[i].plantsState == FarmBase.EPlantsState.INTERMEDIATE)
                {
                    // The cast to int drops the fractional part of the timestamp.
                    AddScheduleNotification(farmList[i].keystring, (int)farmList[i].completeTime);
                }
            }

            SetSchedule();
        }
    }

    public void AddScheduleNotification(string keystring, int time)
    {
        // An empty key string cannot be scheduled and is ignored.
        if (keystring == string.Empty) return;

        double now;

        if (GlobalSceneController.instance.currentScene == SceneType.Main)
            now = ManagerBase<LandMgr>.instance.dMainTime;
        else
            now = ManagerBase<LandMgr>.instance.dMainTime;

        // A new key is stored only if its time is later than now, and a known key is replaced only
        // by an earlier time. For key times 500, 400 and 600, the stored value ends at 400.
        if (pushDic.ContainsKey(keystring) == false)
        {
            if (time > now)
            {
                pushDic.Add(keystring, time);
            }
        }
        else
        {
            if (time < pushDic[keystring])
            {
                pushDic.Remove(keystring);
                pushDic.Add(keystring, time);
            }
        }
    }

    /// <summary>
    /// Builds one record per key as "index,time,text,description", taking the index and description
    /// from the key's push entry and the text from entry 50607, and joins the records with "&amp;".
    /// For example: "12,1000320,T,D1&amp;15,1000500,T,D2".
    /// </summary>
    public void SetSchedule()
    {
        string strText = string.Empty;
        bool first = true;
        string stringTabelType = string.Empty;

        foreach (var push in pushDic)
        {
            string contentString = string.Empty;
            // The separator is added only after a record has actually been written, because first
            // turns false only at the end of a written record.
            if (first == false)
                contentString = "&";

            // A key with no push description is logged and left out of the string.
            if (Singleton<LanguageMgr>.instance.GetPushDescExist(push.Key) == false)
            {
                Debug.Log("error PushMgr.SetSchedule(push.Key= " + push.Key + ") not find LanguageMgr description!!!!");
                continue;
            }

            contentString += Singleton<LanguageMgr>.instance.GetPushDesc(push.Key).index;
            contentString += ",";
            contentString += push.Value;
            contentString += ",";
            contentString += Singleton<LanguageMgr>.instance.GetEtc(50607).explanation;
            contentString += ",";
            contentString += Singleton<LanguageMgr>.instance.GetPushDesc(push.Key).description;

            strText += contentString;
            first = false;
        }

        // The check counts pushDic entries, not written records, so an empty string is passed when
        // every key lacked a description.
        if(pushDic.Count > 0)
        {
            EtceteraBindingAndroid.AddScheduls(strText);
        }
    }
}
