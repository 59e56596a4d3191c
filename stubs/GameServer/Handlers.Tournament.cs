// The game-server stand-in's answers for the tournaments: the small match's results, the
// month-match rooms with their groups and final, a player's last result, and the rewards of
// the rankings.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace GameServer
{
    public partial class Handlers
    {
        /// <summary>A top's record as the tables and sign-in lists keep it (CG_GET_TOP_INFO); an
        /// unbound top has no char_name.</summary>
        SpObject TopDetails(Top t)
        {
            SpObject o = Sp("top_id", t.top_id, "top_name", t.name, "top_type", t.type, "top_hunli", t.hunli,
                "top_nfcid", t.nfc, "top_qrcode", t.qr,
                "accessory_datas", Items(t.accessories, a => Sp("type", a.type, "left_time", a.left_time, "left_cnt", a.left_cnt, "is_use", a.is_use)));
            Player p = world.Player(t.owner);
            if (p != null)
            {
                o.Insert("char_name", p.name);
                o.Insert("char_icon", p.icon);
                o.Insert("char_exp", p.exp);
            }
            return o;
        }

        /// <summary>
        /// Keeps a finished match's ranking (player_infos, champion first) under its key; each
        /// player in it gets the key as the last match to look up, and its top and account the
        /// reward the ranking shows for its place (PKConfig: the small match's, or a group's).
        /// </summary>
        void RecordResult(string key, int type, string roomName, SpObject infos)
        {
            MatchResult r = new MatchResult { match_type = type, room_name = roomName };
            XElement[] rewards = GameTable("PKConfig", type == 1 ? "OfficialSmallConfig" : "OfficialNormalConfig");
            for (int i = 0; infos != null && i < infos.GetCount(); i++)
            {
                Top t = world.tops.FirstOrDefault(x => x.top_id == Int(infos[i], "top_id"));
                Player p = t == null ? null : world.Player(t.owner);
                r.rows.Add(new ResultRow { player_no = Int(infos[i], "player_no"), char_name = p == null ? "" : p.name, top_name = t == null ? "" : t.name });
                if (p == null) continue;
                p.match_pk_key = key;
                XElement reward = rewards[RewardRank(i + 1, infos.GetCount()) - 1];
                t.hunli += Attr(reward, "hunli");
                p.exp += Attr(reward, "exp");
                p.gold += Attr(reward, "gold");
            }
            world.results[key] = r;
        }

        /// <summary>The place whose reward a row shows (PKConfig.GetRankByCnt): the fourth row
        /// shares the third place's when the count halves down to 4; past the fourth, the fourth's.</summary>
        static int RewardRank(int row, int count)
        {
            if (row != 4) return System.Math.Min(row, 4);
            while (count > 4) count = (count + 1) / 2;
            return count == 4 ? 3 : 4;
        }

        // A coach's small match, ranked champion first; every entry carries the match's key. It
        // counts with its tops in the coach's assessment figures.
        public SpObject CG_SET_10V10_RESULT(SpObject req)
        {
            SpObject infos = req["player_infos"];
            Coach c = world.Coach(Str(req, "coach_account"));
            bool ok = c != null && infos != null && infos.GetCount() > 0;
            if (!ok) return Sp("ok", false);
            RecordResult(Str(infos[0], "small_key"), 1, "", infos);
            c.m10v10_cnt++;
            c.m10v10_top_cnt += infos.GetCount();
            return Sp("ok", true);
        }

        // match_type 0 when the player has no result.
        public SpObject CG_GET_MACTH_RESULT(SpObject req)
        {
            Player p = world.Player(Str(req, "account"));
            MatchResult r;
            if (p == null || !world.results.TryGetValue(p.match_pk_key, out r)) return Sp("match_type", 0);
            return Sp("match_type", r.match_type, "room_name", r.room_name,
                "match_results", Items(r.rows, x => Sp("player_no", x.player_no, "char_name", x.char_name, "top_name", x.top_name)));
        }

        Room RoomOf(SpObject req) { return world.rooms.FirstOrDefault(r => r.pk_key == Str(req, "pk_key")); }

        /// <summary>The coach's group in the room, a new one with the lowest free number if none; null when all 20 are taken.</summary>
        Group Join(Room room, string account)
        {
            Group g = room.groups.FirstOrDefault(x => x.account == account);
            if (g != null) return g;
            int no = Enumerable.Range(1, 20).FirstOrDefault(n => room.groups.All(x => x.coach_no != n));
            if (no == 0) return null;
            Coach c = world.coaches.FirstOrDefault(x => x.account == account);
            g = new Group { coach_no = no, account = account, coach_name = c == null ? account : c.name };
            room.groups.Add(g);
            return g;
        }

        public SpObject CG_GET_ROOMS_INFO(SpObject req)
        {
            return Sp("room_infos", Items(world.rooms, r => Sp("room_name", r.room_name, "room_password", r.room_password, "pk_key", r.pk_key)));
        }

        // err_code 0 ok, 1 a room of that name exists. The owner takes the first group.
        public SpObject CG_CREATE_ROOM(SpObject req)
        {
            string name = Str(req, "room_name");
            if (world.rooms.Any(r => r.room_name == name)) return Sp("err_code", 1);
            Room room = new Room { pk_key = "room" + (++world.room_seq), room_name = name, room_password = Str(req, "room_password"), owner = Str(req, "account"), hunli = Int(req, "hunli") };
            world.rooms.Add(room);
            Join(room, room.owner);
            return Sp("err_code", 0, "pk_key", room.pk_key);
        }

        // err_code 0 ok, 1 the room's 20 groups are taken, 2 the room is gone or in its final.
        public SpObject CG_ENTER_ROOM(SpObject req)
        {
            Room room = RoomOf(req);
            if (room == null || room.final_started) return Sp("err_code", 2);
            if (Join(room, Str(req, "account")) == null) return Sp("err_code", 1);
            return Sp("err_code", 0, "room_owner_account", room.owner, "hunli", room.hunli);
        }

        public SpObject CG_GET_ROOM_DATA(SpObject req)
        {
            Room room = RoomOf(req);
            return Sp("group_datas", Items(room == null ? new List<Group>() : room.groups,
                g => Sp("coach_no", g.coach_no, "coach_name", g.coach_name, "match_status", g.match_status, "win_name", g.win_name)));
        }

        // The owner's leaving closes the room; a coach whose group has not finished gives its place up.
        public SpObject CG_OUT_OF_ROOM(SpObject req)
        {
            Room room = RoomOf(req);
            string account = Str(req, "account");
            if (room == null) return Sp("ok", true);
            bool ok = room.owner == account || room.groups.Any(g => g.account == account);
            if (room.owner == account) world.rooms.Remove(room);
            else room.groups.RemoveAll(g => g.account == account && g.match_status == 0);
            return Sp("ok", ok);
        }

        // player_infos come champion first. ok false when the room is gone or in its final, or the
        // coach's group has finished already.
        public SpObject CG_SET_GROUP_MATCH_RESULTE(SpObject req)
        {
            Room room = RoomOf(req);
            Group g = room == null ? null : room.groups.FirstOrDefault(x => x.account == Str(req, "account"));
            SpObject infos = req["player_infos"];
            if (g == null || room.final_started || g.match_status != 0 || infos == null || infos.GetCount() == 0) return Sp("ok", false);
            RecordResult(room.pk_key + "/" + g.coach_no, 2, room.room_name, infos);
            g.match_status = 1;
            g.win_top_id = Int(infos[0], "top_id");
            g.win_name = world.results[room.pk_key + "/" + g.coach_no].rows[0].char_name;
            return Sp("ok", true);
        }

        // The owner takes the room to its final once two or more groups have a winner; the
        // winners' tops are the final's players, numbered by their group.
        public SpObject CG_ENTER_FINAL_MONTH_MATCH(SpObject req)
        {
            Room room = RoomOf(req);
            if (room == null || room.owner != Str(req, "account")) return Sp("ok", false);
            List<Group> won = room.groups.Where(g => g.match_status == 1).OrderBy(g => g.coach_no).ToList();
            if (won.Count < 2) return Sp("ok", false);
            room.final_started = true;
            return Sp("ok", true, "member_infos", Items(won, g =>
            {
                SpObject o = TopDetails(world.tops.First(t => t.top_id == g.win_top_id));
                o.Insert("coach_no", g.coach_no);
                return o;
            }));
        }
    }
}
