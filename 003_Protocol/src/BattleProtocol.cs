/*
 * Sends battle requests to the server and applies its battle replies to the shared
 * Singleton<UserInfo>.instance.battles state and to the attached battle panel. Each Req method
 * builds a JSON array that starts with the account uidx and sends it under a Protocol.Battle
 * command. Process routes each reply by its "cmd" value to the matching Process handler. A
 * finished battle goes s_end, then ProcessBattleEnd calls ReqEndResult, and ProcessEndResult
 * parses the end_result reply into resultInfoList. Callbacks saved by ReqBattleEnd and
 * ReqBattleRecord run once when their reply arrives and are then cleared.
 */
using System;
using Protocol;
using UnityEngine;
using System.Collections.Generic;
using VK;

public class BattleProtocol : Protocol.ProtocolBase
{
    /// <summary>
    /// One-shot callback saved by ReqBattleRecord. Process runs it after ProcessRecord and then
    /// nulls it, and a second ReqBattleRecord before the reply replaces the first.
    /// </summary>
    public System.Action ProcessRecordListAfterEvent;
    /// <summary>
    /// Saved by ReqBattleEnd only when a callback is passed. ProcessEndResult runs and clears it
    /// only when the reply has an "info" field; otherwise it stays pending for the next end_result
    /// reply.
    /// </summary>
    public System.Action ProcessEndResultEvent;
    /// <summary>
    /// Set by ReqUseResurrection before sending, so the item-108 reply knows which object to
    /// revive. ProcessUseItem ignores that reply while this is null.
    /// </summary>
    public GameObject resurrectionChar;
    /// <summary>
    /// Every handler checks this for null before calling the panel. In the potion branch a null
    /// panel also skips the counter and inventory updates.
    /// </summary>
    public BattlePagePanel battlPanel;

