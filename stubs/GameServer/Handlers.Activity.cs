// The game-server stand-in's answers for the activity centre: the sign-in and hero draws, the VS
// and sprint rewards, the sprint medal and the prize delivery details.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Handlers
    {
        /// <summary>The prize fields of CG_GET_ACTIVITY_DATA, added to the reply.</summary>
        SpObject WithPrizes(Player p, SpObject o)
        {
            Prizes z = p.prizes;
            string[] names = { "top", "phone", "ipad" };
            for (int i = 0; i < 3; i++)
            {
                string[] d = z.deliveries.ContainsKey(i + 1) ? z.deliveries[i + 1] : new[] { "", "", "" };
                o.Insert("get_" + names[i] + "_tel", d[0]);
                o.Insert("get_" + names[i] + "_address", d[1]);
                o.Insert("get_" + names[i] + "_name", d[2]);
            }
            Player winner = world.players.FirstOrDefault(IsWinPhone);
            o.Insert("is_win_top", z.is_win_top);
            o.Insert("is_win_phone", IsWinPhone(p));
            o.Insert("is_win_ipad", z.is_win_ipad);
            o.Insert("win_phone_ticket", world.win_phone_ticket);
            o.Insert("win_phone_player_name", winner == null ? "" : winner.name);
            o.Insert("this_week_tickets", z.this_week_tickets);
            o.Insert("last_week_tickets", z.last_week_tickets);
            o.Insert("last_week_hero_myrank", z.last_week_hero_myrank);
            o.Insert("last_week_hero_myhunli", z.last_week_hero_myhunli);
            o.Insert("last_week_50rank_hunli", world.last_week_50rank_hunli);
            o.Insert("sprint_medal", z.sprint_medal);
            return o;
        }

        /// <summary>The phone goes to the holder of the winning ticket among last week's.</summary>
        bool IsWinPhone(Player p) { return p.prizes.last_week_tickets.Contains(world.win_phone_ticket); }

        /// <summary>Gives one reward; returns the top that got hunli (0 for none).</summary>
        int Grant(Player p, int type, int value)
        {
            if (type == 1) p.prizes.is_win_top = true;
            else if (type == 2) p.gold += value;
            else if (type == 3) p.exp += value;
            else if (type == 5) p.prizes.is_win_ipad = true;
            else if (type == 4)
            {
                Top top = world.tops.FirstOrDefault(t => t.owner == p.account);
                if (top == null) return 0;
                top.hunli += value;
                return top.top_id;
            }
            return 0;
        }

        // activity_type 1 sign-in, 2 VS, 3 hero, 4 sprint. err_code 0 ok; 1 sign-in claimed today,
        // VS or sprint task not finished, hero not qualified or drawn; 2 over or already claimed;
        // 4 sprint reward already claimed. The wheel slot is drawn by a generator seeded with the
        // account and the activity, so a run can be repeated.
        public SpObject CG_GET_ACTIVITY_REWARD(SpObject req)
        {
            Player p = world.Player(Str(req, "account"));
            int type = Int(req, "activity_type"), id = Int(req, "activity_id");
            Activity a = p == null ? null : p.activities.FirstOrDefault(x => x.activity_type == type && x.activity_id == id);
            if (a == null || a.activity_status != 1) return Sp("err_code", 2);
            if (type == 1 || type == 3)
            {
                if (a.reward_status != 0 || (type == 3 && a.activity_value != 1)) return Sp("err_code", 1);
                List<int[]> slots = type == 1 ? world.sign_rewards : world.hero_rewards;
                int slot = new System.Random(int.Parse(p.account) * 100 + type * 10 + id).Next(slots.Count) + 1;
                int[] r = slots[slot - 1];
                a.reward_status = 1;
                int topId = Grant(p, r[0], type == 1 && (id == 4 || id == 7) ? r[1] * 2 : r[1]);
                return Sp("err_code", 0, "reward_id", slot, "top_id", topId);
            }
            if (type == 2)
            {
                int[] r = world.vs_rewards[id - 1];
                if (a.activity_value < r[0]) return Sp("err_code", 1);
                if (a.reward_status != 0) return Sp("err_code", 2);
                a.reward_status = 1;
                p.exp += r[1];
                List<int> tickets = Enumerable.Range(0, r[2]).Select(i => world.next_ticket++).ToList();
                p.prizes.this_week_tickets.AddRange(tickets);
                return Sp("err_code", 0, "tickets", tickets);
            }
            int[] s = world.sprint_rewards[id - 1];
            if (a.reward_status != 0) return Sp("err_code", 4, "reward_id", id);
            if (a.activity_value < s[0]) return Sp("err_code", 1);
            a.reward_status = 1;
            p.gold += s[1];
            return Sp("err_code", 0, "reward_id", id);
        }

        // err_code 0 granted, 1 no contact details, 2 sprint not finished, 3 already owned, 4 over.
        public SpObject CG_GET_SPRINT_MEDAL(SpObject req)
        {
            Player p = world.Player(Str(req, "account"));
            Activity s = p == null ? null : p.activities.FirstOrDefault(x => x.activity_type == 4);
            if (s == null || s.activity_status != 1) return Sp("err_code", 4);
            if (p.prizes.sprint_medal == 2) return Sp("err_code", 3);
            if (p.prizes.sprint_medal == 0) return Sp("err_code", 2);
            if (p.real_name == "") return Sp("err_code", 1);
            p.prizes.sprint_medal = 2;
            return Sp("err_code", 0);
        }

        // activity_type 1 the sign-in top, 2 the VS phone, 3 the hero iPad. err_code 0 saved, 1 not won.
        public SpObject CG_SET_ACTIVITY_WIN_TEL(SpObject req)
        {
            Player p = world.Player(Str(req, "account"));
            int type = Int(req, "activity_type");
            bool won = p != null && (type == 1 ? p.prizes.is_win_top : type == 2 ? IsWinPhone(p) : type == 3 && p.prizes.is_win_ipad);
            if (!won) return Sp("err_code", 1);
            p.prizes.deliveries[type] = new[] { Str(req, "tel"), Str(req, "address"), Str(req, "name") };
            return Sp("err_code", 0);
        }
    }
}
