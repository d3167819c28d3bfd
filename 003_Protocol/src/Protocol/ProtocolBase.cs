/*
 * Base class for the protocol handlers: Process and Error only log by default, and subclasses
 * override them for their own commands. Requests go out as an object with "cmd" and "info" fields,
 * where the info array starts with the account uidx from CreateUidxJson. EventSystem gets the
 * object by ref to add quest info before NetworkBase sends it. ProcessAsset and ProcessPhoto copy
 * asset values and photo data into their singletons when those fields are present.
 */
using UnityEngine;
using VK;

namespace Protocol
{
    public class ProtocolBase
    {
        public virtual void Process(JSONObject jsonObject)
        {
            // The default handler passes the packet to ProtocolMgr.RecievePing before logging it.
            ProtocolMgr.instance.RecievePing(jsonObject);
            Debug.Log("ProtocolBase Process() :\n" + jsonObject.print());
        }

        public void ProcessAsset(JSONObject jsonObject)
        {
            if (!JSONObject.IsNull(jsonObject["asset"]))
            {
                // pl_act, pl_max_act, pl_pt_act, pl_sit_act, pl_heart 순서
                Singleton<UserInfo>.instance.SetAssetData((int)jsonObject["asset"][0].ln, (int)jsonObject["asset"][1].ln, (int)jsonObject["asset_ext"]["pl_ext"].ln, (int)jsonObject["asset"][2].ln,
                    (int)jsonObject["asset"][3].ln, (int)jsonObject["asset"][4].ln );
            }
        }

        public void ProcessPhoto(JSONObject jsonObject)
        {
            if (!JSONObject.IsNull(jsonObject["user_photo_data"]))
            {
                Singleton<PictureManager>.instance.Refresh(jsonObject);
            }
        }
        public virtual void Error(JSONObject jsonObject)
        {
            Debug.Log("ProtocolBase Error() :\n" + jsonObject.print());
        }
        protected JSONObject CreateUidxJson()
        {
            JSONObject uidxJson = VK.JSONObject.arr;
            uidxJson.AddField(Singleton<UserInfo>.instance.account.uidx);

            return uidxJson;
        }

        protected void SendJsonDataObject(int command, JSONObject infoData)
        {
            JSONObject jsonSend = VK.JSONObject.obj;
            jsonSend.AddField("cmd", command);
            jsonSend.AddField("info", infoData);

            // Runs on every request, after cmd and info are set and before sending.
            EventSystem.instance.AddQuestInfo(command, ref jsonSend);

            NetworkBase.getInstance().SendData(jsonSend);
        }

        protected void SendJsonDataObjectForPaging(int command, JSONObject infoData)
        {
            JSONObject jsonSend = VK.JSONObject.obj;
            jsonSend.AddField("cmd", command);
            jsonSend.AddField("info", infoData);
            // The only payload difference from SendJsonDataObject is this extra 0 after info; the
            // object is also logged before sending.
            jsonSend.AddField(0);

            EventSystem.instance.AddQuestInfo(command, ref jsonSend);

            Debug.Log(jsonSend);
            NetworkBase.getInstance().SendData(jsonSend);
        }
    }
}
