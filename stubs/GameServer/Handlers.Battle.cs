// The game-server stand-in's answers to the table matches: a top's record for the scan window
// and for seating at a table, the line-up with its stake, and the result, which settles the match
// kept by its pk_key (tops' hunli and counts, players' exp, gold and counts).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Handlers
    {
        // type 1 NFC id, 2 QR code. err_code 0 found, 1 no such top.
        public SpObject CG_GET_TOP_BASIC_INFO(SpObject req)
        {
            Top t = world.TopByTag(Int(req, "type"), Str(req, "id"));
            if (t == null) return Sp("err_code", 1);
            return Sp("err_code", 0, "top_nfcid", t.nfc, "top_qrcode", t.qr, "top_name", t.name, "top_type", t.type, "top_id", t.top_id);
        }

        // type 1 NFC id, 2 QR code. err_code 0 found, 1 no such top. The owner's char_name, char_icon
        // and char_exp come only with a top bound to an account.
        public SpObject CG_GET_TOP_INFO(SpObject req)
        {
            Top t = world.TopByTag(Int(req, "type"), Str(req, "id"));
            if (t == null) return Sp("err_code", 1);
            SpObject o = TopDetails(t);
            o.Insert("err_code", 0);
            return o;
        }

        public SpObject CG_SET_1V1_TOPS(SpObject req) { return SetTops(req, 2); }
        public SpObject CG_SET_2V2_TOPS(SpObject req) { return SetTops(req, 4); }
        public SpObject CG_SET_3V3_TOPS(SpObject req) { return SetTops(req, 6); }
        public SpObject CG_SET_1V1_RESULT(SpObject req) { return SetResult(req); }
        public SpObject CG_SET_2V2_RESULT(SpObject req) { return SetResult(req); }
        public SpObject CG_SET_3V3_RESULT(SpObject req) { return SetResult(req); }

        // top_id1..N by seat. err_code 1 for an unknown or repeated top, a stake above a top's hunli
        // or a top of a seized account; else 0 and the new match's pk_key.
        SpObject SetTops(SpObject req, int n)
        {
            int hunli = Int(req, "hunli");
            List<Top> tops = Enumerable.Range(1, n).Select(i => world.tops.FirstOrDefault(t => t.top_id == Int(req, "top_id" + i))).ToList();
            if (tops.Any(t => t == null || t.hunli < hunli || (world.Player(t.owner) != null && world.Player(t.owner).seized)) || tops.Distinct().Count() < n)
                return Sp("err_code", 1);
            Match m = new Match { pk_key = "pk" + (world.matches.Count + 1), tops = tops.Select(t => t.top_id).ToList(), hunli = hunli, coach_account = Str(req, "coach_account") };
            world.matches.Add(m);
            return Sp("err_code", 0, "pk_key", m.pk_key);
        }

        // top_id is a top of the winning side. err_code 1 for an unknown or settled match or a top
        // not in it. Each top wins or loses the stake; a player gains exp once a match (a tenth of
        // the stake for a win, a twentieth for a loss) and counts the match. A coach's players also
        // get the coach reward, coach_rewards[0] for a win and [1] for a loss. A used halo or skin
        // adds a tenth of the stake to a top's hunli. The per-seat lists follow the seats;
        // left_result and right_result hold the same for each side, with its coach reward. The
        // coach's assessment figures count the match.
        SpObject SetResult(SpObject req)
        {
            Match m = world.matches.FirstOrDefault(x => x.pk_key == Str(req, "pk_key"));
            int winSeat = m == null ? -1 : m.tops.IndexOf(Int(req, "top_id"));
            if (m == null || m.settled || winSeat < 0) return Sp("err_code", 1);
            m.settled = true;
            int n = m.tops.Count, half = n / 2, stake = m.hunli;
            Coach c = world.coaches.FirstOrDefault(x => x.account == m.coach_account);
            if (c != null)
            {
                if (n == 2) c.m1v1_cnt++;
                else if (n == 4) c.m2v2_cnt++;
                else c.m3v3_cnt++;
            }
            int[][] coachRewards = c == null ? new int[0][] : new[] { new[] { 10, 50, stake / 10 }, new[] { 5, 20, stake / 20 } };
            var exps = new List<int>(); var extras = new List<SpObject>(); var coached = new List<bool>(); var won = new List<bool>();
            var counted = new HashSet<Player>();
            for (int i = 0; i < n; i++)
            {
                Top t = world.tops.First(x => x.top_id == m.tops[i]);
                Player p = world.Player(t.owner);
                bool win = i < half == winSeat < half;
                bool byCoach = c != null && p != null && p.coach_id == c.uid;
                int[] reward = byCoach ? coachRewards[win ? 0 : 1] : new int[3];
                bool halo = t.accessories.Any(a => a.is_use && a.type / 100 == 2), skin = t.accessories.Any(a => a.is_use && a.type / 100 == 3);
                int extra = (halo ? stake / 10 : 0) + (skin ? stake / 10 : 0);
                t.hunli += win ? stake + reward[2] + extra : -(stake - reward[2] - extra);
                t.all_cnt++;
                if (win) t.win_cnt++;
                int exp = 0;
                if (p != null && counted.Add(p))
                {
                    exp = win ? stake / 10 : stake / 20;
                    p.exp += exp + reward[0];
                    p.gold += reward[1];
                    p.all_cnt++;
                    if (win) p.win_cnt++;
                }
                exps.Add(exp); coached.Add(byCoach); won.Add(win);
                extras.Add(Sp("gold", 0, "hunli", extra, "isUseHalo", halo, "isUseSkin", skin));
            }
            SpObject rewards = Items(coachRewards, r => Sp("exp", r[0], "gold", r[1], "hunli", r[2]));
            System.Func<int, int, SpObject> rows = (from, count) => Sp("hunli", stake, "exps", exps.GetRange(from, count),
                "extra_add_datas", extras.GetRange(from, count), "is_add_coach_rewards", coached.GetRange(from, count), "coach_rewards", rewards);
            SpObject o = rows(0, n);
            o.Insert("err_code", 0);
            for (int side = 0; side < 2; side++)
            {
                SpObject r = rows(side * half, half);
                int[] reward = coached[side * half] ? coachRewards[won[side * half] ? 0 : 1] : new int[3];
                r.Insert("coach_hunli", reward[2]);
                r.Insert("coach_gold", reward[1]);
                o.Insert(side == 0 ? "left_result" : "right_result", r);
            }
            return o;
        }
    }
}
