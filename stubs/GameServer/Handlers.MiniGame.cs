// The game-server stand-in's answers for the mini game and the rankings.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Handlers
    {
        // The result of a mini game: the best score is kept, the gold won is credited.
        public SpObject CG_SET_MINI_GAME_RESULT(SpObject req)
        {
            Player p = world.Player(Str(req, "account"));
            if (p == null) return Sp("ok", false);
            p.max_score = System.Math.Max(p.max_score, Int(req, "score"));
            p.gold += Int(req, "gold");
            return Sp("ok", true);
        }

        // rank_type 1 players by exp, 2 activated tops by hunli, 3 players by the hunli their tops
        // gained since activation, 4 players by their best mini-game score. Who has gained no hunli
        // or never scored is not on lists 3 and 4; seized accounts are on none. Rows carry what a
        // player row shows (hunli: the player's total, the top's on list 2, the gain on list 3);
        // at most 50 rows, as far as the reward tables go. my_rank is 0 off the list.
        public SpObject CG_GET_RANK_LIST(SpObject req)
        {
            int type = Int(req, "rank_type");
            List<Player> players = world.players.Where(x => !x.seized).ToList();
            IEnumerable<Top> Tops(Player x) { return world.tops.Where(t => t.owner == x.account); }
            List<(Player p, int hunli)> rows;
            if (type == 2)
                rows = world.tops.Select(t => (p: players.FirstOrDefault(x => x.account == t.owner), hunli: t.hunli))
                    .Where(r => r.p != null).OrderByDescending(r => r.hunli).ToList();
            else if (type == 3)
                rows = players.Select(x => (p: x, hunli: Tops(x).Sum(t => t.hunli - t.start_hunli)))
                    .Where(r => r.hunli > 0).OrderByDescending(r => r.hunli).ToList();
            else if (type == 4)
                rows = players.Where(x => x.max_score > 0).OrderByDescending(x => x.max_score)
                    .Select(x => (p: x, hunli: Tops(x).Sum(t => t.hunli))).ToList();
            else
                rows = players.OrderByDescending(x => x.exp).Select(x => (p: x, hunli: Tops(x).Sum(t => t.hunli))).ToList();
            string account = Str(req, "account");
            return Sp("my_rank", rows.FindIndex(r => r.p.account == account) + 1,
                "rank_datas", Items(rows.Take(50), r => Sp("account", r.p.account, "name", r.p.name, "icon", r.p.icon, "exp", r.p.exp, "hunli", r.hunli)));
        }
    }
}
