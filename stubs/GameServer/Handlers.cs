// The game-server stand-in's answers to the start-up and login protocols.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace GameServer
{
    public partial class Handlers
    {
        readonly World world;
        public Handlers(World world) { this.world = world; }

        static SpObject Sp(params object[] fields) { return new SpObject(SpObject.ArgType.Table, fields); }
        static SpObject Items<T>(IEnumerable<T> items, System.Func<T, SpObject> map)
        {
            SpObject a = new SpObject(SpObject.ArgType.Array);
            foreach (T item in items) a.Append(map(item));
            return a;
        }
        static readonly Dictionary<string, XElement[]> tables = new Dictionary<string, XElement[]>();

        /// <summary>The rows of a section of one of the game's config tables, which the server shares.</summary>
        static XElement[] GameTable(string file, string section)
        {
            XElement[] rows;
            if (!tables.TryGetValue(file + "/" + section, out rows))
                tables[file + "/" + section] = rows = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Resources/Config/" + file + ".xml"))
                    .Root.Element(section).Elements("row").ToArray();
            return rows;
        }

        static string Str(SpObject req, string key) { return req[key] == null ? "" : req[key].AsString(); }
        static int Int(SpObject req, string key) { return req[key] == null ? 0 : req[key].AsInt(); }

        // CG_LOGIN type 1 QQ, 2 NFC, 3 QR. err_code 0 no such top, 1 ok, 2 top not activated,
        // 3 QQ id bound to no account, 4 account seized.
        public SpObject CG_LOGIN(SpObject req)
        {
            int type = Int(req, "type");
            string id = Str(req, "id");
            Player p;
            if (type == 1)
            {
                p = world.players.FirstOrDefault(x => x.qq == id && id != "");
                if (p == null) return Sp("err_code", 3);
            }
            else
            {
                Top top = world.TopByTag(type == 2 ? 1 : 2, id);
                if (top == null) return Sp("err_code", 0);
                if (top.owner == "") return Sp("err_code", 2);
                p = world.Player(top.owner);
            }
            if (p.seized) return Sp("err_code", 4);
            return Sp("err_code", 1, "account", p.account);
        }

        // err_code 0 ok, 1 the QQ id is already bound.
        public SpObject CG_CREATE_ACCOUNT_BY_PLATFORM(SpObject req)
        {
            string id = Str(req, "id");
            if (world.players.Any(x => x.qq == id)) return Sp("err_code", 1);
            Player p = world.NewPlayer(Str(req, "nick_name"));
            p.qq = id;
            p.qq_nick = p.name;
            return Sp("err_code", 0, "account", p.account);
        }

        // type 1 NFC, 2 QR. err_code 0 no such top, 1 no such account, 2 ok, 3 already activated.
        // With no account a new one is made for the top.
        public SpObject CG_ACTIVE_TOP(SpObject req)
        {
            Top top = world.TopByTag(Int(req, "type"), Str(req, "id"));
            if (top == null) return Sp("err_code", 0);
            if (top.owner != "") return Sp("err_code", 3);
            string account = Str(req, "account");
            Player p = account == "" ? world.NewPlayer(top.name) : world.Player(account);
            if (p == null) return Sp("err_code", 1);
            top.owner = p.account;
            return Sp("err_code", 2, "account", p.account);
        }

        public SpObject CG_CHAR_INFO(SpObject req)
        {
            Player p = world.Player(Str(req, "account"));
            if (p == null) return Sp();
            if (p.seized) return Sp("account", "seized");
            return Sp("account", p.account, "name", p.name, "gold", p.gold, "exp", p.exp, "qq", p.qq, "icon", p.icon,
                "coach_id", p.coach_id, "win_cnt", p.win_cnt, "all_cnt", p.all_cnt, "union_id", p.union_id,
                "tops", Items(world.tops.Where(t => t.owner == p.account), TopInfo),
                "match_pk_key", p.match_pk_key, "max_score", p.max_score, "qq_nick", p.qq_nick,
                "magic_medal", p.magic_medal, "hero_medal", p.hero_medal, "userid", p.userid,
                "qq_reward_status", p.qq_reward_status, "addr_reward_status", p.addr_reward_status,
                "real_name", p.real_name, "tel", p.tel, "addr", p.addr, "is_apply_cycc", p.is_apply_cycc);
        }

        static SpObject TopInfo(Top t)
        {
            return Sp("type", t.type, "name", t.name, "hunli", t.hunli, "top_id", t.top_id, "is_train", t.Training,
                "win_cnt", t.win_cnt, "all_cnt", t.all_cnt, "left_time", t.Training ? (int)(t.train_end - World.Now) : 0,
                "accessory_datas", Items(t.accessories, a => Sp("type", a.type, "left_time", a.left_time, "left_cnt", a.left_cnt, "is_use", a.is_use)));
        }

        // err_code 0 ok, 1 no such account, 2 wrong password.
        public SpObject CG_COACH_LOGIN(SpObject req)
        {
            Coach c = world.coaches.FirstOrDefault(x => x.account == Str(req, "account"));
            if (c == null) return Sp("err_code", 1);
            if (c.pwd != Str(req, "pwd")) return Sp("err_code", 2);
            return Sp("err_code", 0, "uid", c.uid, "level", c.level, "name", c.name, "union_ids", c.union_ids);
        }

        // err_code 1 when the activity centre is open.
        public SpObject CG_GET_ACTIVITY_DATA(SpObject req)
        {
            Player p = world.Player(Str(req, "account"));
            if (p == null || !world.activity_open) return Sp("err_code", 0);
            return WithPrizes(p, Sp("err_code", 1, "activity_datas", Items(p.activities, a => Sp("activity_type", a.activity_type, "activity_id", a.activity_id,
                "activity_status", a.activity_status, "reward_status", a.reward_status, "activity_value", a.activity_value))));
        }

        public SpObject CG_FRIEND_ADD_TIPS(SpObject req)
        {
            Player p = world.Player(Str(req, "account"));
            if (p == null) return Sp();
            return Sp("tips_datas", Items(p.friend_requests.Select(world.Player).Where(x => x != null), x => Sp("account", x.account, "name", x.name)));
        }

        public SpObject CG_GET_CHAT_TIPS(SpObject req)
        {
            Player p = world.Player(Str(req, "account"));
            return Sp("tips_account", p == null ? new List<string>() : p.chat_tips);
        }
    
        public SpObject CG_COACH_CHANGE_NAME(SpObject req)
        {
            Coach c = world.coaches.FirstOrDefault(x => x.account == Str(req, "account"));
            if (c != null) c.name = Str(req, "name");
            return Sp("ok", c != null);
        }

        // Only the guild's own coach renames it.
        public SpObject CG_CHANGE_UNION_NAME(SpObject req)
        {
            Coach c = world.coaches.FirstOrDefault(x => x.account == Str(req, "account"));
            Union u = world.unions.FirstOrDefault(x => x.union_id == Int(req, "union_id"));
            bool ok = c != null && u != null && c.union_ids.Contains(u.union_id);
            if (ok) u.name = Str(req, "name");
            return Sp("ok", ok);
        }

        public SpObject CG_PLAYER_CHANGE_NAME(SpObject req)
        {
            Player p = world.Player(Str(req, "account"));
            if (p != null) p.name = Str(req, "name");
            return Sp("ok", p != null);
        }
    }
}
