// Plain stand-in of the game's server: user commands (1xxx) and the login/info reply sections, in the positional
// shapes UserProtocol's reply handlers read (SetUserAccountData, SetUserBuildingData, SetUserInvenData, ...).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace StandInServer
{
    public partial class Commands
    {
        // Error numbers of Protocol.Errno (NetMessageNO.cs) that these handlers answer.
        public const int ErrLoginPassword = 102;   // user_login_pw: UserProtocol.Error shows "re-enter your password"
        public const int ErrNoUuid = 1011;         // no_uuid
        public const int ErrNoId = 2001;           // no_valvotoId: "no matching ID"

        // UserProtocol.UserInfoOption bits of 1001.
        const int OptAccount = 1, OptAsset = 2, OptBuildings = 4, OptInventory = 8, OptHeros = 16, OptFriends = 32, OptWorker = 128, OptBattle = 256;

        void RegisterUser()
        {
            Handlers[1999] = Init;
            Handlers[1000] = Login;
            Handlers[1400] = Login;
            Handlers[1401] = LoginCyronex;
            Handlers[1001] = Info;
            Handlers[1027] = PearlGiftList;
            Handlers[1029] = VisitCount;
            Handlers[1200] = PushToken;
            Handlers[1039] = q => { if (q.Me != null) AddAsset(q.Reply, q.Me); };   // ReqAssetInfo: the money as it stands
            Handlers[1995] = q => q.Reply["time"] = Now();                          // ReqTimeSync
            Handlers[1014] = LevelUp;
        }

        Player ByUuid(string uuid)
        {
            return uuid == "" ? null : Data.Players.FirstOrDefault(p => p.Uuids.Contains(uuid));
        }

        Player BySns(string id)
        {
            return id == "" ? null : Data.Players.FirstOrDefault(p => p.SnsIds.Contains(id));
        }

        // ReqInit: [bundleVersion, device, uuid, mac, osVersion] -> info [certCode, guid, authToken, weSocialID, wn_notice,
        // blockDays, blockExpire]. Cert code 1 = a device of a member account (auto login), 2 = show the login page (no account or a guest).
        void Init(Request q)
        {
            Player p = ByUuid(q.Str(2));
            if (p != null && Guest(p)) p = null;   // a guest device has no member account: the login page again
            q.Reply["info"] = Arr(p != null ? 1 : 2, p != null ? p.Guid : 0, p != null ? p.AuthToken : 0, p != null ? p.LoginId : "", 0, 0, "");
        }

        // ReqLoginWithUUID: [id, pw, device, uuid, mac, osVer, platformCode, guid, certCode, payType]; an empty id is the
        // guest (UUID) login. The SNS/Kakao forms send 8 values: [snsId, uuid, token, mac, osVer, clientId, bundle, payType].
        void Login(Request q)
        {
            Player p;
            string uuid;
            if (q.Info != null && q.Info.Count == 8)
            {
                uuid = q.Str(1);
                p = BySns(q.Str(0));
                if (p == null) { q.Refuse(ErrNoId); return; }
            }
            else if (q.Str(0) == "")
            {
                uuid = q.Str(3);
                p = ByUuid(uuid) ?? NewGuest(uuid);   // a device no account knows plays as a guest (CommandsAccount.cs)
            }
            else
            {
                uuid = q.Str(3);
                p = Data.Players.FirstOrDefault(x => x.LoginId != null && x.LoginId.ToLowerInvariant() == q.Str(0).ToLowerInvariant());
                if (p == null) { q.Refuse(ErrNoId); return; }
                if (p.Password != q.Str(1)) { q.Refuse(ErrLoginPassword); return; }
            }
            if (uuid != "" && !p.Uuids.Contains(uuid)) p.Uuids.Add(uuid);
            LoginReply(q, p);
        }

        // ReqLoginWithCyronex: info [{"authString":{..."authData":{"authProvider","cyronexMemberNo"|"fbUserId"|"accessToken"}},
        // "os","market","PlatformCode","BundleVersion"}]. A member id not seen before is bound to the main (first) player
        // while it has none yet (the first platform login of the account).
        void LoginCyronex(Request q)
        {
            JsonObject auth = q.Info != null && q.Info.Count > 0 ? q.Info[0] as JsonObject : null;
            JsonObject s = auth != null ? auth["authString"] as JsonObject : null;
            JsonObject data = s != null ? (s["authData"] as JsonObject ?? s) : null;
            string id = data == null ? "" : Text(data["cyronexMemberNo"] ?? data["fbUserId"] ?? data["accessToken"]);
            Player p = BySns(id);
            if (p == null && id != "")
            {
                p = Data.Players.Count > 0 && Data.Players[0].SnsIds.Count == 0 ? Data.Players[0] : null;
                if (p != null) p.SnsIds.Add(id);
            }
            if (p == null) { q.Refuse(ErrNoId); return; }
            LoginReply(q, p);
        }

        void LoginReply(Request q, Player p)
        {
            JsonObject r = q.Reply;
            r["time"] = Now();
            r["nkey"] = NewSession(p);
            AddAccount(r, p);
            AddAsset(r, p);
            AddBuildings(r, p);
            AddInventory(r, p);
            r["hero"] = HeroRows(p);
            r["worker"] = Rows(p.Workers, w => Arr(w[0], w[1]));
        }

        // ReqInfo: [uidx, option bits(, fidx, count)] -> "opt" echoed plus the sections of the bits set.
        void Info(Request q)
        {
            Player p = q.Me;
            int opt = (int)q.Long(1);
            JsonObject r = q.Reply;
            r["opt"] = opt;
            r["time"] = Now();
            if (p == null) return;
            if ((opt & OptAccount) != 0) AddAccount(r, p);
            if ((opt & OptAsset) != 0) AddAsset(r, p);
            if ((opt & OptBuildings) != 0) AddBuildings(r, p);
            if ((opt & OptInventory) != 0) AddInventory(r, p);
            if ((opt & OptHeros) != 0) r["hero"] = HeroRows(p);
            if ((opt & OptFriends) != 0) r["friend"] = Rows(Players(p.Following), f => FriendRow(p, f));
            if ((opt & OptWorker) != 0) r["worker"] = Rows(p.Workers, w => Arr(w[0], w[1]));
            if ((opt & OptBattle) != 0) r["battle"] = Arr(p.Battle[0], p.Battle[1], p.Battle[2]);
        }

        // user: [uidx, email, nickname, tech, level, exp, gold, pearl, heart, memo, exAlba, expMul, expMulEnd, coinMul,
        // coinMulEnd, profileSetting, miniProfile]; info: [certCode, guid, authToken, wn_notice].
        void AddAccount(JsonObject r, Player p)
        {
            r["user"] = Arr(p.Uidx, p.Email, B64(p.Nickname), p.Tech, p.Level, p.Exp, p.Gold, p.Pearl, p.Heart, B64(p.Memo), 0, 1, 0, 1, 0, 0, 1);
            r["user_ext"] = new JsonObject { ["pl_ext"] = p.BlackPearl };
            r["attendance"] = AttendanceOpen(p);
            r["info"] = Arr(Guest(p) ? 2 : 1, p.Guid, p.AuthToken, 0);
            r["push"] = Arr(Arr(p.Push.Select(x => (object)x).ToArray()));
        }

        // asset (ProtocolBase.ProcessAsset -> UserInfo.SetAssetData(a0, a1, pl_ext, a2, a3, a4)):
        // [gold, pearl, exp, level, heart] with asset_ext {pl_ext: black pearls}.
        public static void AddAsset(JsonObject r, Player p)
        {
            r["asset"] = Arr(p.Gold, p.Pearl, p.Exp, p.Level, p.Heart);
            r["asset_ext"] = new JsonObject { ["pl_ext"] = p.BlackPearl };
        }

        void AddBuildings(JsonObject r, Player p)
        {
            r["building"] = Rows(p.Buildings, b => Arr(b.Idx, b.Type, b.Tech, b.X, b.Z, b.Finish, b.Fidx, B64(b.FriendName)));
            r["crop"] = Rows(p.Crops, c => Arr(c.Building, c.Type, c.Finish, c.Decay));
            r["made"] = Rows(p.Made, m => Arr(m.Building, m.Type, m.Finish, m.Count, m.Decay));
            r["stamp"] = StampRows(p.Stamps);
            r["gift"] = p.Received.Count > 0 ? 1 : 0;   // the gift box on the island: gifts friends sent (CommandsSocial.cs)
            r["new_board"] = 0;
            List<Building> boards = p.Buildings.Where(b => b.Board != "").ToList();   // signboard texts (3011)
            r["sboard_msg_cnt"] = boards.Count;
            r["sboard_msg"] = Rows(boards, b => Arr(b.Idx, B64(b.Board)));
        }

        void AddInventory(JsonObject r, Player p)
        {
            r["slot"] = Rows(p.Slots, s => Arr(s[0], s[1], s[2]));
            r["inventory"] = Rows(p.Inventory, i => Arr(i[0], i[1]));
        }

        static JsonArray HeroRows(Player p)
        {
            return Rows(p.Heroes, h => Arr(h.Idx, h.Type, h.Atk, h.Def, h.Helmet, h.Armor, h.Weapon));
        }

        // 1027 ReqGiftPeart: [[index, fidx, nick, ment, time, msg, type]].
        void PearlGiftList(Request q)
        {
            if (q.Me == null) return;
            q.Reply["info"] = Rows(q.Me.PearlGifts, g =>
            {
                Player f = Data.Find(g.From);
                return Arr(g.Index, g.From, B64(f != null ? f.Nickname : ""), B64(g.Ment), g.Time, B64(g.Msg), g.Type);
            });
        }

        // 1029 ReqGetVisitCount: [uidx, islandOwner] -> [total, today] of that island.
        void VisitCount(Request q)
        {
            Player p = Data.Find(q.Long(1)) ?? q.Me;
            if (p == null) return;
            q.Reply["info"] = Arr(p.VisitTotal, p.VisitToday);
        }

        // 1014 ReqLevelUp: [uidx] -> [level, exp] once the level's exp (UserData ExperiencePoints NextExp) is reached;
        // exp counts within the level (StatusInfo shows exp / nextExp).
        void LevelUp(Request q)
        {
            Player p = q.Me;
            int next = Tables.Int(Tables.Row("UserData.xml", "ExperiencePoints", p == null ? 0 : p.Level, "Level"), "NextExp");
            if (p == null || next <= 0 || p.Exp < next) { q.Refuse(ErrMiddle); return; }
            p.Exp -= next;
            p.Level++;
            q.Reply["info"] = Arr(p.Level, p.Exp);
            AddAsset(q.Reply, p);
        }

        // 1200 ReqSendPushToken: [uidx, mac, token, dev, os, purchaseType].
        void PushToken(Request q)
        {
            if (q.Me != null) q.Me.PushToken = q.Str(2);
        }
    }
}
