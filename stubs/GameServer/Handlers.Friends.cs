// The game-server stand-in's answers to the friend protocols: the community list and likes,
// suggested and found players, friend requests and their replies, message boards, deleting.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Handlers
    {
        /// <summary>The hunli of all the player's tops.</summary>
        int Hunli(Player p) { return world.tops.Where(t => t.owner == p.account).Sum(t => t.hunli); }

        SpObject PlayerRow(Player p) { return Sp("account", p.account, "name", p.name, "exp", p.exp, "hunli", Hunli(p)); }

        /// <summary>Other players who are not friends and not seized.</summary>
        IEnumerable<Player> Strangers(Player p) { return world.players.Where(x => x != p && !x.seized && !p.friends.Contains(x.account)); }

        /// <summary>An address as the binding form writes it (province, city, district, street) up to its city.</summary>
        static string City(string addr) { int i = addr.IndexOf('市'); return i < 0 ? "" : addr.Substring(0, i + 1); }

        // The player's coach, if any, and friends with most hunli first, with their likes.
        public SpObject CG_GET_FRIEND_LIST(SpObject req)
        {
            Player p = world.Player(Str(req, "account"));
            if (p == null) return Sp();
            SpObject friends = Items(p.friends.Select(world.Player).Where(f => f != null).OrderByDescending(Hunli),
                f => Sp("account", f.account, "name", f.name, "icon", f.icon, "exp", f.exp, "hunli", Hunli(f),
                    "like_cnt", f.like_cnt, "is_like_today", p.liked_today.Contains(f.account)));
            Coach c = world.coaches.FirstOrDefault(x => x.uid == p.coach_id);
            if (c == null) return Sp("friend_datas", friends);
            return Sp("coach_account", c.account, "coach_name", c.name, "coach_level", c.level, "friend_datas", friends);
        }

        // ok false for a player who is no friend or was liked today already.
        public SpObject CG_FRIEND_LIKE(SpObject req)
        {
            Player p = world.Player(Str(req, "account"));
            Player f = world.Player(Str(req, "friend_account"));
            if (f == null || !p.friends.Contains(f.account) || p.liked_today.Contains(f.account)) return Sp("ok", false);
            p.liked_today.Add(f.account);
            f.like_cnt++;
            return Sp("ok", true);
        }

        public SpObject CG_FRIEND_SEARCH(SpObject req)
        {
            return Sp("search_datas", Items(Strangers(world.Player(Str(req, "account"))).Take(4), PlayerRow));
        }

        public SpObject CG_FRIEND_SEARCH_SAME_CITY(SpObject req)
        {
            Player p = world.Player(Str(req, "account"));
            string city = City(p.addr);
            return Sp("search_datas", Items(Strangers(p).Where(x => city != "" && City(x.addr) == city).Take(4), PlayerRow));
        }

        // err_code 0 found, with the player's fields beside it, 1 not found.
        SpObject Found(Player x)
        {
            if (x == null) return Sp("err_code", 1);
            return Sp("err_code", 0, "account", x.account, "name", x.name, "exp", x.exp, "hunli", Hunli(x));
        }

        public SpObject CG_FRIEND_FIND(SpObject req)
        {
            return Found(world.players.FirstOrDefault(x => !x.seized && x.name == Str(req, "friend_name")));
        }

        public SpObject CG_FRIEND_FIND_BY_ID(SpObject req)
        {
            return Found(world.players.FirstOrDefault(x => !x.seized && x.userid == Int(req, "friend_id")));
        }

        // err_code 0 the request waits for the other player, 1 my list is full, 2 his list is full,
        // 3 already friends.
        public SpObject CG_FRIEND_ADD(SpObject req)
        {
            Player p = world.Player(Str(req, "account"));
            Player f = world.Player(Str(req, "friend_account"));
            if (p.friends.Contains(f.account)) return Sp("err_code", 3);
            if (p.friends.Count >= world.friend_max) return Sp("err_code", 1);
            if (f.friends.Count >= world.friend_max) return Sp("err_code", 2);
            if (!f.friend_requests.Contains(p.account)) f.friend_requests.Add(p.account);
            return Sp("err_code", 0);
        }

        // op 1 accepts: each becomes the other's friend; op 2 refuses. The request is gone either
        // way. err_code 0 ok, 1 my list is full, 2 his list is full.
        public SpObject CG_FRIEND_ADD_REPLY(SpObject req)
        {
            Player p = world.Player(Str(req, "account"));
            Player f = world.Player(Str(req, "friend_account"));
            p.friend_requests.Remove(f.account);
            if (Int(req, "op") != 1 || p.friends.Contains(f.account)) return Sp("err_code", 0);
            if (p.friends.Count >= world.friend_max) return Sp("err_code", 1);
            if (f.friends.Count >= world.friend_max) return Sp("err_code", 2);
            p.friends.Add(f.account);
            f.friends.Add(p.account);
            return Sp("err_code", 0);
        }

        public SpObject CG_FRIEND_DELETE(SpObject req)
        {
            Player p = world.Player(Str(req, "account"));
            Player f = world.Player(Str(req, "friend_account"));
            bool ok = f != null && p.friends.Remove(f.account);
            if (ok) f.friends.Remove(p.account);
            return Sp("ok", ok);
        }

        // The board of the account asked for, with each writer's current head and name.
        public SpObject CG_GET_MESSAGE_BOARD(SpObject req)
        {
            Player p = world.Player(Str(req, "account"));
            if (p == null) return Sp();
            return Sp("leave_msg_datas", Items(p.board.Where(m => world.Player(m.f_account) != null), m =>
            {
                Player w = world.Player(m.f_account);
                return Sp("icon", w.icon, "name", w.name, "msg", m.msg, "leave_time", m.leave_time, "f_account", w.account);
            }));
        }

        // ok false unless the two are friends.
        public SpObject CG_LEAVE_A_MESSAGE_TO_FRIEND(SpObject req)
        {
            Player p = world.Player(Str(req, "account"));
            Player f = world.Player(Str(req, "friend_account"));
            if (f == null || !p.friends.Contains(f.account)) return Sp("ok", false);
            f.board.Add(new BoardMsg { f_account = p.account, msg = Str(req, "msg"), leave_time = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() });
            return Sp("ok", true);
        }
    }
}
