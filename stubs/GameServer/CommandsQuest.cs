// Plain stand-in of the game's server: quest progress counted from the "quest" field of any request (the client's
// QuestInfo.AddQuestInfo adds [refID, slot] for each server-counted condition the command is linked to), quest
// completion with pearls (8003) and the daily attendance (1066 list + today's reward, 1067 confirm).
// A quest row is [refID, count1, count2, count3, pearl1, pearl2, pearl3] (QuestInfo.UpdateCondition reads counts
// from 1 and the pearl flags from 4).
using System.Linq;
using System.Text.Json.Nodes;

namespace StandInServer
{
    public partial class Commands
    {
        void RegisterQuest()
        {
            Handlers[8003] = QuestPearlComplete;
            Handlers[1066] = AttendanceList;
            Handlers[1067] = AttendanceConfirm;
        }

        static JsonArray QuestRow(long[] row) { return Arr(row.Select(v => (object)v).ToArray()); }

        // Called by Handle after every answered request: each [refID, slot] of a running quest counts what the action
        // did for the slot's GoalID, and the counted rows go back as quest {doing_list} (EventSystem.ProcessQuestInfo).
        // 8001-8003 send plain ids: skipped.
        void CountQuests(Request q)
        {
            JsonArray asked = q.Body["quest"] as JsonArray;
            if (asked == null || q.Me == null || Num(q.Reply["errno"]) != 0) return;
            JsonArray rows = new JsonArray();
            foreach (JsonArray pair in asked.OfType<JsonArray>())
            {
                long[] doing = q.Me.Quests.Doing.FirstOrDefault(d => d[0] == Num(pair[0]));
                long slot = pair.Count > 1 ? Num(pair[1]) : 0;
                if (doing == null || slot < 1 || slot > 3) continue;
                string goal;
                Tables.Quest((int)doing[0]).TryGetValue("GoalID" + slot, out goal);
                doing[slot] += Done(q, (goal ?? "").Split(','));
                rows.Add(QuestRow(doing));
            }
            if (rows.Count > 0) q.Reply["quest"] = new JsonObject { ["doing_list"] = rows };
        }

        // How much an action counts for goal ids: a planting / union started (4001, 4006: info[2] is the plant or
        // recipe) once, a collect (4005: reply [idx, item, count]) its count of the item; any other linked action once.
        static long Done(Request q, string[] goal)
        {
            JsonArray made = q.Reply["info"] as JsonArray;
            if (q.Cmd == 4001 || q.Cmd == 4006) return goal.Contains(q.Long(2).ToString()) ? 1 : 0;
            if (q.Cmd == 4005) return made != null && made.Count > 2 && goal.Contains(Num(made[1]).ToString()) ? Num(made[2]) : 0;
            return 1;
        }

        // 8003 ReqSetPearlComplete: {"info":[uidx],"quest":[refID, slot 1-3]}: the slot's GoalPearl is paid (black
        // pearls first, as BuildStart) and the slot is marked done with pearls.
        void QuestPearlComplete(Request q)
        {
            JsonArray ids = q.Body["quest"] as JsonArray;
            Player p = q.Me;
            long id = ids != null && ids.Count > 0 ? Num(ids[0]) : 0, slot = ids != null && ids.Count > 1 ? Num(ids[1]) : 0;
            long[] doing = p == null ? null : p.Quests.Doing.FirstOrDefault(d => d[0] == id);
            if (doing == null || slot < 1 || slot > 3) { q.Refuse(ErrMiddle); return; }
            int cost = Tables.Int(Tables.Quest((int)id), "GoalPearl" + slot);
            if (!Pay(p, 0, cost)) { q.Refuse(ErrMiddle); return; }
            doing[3 + slot] = 1;
            q.Reply["quest"] = new JsonObject { ["doing_list"] = Arr(QuestRow(doing)) };
            AddAsset(q.Reply, p);
        }

        static long Today() { return Now() / 86400; }

        // The login's "attendance" flag (UserProtocol reads it into account.checkAttendance): 1 while today's
        // attendance is not taken yet.
        public static int AttendanceOpen(Player p) { return p.AttendDay < Today() ? 1 : 0; }

        // 1066: daycnt, reward_list [[day, item, count]] (the attendance table, players.json) and, on the first call of a
        // day, reward [[item, count, type]] of that day's row (the client adds it to its inventory; the days go round the
        // table); the server adds it to the player's inventory at the same time.
        void AttendanceList(Request q)
        {
            Player p = q.Me;
            if (p == null) { q.Refuse(ErrMiddle); return; }
            if (AttendanceOpen(p) == 1)
            {
                p.AttendDay = Today();
                p.AttendDays++;
                int[] day = Data.Attendance[(p.AttendDays - 1) % Data.Attendance.Count];
                AddItem(p, day[1], day[2]);
                q.Reply["reward"] = Arr(Arr(day[1], day[2], 0));
            }
            q.Reply["daycnt"] = p.AttendDays;
            q.Reply["reward_list"] = Rows(Data.Attendance, d => Arr(d[0], d[1], d[2]));
        }

        // 1067: the page's OK; the attendance was taken by 1066.
        void AttendanceConfirm(Request q)
        {
            if (q.Me == null) q.Refuse(ErrMiddle);
        }
    }
}
