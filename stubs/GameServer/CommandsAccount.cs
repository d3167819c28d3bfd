// Plain stand-in of the game's server: account commands (memo, nickname check and change, push options, logout,
// account delete, guest accounts and their platform code), in the positional shapes UserProtocol sends and reads.
using System;
using System.Linq;
using System.Text;

namespace StandInServer
{
    public partial class Commands
    {
        void RegisterAccount()
        {
            Handlers[1003] = SetMemo;
            Handlers[1024] = NickCheck;
            Handlers[1025] = NickChange;
            Handlers[1201] = PushOption;
            Handlers[1998] = Logout;
            Handlers[1996] = DeleteAccount;
            Handlers[1997] = SetPlatformCode;
        }

        // A guest: an account of a device only, with no member id (login id) and no platform member linked to it.
        static bool Guest(Player p) { return string.IsNullOrEmpty(p.LoginId) && p.SnsIds.Count == 0; }

        // A device login (empty id) from a device no account knows: a guest account for the device, owning what a new
        // player owns (the town hall and a farm, the inventory slots) under a name of its own.
        Player NewGuest(string uuid)
        {
            Player p = new Player { Uidx = Data.Players.Max(x => x.Uidx) + 1, Guid = random.Next(1, int.MaxValue), AuthToken = random.Next(1, int.MaxValue) };
            p.Nickname = "Guest" + p.Uidx;
            p.Uuids.Add(uuid);
            p.Buildings.Add(new Building { Idx = 1, Type = Tables.Int(Tables.ByKey("StructureInfos.xml", "base01"), "Index") });
            p.Buildings.Add(new Building { Idx = 2, Type = Tables.Int(Tables.ByKey("StructureInfos.xml", "farm01"), "Index"), X = 40 });
            p.NextBuildingIdx = 3;
            for (int c = 1; c <= 5; c++) p.Slots.Add(new[] { c, 20, 0 });
            Data.Players.Add(p);
            return p;
        }

        // 1997 ReqSetPlatformCode: [uidx, platform index] (5 = the device's account is a member now, 6 = still a guest).
        void SetPlatformCode(Request q)
        {
            if (q.Me != null) q.Me.PlatformCode = (int)q.Long(1);
        }

        // 1003 ReqSetMemo: [uidx, base64 of the memo's UTF-8].
        void SetMemo(Request q)
        {
            if (q.Me != null) q.Me.Memo = Encoding.UTF8.GetString(Convert.FromBase64String(q.Str(1)));
        }

        bool NickTaken(Request q)
        {
            return Data.Players.Any(p => p != q.Me && string.Equals(p.Nickname, q.Str(1), StringComparison.OrdinalIgnoreCase));
        }

        // 1024 ReqIDCheck: [uidx, nickname] -> id_check [0] when no other player has it, else [1].
        void NickCheck(Request q)
        {
            q.Reply["id_check"] = Arr(NickTaken(q) ? 1 : 0);
        }

        // 1025 ReqIDChange: [uidx, nickname, authToken].
        void NickChange(Request q)
        {
            if (q.Me == null || NickTaken(q)) { q.Refuse(ErrMiddle); return; }
            q.Me.Nickname = q.Str(1);
        }

        // 1201 ReqPushOption: [uidx, plant, ranch, product, gold factory, alba, guest board, letter, present] (1 = on);
        // the login's "push" row gives them back.
        void PushOption(Request q)
        {
            if (q.Me == null) return;
            for (int i = 0; i < q.Me.Push.Length; i++) q.Me.Push[i] = (int)q.Long(i + 1);
        }

        // 1998 ReqLogout: [uidx, guid, type]: the account's sessions end.
        void Logout(Request q)
        {
            if (q.Me == null) return;
            foreach (long nkey in sessions.Where(s => s.Value == q.Me.Uidx).Select(s => s.Key).ToList()) sessions.Remove(nkey);
        }

        public bool HasSession(long uidx) { return sessions.ContainsValue(uidx); }

        // 1996 ReqKakaoDelAccount: [uidx]: the account is gone.
        void DeleteAccount(Request q)
        {
            if (q.Me == null) return;
            Logout(q);
            Data.Players.Remove(q.Me);
        }
    }
}
