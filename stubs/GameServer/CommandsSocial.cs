// Plain stand-in of the game's server: the social commands (friends, visiting an island, gifts, guest board, blog,
// letters, SNS invites) in the positional shapes FriendProtocol and UserProtocol read. Text the client sends as
// base64 is stored decoded and sent back through B64 (UserInfo.UTFDecode).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace StandInServer
{
    public partial class Commands
    {
        // Protocol.Errno values these handlers answer.
        public const int ErrFriendWrongUser = 252, ErrFriendAlready = 253, ErrFriendMax = 254, ErrFriendDelAlready = 263;
        public const int ErrNoUser = 1009, ErrBlockFriend = 1300, ErrBlockedUser = 1301;
        public const int FriendMax = 250;   // FriendProtocol.MaxFriendList
        const int HeartStampPrice = 200;    // CloudController.ShowHeartStampPopup

        // Photos as NetworkBase fetches them: profile photos by "fidx / 5000 + 1/fidx[_n]", blog photos by
        // "blog/postIdx / 1000 + 1/postIdx_uidx"; BaseUrl is where they are served.
        public readonly Dictionary<string, byte[]> Images = new Dictionary<string, byte[]>();
        public string BaseUrl = "";

        void RegisterSocial()
        {
            AddNpc();
            Handlers[2000] = FriendInfo;
            Handlers[2005] = FriendAdd;
            Handlers[2007] = FriendDel;
            Handlers[2008] = FriendSearch;
            // 2053 ReqFriendFindByIdx: [uidx, owner, post] -> the players the post is shared with, in 2008's rows.
            Handlers[2053] = q =>
            {
                Player o = Data.Find(q.Long(1));
                BlogPost b = o == null ? null : o.Blog.FirstOrDefault(x => x.Idx == q.Long(2));
                if (b != null && q.Me != null) q.Reply["info"] = Rows(Players(b.Allow.Split(':').Where(u => u != "").Select(long.Parse)), f => FoundRow(q.Me, f));
            };
            Handlers[2009] = FriendLink;
            Handlers[2010] = FriendVisit;
            Handlers[2011] = q => { if (q.Me != null) q.Reply["info"] = Rows(Page(q, Data.Players.Where(f => f.Following.Contains(q.Me.Uidx))), f => ShortRow(q.Me, f)); };
            Handlers[2013] = RandomList;
            Handlers[2014] = RandomList;
            Handlers[2063] = RandomList;
            Handlers[2029] = q => { Player f = Data.Find(q.Long(1)); q.Reply["info"] = f == null || q.Me == null ? 0 : Both(q.Me, f); };
            Handlers[2039] = q => { if (q.Me != null) q.Reply["info"] = Rows(Page(q, Players(q.Me.Visited)), f => ShortRow(q.Me, f)); };
            Handlers[2040] = q => { if (q.Me != null) q.Reply["info"] = Rows(Page(q, Players(q.Me.Following).Where(f => f.LoginTime > 0)), f => ShortRow(q.Me, f)); };
            Handlers[2045] = q => { if (q.Me != null) q.Me.Favorites[q.Long(1).ToString()] = (int)q.Long(2); };
            Handlers[2060] = Profile;
            Handlers[2061] = Block;
            Handlers[2064] = q => { int e = VisitRefusal(q); if (e != 0) q.Refuse(e); };
            Handlers[2065] = q => q.Reply["visitable"] = VisitRefusal(q) == 0 ? 1 : 0;
            // help on a friend's island: [uidx, fidx, building] (2035: [uidx, building]); info[0] = building for the StandBy
            Handlers[2017] = q => Help(q, (f, b) => { b.Finish = 0; });
            Handlers[2018] = q => Help(q, (f, b) => { foreach (Crop c in f.Crops.Where(c => c.Building == b.Idx)) c.Finish = Now(); });
            Handlers[2019] = q => Help(q, (f, b) => { foreach (Made m in f.Made.Where(m => m.Building == b.Idx)) m.Finish = Now(); });
            Handlers[2020] = q => Help(q, (f, b) => { foreach (Crop c in f.Crops.Where(c => c.Building == b.Idx)) { long keep = Math.Max(c.Decay - c.Finish, 3600); c.Finish = Now(); c.Decay = Now() + keep; } });
            Handlers[2021] = q => Help(q, (f, b) => { foreach (Made m in f.Made.Where(m => m.Building == b.Idx)) { long keep = Math.Max(m.Decay - m.Finish, 3600); m.Finish = Now(); m.Decay = Now() + keep; } });
            // frost (2022) on a finished product: it keeps from now as long as it kept after its finish
            Handlers[2022] = q => Help(q, (f, b) => { foreach (Made m in f.Made.Where(m => m.Building == b.Idx && m.Finish <= Now())) m.Decay = Now() + Math.Max(m.Decay - m.Finish, 3600); });
            Handlers[2023] = q => Help(q, (f, b) => f.Stamps.Add(new[] { b.Idx, q.Me.Uidx }));   // the stamp on the sign, in the island's "stamp" rows
            Handlers[2034] = q => Help(q, (f, b) => { });
            Handlers[2024] = Lotto;
            Handlers[2035] = SelfStamp;
            Handlers[2032] = FriendBuilding;
            Handlers[2033] = q => { Player o = Data.Find(q.Long(1)); q.Reply["info"] = Arr(q.Long(2)); q.Reply["cloudstamp"] = o == null ? new JsonArray() : StampRows(o.Stamps.Where(t => t[0] == q.Long(2))); };
            Handlers[2054] = Handlers[2033];   // the candy's stamp list, as the cloud's
            // gifts
            Handlers[1007] = q => { if (q.Me != null) q.Reply["info"] = Arr(q.Me.WishTime, q.Me.Wish); };
            Handlers[1008] = SetWish;
            Handlers[1009] = q => { if (q.Me != null) q.Reply["info"] = Rows(q.Me.Received.Where(g => Data.Find(g.From) != null), g => ReceivedRow(g)); };
            Handlers[1018] = q => TakeGifts(q, q.Me == null ? null : q.Me.Received.Where(g => g.From == q.Long(1)).ToList());
            Handlers[2002] = SendWish;
            Handlers[2003] = q => TakeGifts(q, q.Me == null ? null : q.Me.Received.Take(1).ToList());
            Handlers[2052] = q => TakeGifts(q, q.Me == null ? null : q.Me.Received.ToList());
            Handlers[2031] = GiftPearl;
            Handlers[1026] = q => { if (q.Me != null) q.Me.PearlGifts.RemoveAll(g => g.Index == q.Long(1)); };
            // profile card and mini-profile backgrounds (MiniProfiles.xml)
            Handlers[1057] = q => { if (q.Me != null) for (int i = 0; i < 8; i++) q.Me.Profile[i] = (int)q.Long(i + 1); };
            Handlers[1060] = q => { if (q.Me != null) q.Reply["info"] = Rows(q.Me.MiniProfiles, m => Arr(m)); };
            Handlers[1059] = BuyMiniProfile;
            Handlers[1061] = q => { if (q.Me != null && q.Me.MiniProfiles.Contains((int)q.Long(1))) q.Me.MiniProfile = (int)q.Long(1); else q.Refuse(ErrMiddle); };
            // guest board and notice
            Handlers[1015] = q => BoardRows(q, (Data.Find(q.Long(1)) ?? q.Me).Board.OrderByDescending(b => b.Idx).Skip((int)q.Long(2)).Take(Count(q, 3)));
            Handlers[1052] = q => BoardRows(q, (Data.Find(q.Long(1)) ?? q.Me).Board.Where(b => b.Idx > q.Long(2)).OrderByDescending(b => b.Idx).Take(Count(q, 3)));
            Handlers[1016] = BoardAdd;
            Handlers[1017] = q => { if (q.Me != null) q.Me.Board.RemoveAll(b => b.Idx == q.Long(1)); };
            Handlers[1028] = q => { Player f = Data.Find(q.Long(1)); if (f != null && q.Me != null) f.Board.RemoveAll(b => b.Idx == q.Long(2) && b.From == q.Me.Uidx); };
            Handlers[1058] = q => { if (q.Me != null) q.Me.Board.RemoveAll(b => b.From == q.Long(1)); };
            Handlers[1050] = q => { Player o = Data.Find(q.Long(1)) ?? q.Me; if (o != null) q.Reply["info"] = Arr(Arr(B64(o.Notice))); };
            Handlers[1040] = q => { if (q.Me != null) q.Me.Notice = Decode(q.Str(1)); };
            // blog
            Handlers[1051] = BlogCreate;
            Handlers[1041] = q => { Player o = Data.Find(q.Long(1)) ?? q.Me; if (o != null) q.Reply["info"] = Rows(o.Blog.OrderByDescending(b => b.Idx).Skip((int)q.Long(2)).Take(Count(q, 3)), b => BlogRow(o, b)); };
            Handlers[1042] = q => { if (q.Me != null) q.Me.Blog.Add(new BlogPost { Idx = NextIdx(q.Me.Blog.Select(b => b.Idx)), Text = Decode(q.Str(2)), Time = Now() }); };
            Handlers[1043] = BlogModify;
            Handlers[1044] = q => { if (q.Me != null) q.Me.Blog.RemoveAll(b => b.Idx == q.Long(1)); };
            Handlers[1045] = q => { BlogPost b = Post(q.Long(1), q.Long(2)); if (b != null) q.Reply["info"] = Rows(b.Replies.Skip((int)q.Long(3)).Take(Count(q, 4)), r => EntryRow(r)); };
            Handlers[1046] = q => { BlogPost b = Post(q.Long(1), q.Long(2)); if (b != null && q.Me != null) b.Replies.Add(new BoardEntry { Idx = NextIdx(b.Replies.Select(r => r.Idx)), From = q.Me.Uidx, Text = Decode(q.Str(4)), Time = Now() }); };
            Handlers[1047] = q => { BlogPost b = Post(q.Long(1), q.Long(3)); if (b != null) b.Replies.RemoveAll(r => r.Idx == q.Long(2)); };
            Handlers[1048] = q => { BlogPost b = Post(q.Long(1), q.Long(2)); if (b != null && q.Me != null && !b.Likes.Contains(q.Me.Uidx)) b.Likes.Add(q.Me.Uidx); };
            Handlers[1053] = q => { BlogPost b = Post(q.Long(1), q.Long(2)); q.Reply["info"] = Arr(b != null && q.Me != null && b.Likes.Contains(q.Me.Uidx) ? 1 : 0); };
            Handlers[1049] = q => { if (q.Me != null) q.Me.Blog.Add(new BlogPost { Idx = NextIdx(q.Me.Blog.Select(b => b.Idx)), Text = Decode(q.Str(3)), Time = Now() }); };
            // letters
            Handlers[1033] = q => { Player f = Data.Find(q.Long(2)); if (f != null && q.Me != null) f.Letters.Add(new BoardEntry { Idx = NextIdx(f.Letters.Select(l => l.Idx)), From = q.Me.Uidx, Text = Decode(q.Str(4)), Time = Now() }); };
            Handlers[1034] = q => { Player f = Data.Find(q.Long(1)); if (f != null && q.Me != null) f.Letters.RemoveAll(l => l.Idx == q.Long(2) && l.From == q.Me.Uidx); };
            Handlers[1035] = HeadLine;
            Handlers[1036] = Letters;
            // SNS invites: the SNS friends come from the graph stand-in (Graph), their game state from here
            Handlers[1005] = q => { if (q.Me != null && !q.Me.SnsIds.Contains(q.Str(1))) q.Me.SnsIds.Add(q.Str(1)); };
            Handlers[2057] = q => { if (q.Me == null) return; q.Reply["info"] = SnsInfo(q.Me, true); q.Reply["gift"] = Arr(SnsReward.DeepClone()); };
            Handlers[2058] = SnsFriendState;
            Handlers[2059] = SnsSend;
            Handlers[2006] = q => { Player f = BySns(q.Str(1)); if (f == null) { q.Refuse(251); return; } Follow(q.Me, f); q.Reply["info"] = Arr(f.Uidx, Both(q.Me, f)); };
        }

        // The account section (login and 1001 with the account bit, the replies that carry "push") also names the
        // landlady: npc [[fidx, name, level, both, point, connectTime, memo, hIdx, type, atk, def, helmet, armor, weapon,
        // heartbox, didBattleTime]].
        void AddNpc()
        {
            foreach (int cmd in new[] { 1000, 1400, 1401, 1001 })
            {
                Action<Request> h = Handlers[cmd];
                Handlers[cmd] = q =>
                {
                    h(q);
                    if (cmd != 1001 && q.Reply["nkey"] != null)
                    {
                        q.Reply["imageurl"] = Uri.EscapeDataString(BaseUrl + "/image/");
                        q.Reply["blogimageurl"] = Uri.EscapeDataString(BaseUrl + "/blogimage/");
                    }
                    Player n = Data.Players.FirstOrDefault(p => p.Npc);
                    if (n == null || q.Reply["push"] == null) return;
                    Hero hero = FirstHero(n);
                    q.Reply["npc"] = Arr(Arr(n.Uidx, B64(n.Nickname), n.Level, 2, 0, n.LoginTime, B64(n.Memo), hero.Idx, hero.Type, hero.Atk, hero.Def,
                        hero.Helmet, hero.Armor, hero.Weapon, 0, 0));
                };
            }
        }

        // imageUpload.php / blogimageUpload.php: a multipart form with encrypted fields (enid uidx, sk session key; profile:
        // fn file name, index photo slot (absent for 0); blog: blogid post, blogimgidx) and the picture in "file".
        public string ImageUpload(byte[] form, string contentType, bool blog)
        {
            string boundary = "--" + contentType.Substring(contentType.IndexOf("boundary=") + 9).Trim('"');
            Dictionary<string, byte[]> parts = new Dictionary<string, byte[]>();
            string text = Encoding.Latin1.GetString(form);
            foreach (string part in text.Split(boundary))
            {
                int head = part.IndexOf("\r\n\r\n");
                int name = part.IndexOf("name=\"");
                if (head < 0 || name < 0 || name > head) continue;
                string key = part.Substring(name + 6, part.IndexOf('"', name + 6) - name - 6);
                string value = part.Substring(head + 4, part.Length - head - 4 - (part.EndsWith("\r\n") ? 2 : 0));
                parts[key] = Encoding.Latin1.GetBytes(value);
            }
            Func<string, string> field = k => parts.ContainsKey(k) ? Envelope.Decrypt(Encoding.ASCII.GetString(parts[k])) : "";
            long uidx, post;
            if (!parts.ContainsKey("file") || !long.TryParse(field(blog ? "enid" : "fn"), out uidx)) return "ERROR";
            string index = field("index");
            string image = !blog ? (uidx / 5000 + 1) + "/" + uidx + (index == "" || index == "0" ? "" : "_" + index)
                : long.TryParse(field("blogid"), out post) ? "blog/" + (post / 1000 + 1) + "/" + post + "_" + uidx : null;
            if (image == null) return "ERROR";
            lock (this) Images[image] = parts["file"];
            return "OK";
        }

        // GET /image/<folder>/<name>.png and /blogimage/<folder>/<name>.png: the uploaded picture, or null.
        public byte[] Image(string path)
        {
            string key = path.StartsWith("/image/") ? path.Substring(7) : path.StartsWith("/blogimage/") ? "blog/" + path.Substring(11) : null;
            if (key == null || !key.EndsWith(".png")) return null;
            byte[] data;
            lock (this) return Images.TryGetValue(key.Substring(0, key.Length - 4), out data) ? data : null;
        }

        // The SNS invite ladder: [item, count, invites needed]; invites and wake messages a day.
        static readonly JsonArray SnsReward = Arr(301, 5, 3);
        const int SnsPerDay = 10;

        int SnsToday(Player p) { long day = Now() - 24 * 3600; return p.SnsSent.Values.Count(t => t > day); }

        // 2057 info: [status, point, invites left today, invites in all, invites this month, wakes left today]
        // (2059 info: [point, invites left, invites in all, message status, wakes left]).
        JsonArray SnsInfo(Player p, bool window)
        {
            int left = SnsPerDay - SnsToday(p);
            return window ? Arr(1, p.SnsSent.Count, left, p.SnsSent.Count, p.SnsSent.Count, left) : Arr(p.SnsSent.Count, left, p.SnsSent.Count, 1, left);
        }

        // 2058 ReqSNSFriendsInfo: [uidx, snsType, snsIds...] -> friend [[snsId, 0 not playing / 1 playing, days since the
        // last message (0: one may go now, 1: today), uidx]].
        void SnsFriendState(Request q)
        {
            if (q.Me == null) return;
            JsonArray rows = new JsonArray();
            for (int i = 2; q.Info != null && i < q.Info.Count; i++)
            {
                string id = q.Str(i);
                Player f = BySns(id);
                long sent;
                long days = q.Me.SnsSent.TryGetValue(id, out sent) ? (Now() - sent) / (24 * 3600) + 1 : 0;
                rows.Add(Arr(id, f != null ? 1 : 0, days, f != null ? f.Uidx : 0));
            }
            q.Reply["friend"] = rows;
        }

        // 2059 ReqSNSMessage: [uidx, snsType, snsId, 1 invite / 2 wake]: the message is counted; reaching the ladder's
        // count gives its item (reward [[item, count]]).
        void SnsSend(Request q)
        {
            Player p = q.Me;
            if (p == null || SnsToday(p) >= SnsPerDay) { q.Refuse(1271); return; }
            p.SnsSent[q.Str(2)] = Now();
            JsonArray reward = new JsonArray();
            if (p.SnsSent.Count == (int)Num(SnsReward[2]))
            {
                AddItem(p, (int)Num(SnsReward[0]), (int)Num(SnsReward[1]));
                reward.Add(Arr(Num(SnsReward[0]), Num(SnsReward[1])));
            }
            q.Reply["reward"] = reward;
            q.Reply["info"] = SnsInfo(p, false);
            q.Reply["gift"] = Arr(SnsReward.DeepClone());
        }

        // The SNS graph stand-in (graph.facebook.com mapped to this server): /me and /me/friends of the member whose
        // access token ("token-" + member id, as the sign-in stand-in hands out) is given.
        public JsonObject Graph(string path, string token)
        {
            Player p = BySns(token.StartsWith("token-") ? token.Substring(6) : token);
            if (p == null) return new JsonObject { ["error"] = new JsonObject { ["message"] = "invalid token" } };
            if (path == "/me") return new JsonObject { ["id"] = token.Substring(6), ["name"] = p.Nickname, ["email"] = p.Email };
            JsonArray data = new JsonArray();
            foreach (string[] f in p.SnsFriends) data.Add(new JsonObject { ["id"] = f[0], ["name"] = f[1] });
            return new JsonObject { ["data"] = data };
        }

        // The Twitter API stand-in (api.twitter.com mapped to this server), for the member whose OAuth token ("token-" +
        // member id) is given: the account, its friends (the member's SNS friends, cursor 0: one page) and the posted
        // statuses (kept in Tweets).
        public List<string> Tweets = new List<string>();
        public JsonObject Twitter(string path, string token, string status)
        {
            Player p = BySns(token.StartsWith("token-") ? token.Substring(6) : token);
            if (p == null) return new JsonObject { ["errors"] = Arr("invalid token") };
            if (path == "/1.1/account/verify_credentials.json") return new JsonObject { ["id_str"] = token.Substring(6), ["name"] = p.Nickname };
            if (path == "/1.1/statuses/update.json") { Tweets.Add(status); return new JsonObject { ["id_str"] = Tweets.Count.ToString(), ["text"] = status }; }
            JsonArray users = new JsonArray();
            foreach (string[] f in p.SnsFriends) users.Add(new JsonObject { ["id_str"] = f[0], ["name"] = f[1], ["profile_image_url"] = "", ["screen_name"] = f[0] });
            return new JsonObject { ["users"] = users, ["next_cursor_str"] = "0" };
        }

        static int Count(Request q, int i) { return q.Info != null && q.Info.Count > i ? (int)q.Long(i) : int.MaxValue; }
        static long NextIdx(IEnumerable<long> ids) { return ids.DefaultIfEmpty(0).Max() + 1; }
        static string Decode(string b64)
        {
            try { return Encoding.UTF8.GetString(Convert.FromBase64String(b64)); } catch (FormatException) { return b64; }
        }
        // The favourite marks (2045) as the following rows carry them: 1, 2 or 3 (both).
        static int Favorite(Player me, Player f) { int v; return me.Favorites.TryGetValue(f.Uidx.ToString(), out v) ? v : 0; }

        string Name(long uidx) { Player p = Data.Find(uidx); return p == null ? "" : p.Nickname; }

        // 2000 ReqFriendInfo: [uidx, fidx] -> info [fidx, name, level, both, loginTime], memo [memo], hero rows.
        void FriendInfo(Request q)
        {
            Player f = Data.Find(q.Long(1));
            if (f == null || q.Me == null) { q.Refuse(201); return; }
            q.Reply["info"] = Arr(f.Uidx, B64(f.Nickname), f.Level, Both(q.Me, f), f.LoginTime);
            q.Reply["memo"] = Arr(B64(f.Memo));
            q.Reply["hero"] = HeroRows(f);
        }

        void Follow(Player me, Player f)
        {
            if (!me.Following.Contains(f.Uidx)) me.Following.Add(f.Uidx);
        }

        // 2005 ReqSetFriendAdd: [uidx, fidx, fromContacts] -> info [fidx, point, u_sp, i_grade, u_grade, didBattleTime,
        // kakaoId] and friendinfo [the following row]. Refused with 254 once the following list is full.
        void FriendAdd(Request q)
        {
            Player f = Data.Find(q.Long(1));
            if (q.Me == null || f == null || f == q.Me) { q.Refuse(ErrFriendWrongUser); return; }
            if (q.Me.Following.Contains(f.Uidx)) { q.Refuse(ErrFriendAlready); return; }
            if (q.Me.Following.Count >= FriendMax) { q.Refuse(ErrFriendMax); return; }
            Follow(q.Me, f);
            q.Reply["info"] = Arr(f.Uidx, Point(q.Me, f), 0, 0, 0, 0, "");
            q.Reply["friendinfo"] = Arr(FriendRow(q.Me, f));
        }

        // 2007 ReqSetFriendDel: [uidx, fidx].
        void FriendDel(Request q)
        {
            if (q.Me == null || !q.Me.Following.Remove(q.Long(1))) { q.Refuse(ErrFriendDelAlready); return; }
            q.Me.Favorites.Remove(q.Long(1).ToString());
        }

        // 2008 ReqFriendFind: [uidx, keyword, lastFidx, count] -> rows [fidx, name, level, both, memo, hIdx, type, atk, def,
        // helmet, armor, weapon, loginTime] of the players whose nickname holds the keyword (or whose number it is).
        void FriendSearch(Request q)
        {
            if (q.Me == null) return;
            string key = q.Str(1).ToLowerInvariant();
            IEnumerable<Player> found = Data.Players.Where(f => f != q.Me && !f.Npc && (f.Nickname.ToLowerInvariant().Contains(key) || f.Uidx.ToString() == key));
            long last = q.Long(2);
            q.Reply["info"] = Rows(found.Where(f => f.Uidx > last).OrderBy(f => f.Uidx).Take(Count(q, 3)), f => FoundRow(q.Me, f));
        }

        JsonArray FoundRow(Player me, Player f)
        {
            Hero h = FirstHero(f);
            return Arr(f.Uidx, B64(f.Nickname), f.Level, Both(me, f), B64(f.Memo), h.Idx, h.Type, h.Atk, h.Def, h.Helmet, h.Armor, h.Weapon, f.LoginTime);
        }

        // 2009 ReqFriendLink: [uidx, fidx, lastFidx, count] -> that friend's following: [fidx, name, level, both, memo, type,
        // atk, def, helmet, armor, weapon, loginTime].
        void FriendLink(Request q)
        {
            Player o = Data.Find(q.Long(1));
            if (o == null || q.Me == null) return;
            long last = q.Long(2);
            q.Reply["info"] = Rows(Players(o.Following).Where(f => f.Uidx > last).OrderBy(f => f.Uidx).Take(Count(q, 3)), f =>
            {
                Hero h = FirstHero(f);
                return Arr(f.Uidx, B64(f.Nickname), f.Level, Both(q.Me, f), B64(f.Memo), h.Type, h.Atk, h.Def, h.Helmet, h.Armor, h.Weapon, f.LoginTime);
            });
        }

        // 2013/2014 [uidx, count], 2063 [uidx, count, page, gender, age, location, hobby]: other players not yet followed.
        void RandomList(Request q)
        {
            if (q.Me == null) return;
            List<Player> others = Data.Players.Where(f => f != q.Me && !f.Npc && !q.Me.Following.Contains(f.Uidx)).ToList();
            q.Reply["info"] = Rows(others.OrderBy(f => random.Next()).Take(Count(q, 1)), f => ShortRow(q.Me, f));
        }

        // 2060 ReqProfileInfo: [uidx, fidx] -> profile [[level, memo, gender, birth y/m/d, location, hobby, lastLogin,
        // heroType, atk, def, hp, defOpt, atkOpt, armor, helmet, weapon, atkOption, defOption, showProfile]].
        void Profile(Request q)
        {
            Player f = Data.Find(q.Long(1));
            if (f == null) { q.Refuse(ErrNoUser); return; }
            Hero h = FirstHero(f);
            int[] c = f.Profile;
            q.Reply["profile"] = Arr(Arr(f.Level, B64(f.Memo), c[0], c[1], c[2], c[3], c[4], c[5], f.LoginTime, h.Type, h.Atk, h.Def, 0, 0, 0,
                h.Armor, h.Helmet, h.Weapon, 0, 0, c[7]));
        }

        // 1059 ReqBuyMiniProfile: [uidx, index]: the MiniProfiles row's Price in gold (BuyType 0), hearts (1) or pearls (2).
        void BuyMiniProfile(Request q)
        {
            Dictionary<string, string> row = Tables.List("MiniProfiles.xml").FirstOrDefault(r => Tables.Int(r, "Index") == q.Long(1));
            if (q.Me == null || row == null || q.Me.MiniProfiles.Contains((int)q.Long(1))) { q.Refuse(ErrMiddle); return; }
            int price = Tables.Int(row, "Price");
            if (Tables.Int(row, "BuyType") == 2) { if (q.Me.Pearl < price) { q.Refuse(ErrMiddle); return; } q.Me.Pearl -= price; }
            else if (Tables.Int(row, "BuyType") == 1) { if (q.Me.Heart < price) { q.Refuse(ErrMiddle); return; } q.Me.Heart -= price; }
            else { if (q.Me.Gold < price) { q.Refuse(ErrMiddle); return; } q.Me.Gold -= price; }
            q.Me.MiniProfiles.Add((int)q.Long(1));
            AddAsset(q.Reply, q.Me);
        }

        // 2061 ReqUserBlock: [uidx, fidx, 1 = block / 0 = lift].
        void Block(Request q)
        {
            if (q.Me == null || Data.Find(q.Long(1)) == null) { q.Refuse(ErrNoUser); return; }
            q.Me.Blocked.Remove(q.Long(1));
            if (q.Long(2) == 1) q.Me.Blocked.Add(q.Long(1));
        }

        // 2064/2065 [uidx, fidx]: a user this player blocked (1300), or one who blocked this player (1301), is not visited.
        int VisitRefusal(Request q)
        {
            Player f = Data.Find(q.Long(1));
            if (q.Me == null || f == null) return ErrNoUser;
            if (q.Me.Blocked.Contains(f.Uidx)) return ErrBlockFriend;
            if (f.Blocked.Contains(q.Me.Uidx)) return ErrBlockedUser;
            return 0;
        }

        // 2010 ReqFriendVisit: [uidx, fidx] -> the island of that player: info (18 fields), miniprofile, time, kuid, action
        // (helps done today), building/crop/made/stamp, hero, worker, guest board marks. The visit is counted.
        void FriendVisit(Request q)
        {
            int e = VisitRefusal(q);
            if (e != 0) { q.Refuse(e); return; }
            Player me = q.Me, f = Data.Find(q.Long(1));
            f.VisitTotal++;
            f.VisitToday++;
            me.Visited.Remove(f.Uidx);
            me.Visited.Add(f.Uidx);
            me.Points[f.Uidx.ToString()] = Point(me, f) + 1;
            Hero h = FirstHero(f);
            JsonObject r = q.Reply;
            r["info"] = Arr(f.Uidx, B64(f.Nickname), f.Level, Both(me, f), Point(me, f), f.LoginTime, B64(f.Memo), h.Idx, h.Type, h.Atk, h.Def,
                h.Helmet, h.Armor, h.Weapon, 0, 0, f.Tech, f.LoginTime);
            r["miniprofile"] = f.MiniProfile;
            r["time"] = Now();
            r["kuid"] = Arr("");
            r["action"] = new JsonArray();
            AddBuildings(r, f);
            r["hero"] = HeroRows(f);
            r["worker"] = Rows(f.Workers, w => Arr(w[0], w[1]));
            r["sboard_msg_cnt"] = 0;
        }

        // A help on the friend's building: the change on their island, a heart for the helper (UserInfo.RECEIVE_*_HEART).
        void Help(Request q, Action<Player, Building> help)
        {
            Player f = Data.Find(q.Long(1));
            Building b = f == null ? null : f.Buildings.FirstOrDefault(x => x.Idx == q.Long(2));
            if (q.Me == null || b == null) { q.Refuse(ErrMiddle); return; }
            help(f, b);
            q.Me.Heart += 1;
            q.Reply["info"] = Arr(b.Idx);
            AddAsset(q.Reply, q.Me);
        }

        // 2035 ReqSelfStamp: [uidx, building] -> [building]: the owner's heart stamp on their own sign, for the 200 hearts
        // CloudController asks; kept as a stamp of no friend, numbered below -1 as CloudController.AddSelfSign numbers them.
        void SelfStamp(Request q)
        {
            Player p = q.Me;
            Building b = p == null ? null : FindBuilding(p, q.Long(1));
            if (b == null || p.Heart < HeartStampPrice) { q.Refuse(ErrMiddle); return; }
            p.Heart -= HeartStampPrice;
            p.Stamps.Add(new[] { b.Idx, -2 - p.Stamps.Count(t => t[0] == b.Idx && t[1] < 0) });
            q.Reply["info"] = Arr(b.Idx);
            AddAsset(q.Reply, p);
        }

        // 2024 ReqLotto: [uidx, fidx, building] -> [building, gold won].
        void Lotto(Request q)
        {
            if (q.Me == null || Data.Find(q.Long(1)) == null) { q.Refuse(ErrMiddle); return; }
            int gold = 10 * random.Next(1, 11);
            q.Me.Gold += gold;
            q.Reply["info"] = Arr(q.Long(2), gold);
            AddAsset(q.Reply, q.Me);
        }

        // 2032 ReqEachBuildingInfo: [uidx, fidx, building] -> [idx, type, tech, madeType, 0, madeFinish, cropType, 0,
        // cropFinish, owner name, server time, madeFinish].
        void FriendBuilding(Request q)
        {
            Player o = Data.Find(q.Long(1)) ?? q.Me;
            Building b = o == null ? null : o.Buildings.FirstOrDefault(x => x.Idx == q.Long(2));
            if (b == null) { q.Refuse(ErrMiddle); return; }
            Crop c = o.Crops.FirstOrDefault(x => x.Building == b.Idx) ?? new Crop();
            Made m = o.Made.FirstOrDefault(x => x.Building == b.Idx) ?? new Made();
            q.Reply["info"] = Arr(b.Idx, b.Type, b.Tech, m.Type, 0, m.Finish, c.Type, 0, c.Finish, B64(o.Nickname), Now(), m.Finish);
        }

        // 1008 ReqSetWish: [uidx, item]: the wish goes to the gift list (2004) of everyone who follows this player.
        void SetWish(Request q)
        {
            Player me = q.Me;
            if (me == null) return;
            me.Wish = (int)q.Long(1);
            me.WishTime = Now();
            foreach (Player f in Data.Players.Where(x => x.Following.Contains(me.Uidx)))
            {
                f.FriendGifts.RemoveAll(g => g.From == me.Uidx);
                f.FriendGifts.Add(new FriendGift { From = me.Uidx, Item = me.Wish });
            }
        }

        // 2002 ReqSetSendWish: [uidx, fidx]: the item that friend wished for is sent to their gift box.
        void SendWish(Request q)
        {
            FriendGift wish = q.Me == null ? null : q.Me.FriendGifts.FirstOrDefault(g => g.From == q.Long(1));
            Player f = Data.Find(q.Long(1));
            if (wish == null || f == null) { q.Refuse(211); return; }
            q.Me.FriendGifts.Remove(wish);
            f.Received.Add(new FriendGift { From = q.Me.Uidx, Item = wish.Item });
        }

        // 1009 rows: [fidx, name, level, itemIdx, sendTime, recvTime].
        JsonArray ReceivedRow(FriendGift g)
        {
            Player f = Data.Find(g.From);
            return Arr(f.Uidx, B64(f.Nickname), f.Level, g.Item, Now(), 0);
        }

        // 2003/2052/1018: the gifts move into the inventory; info [item, count] of the first one.
        void TakeGifts(Request q, List<FriendGift> gifts)
        {
            if (q.Me == null || gifts.Count == 0) { q.Refuse(231); return; }
            foreach (FriendGift g in gifts)
            {
                q.Me.Received.Remove(g);
                AddItem(q.Me, g.Item, 1);
            }
            q.Reply["info"] = Arr(gifts[0].Item, 1);
        }

        // 2031 ReqGiftPearl: [uidx, fidx, pearls, ment]: the pearls go from this player to the friend, with the message
        // in the friend's pearl gift list (1027: the sender's message is its userMsg, the pearls its giftMent).
        void GiftPearl(Request q)
        {
            Player f = Data.Find(q.Long(1));
            int pearls = (int)q.Long(2);
            if (q.Me == null || f == null || pearls <= 0 || q.Me.Pearl < pearls) { q.Refuse(ErrMiddle); return; }
            q.Me.Pearl -= pearls;
            f.Pearl += pearls;
            f.PearlGifts.Add(new PearlGift { Index = f.PearlGifts.Select(g => g.Index).DefaultIfEmpty(0).Max() + 1, From = q.Me.Uidx, Ment = pearls.ToString(), Time = Now(), Msg = Decode(q.Str(3)), Type = 1 });
            AddAsset(q.Reply, q.Me);
        }

        // Guest board rows: [idx, writer, writer name, contents, time].
        JsonArray EntryRow(BoardEntry b) { return Arr(b.Idx, b.From, B64(Name(b.From)), B64(b.Text), b.Time); }

        void BoardRows(Request q, IEnumerable<BoardEntry> entries)
        {
            q.Reply["info"] = Rows(entries, b => EntryRow(b));
        }

        // 1016 ReqAddBoard: [uidx, boardOwner, writerName, contents].
        void BoardAdd(Request q)
        {
            Player o = Data.Find(q.Long(1));
            if (o == null || q.Me == null) { q.Refuse(ErrNoUser); return; }
            o.Board.Add(new BoardEntry { Idx = NextIdx(o.Board.Select(b => b.Idx)), From = q.Me.Uidx, Text = Decode(q.Str(3)), Time = Now() });
        }

        BlogPost Post(long owner, long idx)
        {
            Player o = Data.Find(owner);
            return o == null ? null : o.Blog.FirstOrDefault(b => b.Idx == idx);
        }

        // Blog rows: [idx, owner, owner name, contents, time, replies, likes, image, readType, allowed users].
        JsonArray BlogRow(Player o, BlogPost b)
        {
            return Arr(b.Idx, o.Uidx, B64(o.Nickname), B64(b.Text), b.Time, b.Replies.Count, b.Likes.Count, b.Image, b.ReadType, B64(b.Allow));
        }

        // 1051 ReqBlogCreate: [uidx, name] -> [uidx, idx of a new empty post] that BlogWritePage then fills (1043).
        void BlogCreate(Request q)
        {
            if (q.Me == null) return;
            BlogPost b = new BlogPost { Idx = NextIdx(q.Me.Blog.Select(x => x.Idx)), Time = Now() };
            q.Me.Blog.Add(b);
            q.Reply["info"] = Arr(q.Me.Uidx, b.Idx);
        }

        // 1043 ReqBlogPostModify: [uidx, idx, contents, pictures, readType, users] -> the post's row.
        void BlogModify(Request q)
        {
            BlogPost b = q.Me == null ? null : q.Me.Blog.FirstOrDefault(x => x.Idx == q.Long(1));
            if (b == null) { q.Refuse(ErrMiddle); return; }
            b.Text = Decode(q.Str(2));
            b.Image = (int)q.Long(3);
            b.ReadType = (int)q.Long(4);
            b.Allow = q.Str(5);
            q.Reply["info"] = BlogRow(q.Me, b);
        }

        // 1035 ReqHeadLine: the latest letter of each conversation: [sent by me, fidx, name, idx, contents, read, time].
        void HeadLine(Request q)
        {
            Player me = q.Me;
            if (me == null) return;
            var talks = me.Letters.Select(l => new { Mine = false, Fidx = l.From, L = l })
                .Concat(Data.Players.SelectMany(f => f.Letters.Where(l => l.From == me.Uidx).Select(l => new { Mine = true, Fidx = f.Uidx, L = l })))
                .GroupBy(t => t.Fidx).Select(g => g.OrderByDescending(t => t.L.Time).First());
            q.Reply["info"] = Rows(talks, t => Arr(JsonValue.Create(t.Mine), t.Fidx, B64(Name(t.Fidx)), t.L.Idx, B64(t.L.Text), 1, t.L.Time));
        }

        // 1036 ReqdMessage: [uidx, fidx] -> send_list / recv_list [[contents, time]] between the two.
        void Letters(Request q)
        {
            Player f = Data.Find(q.Long(1));
            if (f == null || q.Me == null) return;
            q.Reply["send_list"] = Rows(f.Letters.Where(l => l.From == q.Me.Uidx), l => Arr(B64(l.Text), l.Time));
            q.Reply["recv_list"] = Rows(q.Me.Letters.Where(l => l.From == f.Uidx), l => Arr(B64(l.Text), l.Time));
        }
    }
}