    public override void Process(JSONObject jsonObject)
    {
        // Any exception from a handler is logged with the whole packet and not rethrown, such as a
        // missing index, a failed cast or int.Parse on a bad string. The rest of that handler's
        // updates are lost for that packet.
        try
        {
            int cmd = (int)jsonObject["cmd"].ln;
            switch (cmd)
            {
                case (int)Protocol.Battle.s_start: ProcessBattleStart(jsonObject); break;
                case (int)Protocol.Battle.s_end: ProcessBattleEnd(jsonObject); break;
                case (int)Protocol.Battle.s_useitem: ProcessUseItem(jsonObject); break;
                case (int)Protocol.Battle.s_specialskill: ProsessSpecialSKill(jsonObject); break;
                case (int)Protocol.Battle.battleInfo: ProcessGetBattleInfo(jsonObject); break;
                case (int)Protocol.Battle.s_skillpoint: ProcessSkillPoint(jsonObject); break;
                case (int)Protocol.Battle.end_result: ProcessEndResult(jsonObject); break;
                // The callback runs even when ProcessRecord found no "info", and it is cleared so
                // it fires for one record reply only.
                case (int)Protocol.Battle.record:
                    ProcessRecord(jsonObject);
                    if (ProcessRecordListAfterEvent != null)
                    {
                        ProcessRecordListAfterEvent();
                        ProcessRecordListAfterEvent = null;
                    }
                    break;
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
            Debug.Log("BattleProtocol Process() :\n" + jsonObject.print());
        }
    }
    public override void Error(JSONObject jsonObject)
    {
        try
        {
            // The long field is cast through int, so the switch compares plain error numbers.
            Errno eno = (Errno)(int)jsonObject["errno"].ln;
            switch ((int)eno)
            {
                case 761:	// 비행 스킬 포인트가 부족합니다.
                    {
                        // Overwrites the local skill point with maxSkillPoint; nothing is sent to
                        // the server here.
                        Singleton<UserInfo>.instance.battles.skillPoint = Singleton<UserInfo>.instance.battles.maxSkillPoint;
                    }
                    break;
                case 1007:	// 재료 인벤 공간이 부족해서 운석을 구매할 수 없습니다. EG( 5/50 )
                    {
                        // The flag is raised and the end result is still requested, so the result
                        // flow carries on after this error.
                        Singleton<GameInfo>.instance.err_Inven_Full = true;
                        ProtocolMgr.instance.battleProtocol.ReqEndResult();
                    }
                    break;
                default:
                    Debug.Log("BattleErrorProcess Fail! : " + (Errno)eno);
                    break;
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
            Debug.Log("BattleProtocol Error() :\n" + jsonObject.print());
        }
    }

    public void ReqBattleStart(int bossIdx)
    {
        JSONObject sendData = CreateUidxJson();
        sendData.AddField(bossIdx);
        // Always writes five hero slots and pads missing team members with 0. With three heroes
        // the payload is [uidx, bossIdx, h1, h2, h3, 0, 0].
        for (int i = 0; i < 5; i++)
        {
            if (Singleton<UserInfo>.instance.battles.teamInfo.Length > i)
            {
                sendData.AddField(Singleton<UserInfo>.instance.battles.teamInfo[i].hero.hIdx);
            }
            else
            {
                sendData.AddField(0);
            }
        }
        SendJsonDataObject((int)Protocol.Battle.s_start, sendData);
    }
    /// <summary>
    /// Passing null leaves any callback already stored in ProcessEndResultEvent in place.
    /// </summary>
    public void ReqBattleEnd(int bWin, int time)
    {
        ReqBattleEnd(bWin, time, null);
    }

    public void ReqBattleEnd(int bWin, int time, System.Action endResuiltEvent)
    {
        JSONObject sendData = CreateUidxJson();
        sendData.AddField(Singleton<UserInfo>.instance.battles.curIndex);
        sendData.AddField(time);
        // The payload order is [uidx, curIndex, time, bWin], so time comes before the win flag
        // even though the parameters are given the other way round.
        sendData.AddField(bWin);
        SendJsonDataObject((int)Protocol.Battle.s_end, sendData);

        // The callback is stored after the send, and a null argument does not clear an earlier
        // one.
        if (endResuiltEvent != null)
        {
            ProcessEndResultEvent = endResuiltEvent;
        }
    }
    public void ReqUsePotion()
    {
        JSONObject sendData = CreateUidxJson();
        sendData.AddField(Singleton<UserInfo>.instance.battles.curIndex);
        // 107 is the item id that ProcessUseItem answers with battlPanel.UsePotion.
        sendData.AddField(107);
        SendJsonDataObject((int)Protocol.Battle.s_useitem, sendData);
    }
    public void ReqUseResurrection(GameObject obj)
    {
        // Stored before sending because the reply carries no object; ProcessUseItem reads this
        // field.
        this.resurrectionChar = obj;
        JSONObject sendData = CreateUidxJson();
        sendData.AddField(Singleton<UserInfo>.instance.battles.curIndex);
        // 108 selects the resurrection branch of ProcessUseItem.
        sendData.AddField(108);
        SendJsonDataObject((int)Protocol.Battle.s_useitem, sendData);
    }
    public void ReqUseSpecialSkill()
    {
        JSONObject sendData = CreateUidxJson();
        // Only the uidx is sent. ProsessSpecialSKill reads the reply as the new _skillPoint and a
        // skill level.
        SendJsonDataObject((int)Protocol.Battle.s_specialskill, sendData);
    }
    public void ReqGetBattleInfo()
    {
        JSONObject sendData = CreateUidxJson();
        SendJsonDataObject((int)Protocol.Battle.battleInfo, sendData);
    }
    public void ReqSkillPoint(int addPoint)
    {
        // The room left is maxSkillPoint minus the points not yet accumulated. For example, max
        // 100, _skillPoint 70 and accumSkillPoint 10 give 100 - 60 = 40, so a request for 50 is
        // cut to 40. At 0 or below nothing is sent.
        int canAddPoint = Singleton<UserInfo>.instance.battles.maxSkillPoint - (Singleton<UserInfo>.instance.battles._skillPoint - Singleton<UserInfo>.instance.battles.accumSkillPoint);
        if (canAddPoint <= 0)
        {
            return;
        }
        if (canAddPoint < addPoint)
        {
            addPoint = canAddPoint;
        }
        JSONObject sendData = CreateUidxJson();
        sendData.AddField(addPoint);
        SendJsonDataObject((int)Protocol.Battle.s_skillpoint, sendData);
    }

    /// <summary>
    /// Also called from the 1007 error path and from ProcessBattleEnd.
    /// </summary>
    public void ReqEndResult()
    {
        JSONObject sendData = CreateUidxJson();
        sendData.AddField(Singleton<UserInfo>.instance.battles.curIndex);
        SendJsonDataObject((int)Protocol.Battle.end_result, sendData);
    }

    public void ReqBattleRecord(System.Action recordListEvent, int MonsterIndex)
    {
        JSONObject sendData = CreateUidxJson();
        sendData.AddField(MonsterIndex);
        SendJsonDataObject((int)Protocol.Battle.record, sendData);

        // Set after the send; the record case in Process runs it once the reply is handled.
        ProcessRecordListAfterEvent = recordListEvent;
    }

    //서버로 부터 받은 패킷 처리
    public void ProcessBattleStart(JSONObject jsonObject)
    {
        // info is read as [value passed to StartBattle, curIndex, battleCount, maxBattleCount].
        // curIndex is written before StartBattle is called.
        if (!JSONObject.IsNull(jsonObject["info"]))
        {
            Singleton<UserInfo>.instance.battles.curIndex = jsonObject["info"][1].ln;
            Singleton<GameInfo>.instance.StartBattle((int)jsonObject["info"][0].ln);
            Singleton<UserInfo>.instance.battles.battleCount = (int)jsonObject["info"][2].ln;
            Singleton<UserInfo>.instance.battles.maxBattleCount = (int)jsonObject["info"][3].ln;
        }
    }
    public void ProcessBattleEnd(JSONObject jsonObject)
    {
        // The content of the s_end reply is not read; the reply only triggers the end-result
        // request.
        ProtocolMgr.instance.battleProtocol.ReqEndResult();
    }
    public void ProcessUseItem(JSONObject jsonObject)
    {
        if (!JSONObject.IsNull(jsonObject["info"]))
        {
            // info is [item id, remaining count of that item, new _skillPoint].
            int itemUid = (int)jsonObject["info"][0].ln;
            if (itemUid == 107)
            {
                // Without a panel the potion reply changes nothing, not even the inventory.
                if (battlPanel != null)
                {
                    battlPanel.UsePotion();
                    Singleton<UserInfo>.instance.battles.numPotion = (int)jsonObject["info"][1].ln;
                    Singleton<UserInfo>.instance.battles._skillPoint = (int)jsonObject["info"][2].ln;
                        
                    Singleton<InventoryMgr>.instance.AddItem(107, -1);
                }
            }
            else if (itemUid == 108)
            {
                // Here the inventory loses one item 108 whenever resurrectionChar is set. The
                // count and skill point update only when the panel exists.
                if (resurrectionChar != null)
                {
                    if (battlPanel != null)
                    {
                        battlPanel.ResurrectionChar(resurrectionChar);
                        Singleton<UserInfo>.instance.battles.numResurrection = (int)jsonObject["info"][1].ln;
                        Singleton<UserInfo>.instance.battles._skillPoint = (int)jsonObject["info"][2].ln;
                    }
                    Singleton<InventoryMgr>.instance.AddItem(108, -1);
                }
            }
        }
    }
    public void ProsessSpecialSKill(JSONObject jsonObject)
    {
        if (!JSONObject.IsNull(jsonObject["info"]))
        {
            // These fields arrive as strings and are parsed with int.Parse, unlike the numeric .ln
            // reads elsewhere. A bad string throws and is caught in Process.
            Singleton<UserInfo>.instance.battles._skillPoint = int.Parse(jsonObject["info"][0].str);

            int nLevel = int.Parse(jsonObject["info"][1].str);

            Debug.Log("ProsessSpecialSKill : " + Singleton<UserInfo>.instance.battles.skillPoint + " : " + Singleton<UserInfo>.instance.battles.maxSkillPoint + " : [LEVEL] : " + int.Parse(jsonObject["info"][1].str));

            // A level of 0 or less still updates skill points but triggers no panel effect.
            if (nLevel > 0)
            {
                if (battlPanel != null)
                {
                    battlPanel.UseSpecialSkill(nLevel);
                }
            }
        }
    }
    public void ProcessGetBattleInfo(JSONObject jsonObject)
    {
        if (!JSONObject.IsNull(jsonObject["info"]))
        {
            // info is [_skillPoint, battleCount, maxBattleCount].
            Singleton<UserInfo>.instance.battles._skillPoint = (int)jsonObject["info"][0].ln;
            Singleton<UserInfo>.instance.battles.battleCount = (int)jsonObject["info"][1].ln;
            Singleton<UserInfo>.instance.battles.maxBattleCount = (int)jsonObject["info"][2].ln;
        }
    }
    public void ProcessSkillPoint(JSONObject jsonObject)
    {
        if (!JSONObject.IsNull(jsonObject["info"]))
        {
            // These are the unaccumulated points before the update. For example, _skillPoint 70
            // and accumSkillPoint 10 give 60.
            int skillPoint = Singleton<UserInfo>.instance.battles._skillPoint - Singleton<UserInfo>.instance.battles.accumSkillPoint;

            Singleton<UserInfo>.instance.battles._skillPoint = int.Parse(jsonObject["info"][0].str);

            // This is the gain reported by the server. With a new _skillPoint of 90 it is 90 - 60
            // = 30.
            skillPoint = Singleton<UserInfo>.instance.battles._skillPoint - skillPoint;

            // The gain is taken off the accumulated points, which are kept between 0 and their old
            // value. For example, Clamp(10 - 30, 0, 10) = 0, and a new _skillPoint of 65 gives
            // Clamp(10 - 5, 0, 10) = 5. A drop in points can never raise accumSkillPoint.
            Singleton<UserInfo>.instance.battles.accumSkillPoint = Mathf.Clamp(Singleton<UserInfo>.instance.battles.accumSkillPoint - skillPoint, 0, Singleton<UserInfo>.instance.battles.accumSkillPoint);
        }
    }

    public void ProcessEndResult(JSONObject jsonObject)
    {
        if (!JSONObject.IsNull(jsonObject["info"]))
        {
            // A new list replaces resultInfoList each time. herolist stays null when info is an
            // empty array.
            UserInfo.BattleResultInfoList list = new UserInfo.BattleResultInfoList();
            // Each info entry is a ten-field array holding one hero result.
            int count = jsonObject["info"].list.Count;
            for (int i = 0; i < count; i++)
            {
                UserInfo.BattleResultInfo result = new UserInfo.BattleResultInfo();
                result.heroIdx = jsonObject["info"][i][0].ln;
                result.monsterType = (int)jsonObject["info"][i][1].ln;
                // A win is only GameEndSuccess (2) in field [2]. Every other value counts as a loss.
                result.isWin = jsonObject["info"][i][2].ln == CommonTypes.Result.GameEndSuccess;
                result.gold = (int)jsonObject["info"][i][3].ln;
                result.exp = (int)jsonObject["info"][i][4].ln;
                result.heart = (int)jsonObject["info"][i][5].ln;
                result.itemIdx = (int)jsonObject["info"][i][6].ln;
                result.combatTime = (int)jsonObject["info"][i][7].ln;  // 전투소요시간
                result.etc = (int)jsonObject["info"][i][8].ln;
                // bestTime is overwritten on every entry, so the last entry's value is kept.
                Singleton<UserInfo>.instance.battles.bestTime = (int)jsonObject["info"][i][9].ln;

                if (list.herolist == null)
                {
                    list.herolist = new List<UserInfo.BattleResultInfo>();
                }
                list.herolist.Add(result);
            }
            // Each item entry is [itemIndex, count], and index 0 is skipped. A repeated index
            // makes Dictionary.Add throw, which Process catches, so resultInfoList is not replaced
            // and the callback does not run.
            if (!JSONObject.IsNull(jsonObject["item"]))
            {
                count = jsonObject["item"].list.Count;
                for (int i = 0; i < count; i++)
                {
                    int itemIndex = (int)jsonObject["item"][i][0].ln;
                    int itemCount = (int)jsonObject["item"][i][1].ln;

                    // The dictionary is created on the first entry, so an item list holding only
                    // index 0 yields an empty, non-null itemlist.
                    if (list.itemlist == null)
                    {
                        list.itemlist = new Dictionary<int, int>();
                    }
                    if (itemIndex != 0)
                    {
                        list.itemlist.Add(itemIndex, itemCount);
                    }
                }
            }

            if (!JSONObject.IsNull(jsonObject["battle"]))
            {
                Singleton<UserInfo>.instance.battles.usableBattleIndex = (int)jsonObject["battle"][0].ln;
            }
            Singleton<UserInfo>.instance.battles.resultInfoList = list;

            // Runs after resultInfoList is stored, so the callback sees the new results.
            if (ProcessEndResultEvent != null)
            {
                ProcessEndResultEvent();
                ProcessEndResultEvent = null;
            }
        }
    }

    public void ProcessRecord(JSONObject jsonObject)
    {
        if (!JSONObject.IsNull(jsonObject["info"]))
        {
            // Only info[0] is read, into TutorialbattleTime.
            Singleton<UserInfo>.instance.TutorialbattleTime = (int)jsonObject["info"][0].ln;
        }

        // The indicator is hidden even when the reply has no "info".
        EZGUIController.instance.IsIndiCator(false);
    }
}
