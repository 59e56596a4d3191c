// The game-server stand-in's answers for the national competition: its city matches and
// activities, the contestant lists, and applying.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Handlers
    {
        // get_type 1 city matches, 2 activities.
        public SpObject CG_GET_CYCC_CITY_OR_ACT_LIST(SpObject req)
        {
            int type = Int(req, "get_type");
            if (type != 1 && type != 2) return Sp("err_code", 1);
            string[] keys = { "name", "time", "addr", "reward", "other" };
            return Sp("err_code", 0, "cycc_city_or_act_datas", Items(type == 1 ? world.cycc_cities : world.cycc_acts,
                d => Sp(keys.Where(d.ContainsKey).SelectMany(k => new object[] { k, d[k] }).ToArray())));
        }

        public SpObject CG_GET_CONTESTANTS(SpObject req)
        {
            List<string> l = world.contestants;
            return Sp("err_code", 0, "list1", l.ElementAtOrDefault(0) ?? "", "list2", l.ElementAtOrDefault(1) ?? "", "list3", l.ElementAtOrDefault(2) ?? "");
        }

        // err_code 0 applied, 1 no contact details bound, 2 applied already.
        public SpObject CG_APPLY_FOR_NATIONAL_COMPETITION(SpObject req)
        {
            Player p = world.Player(Str(req, "account"));
            if (p == null || p.real_name == "") return Sp("err_code", 1);
            if (p.is_apply_cycc) return Sp("err_code", 2);
            p.is_apply_cycc = true;
            p.cycc_entry = new Dictionary<string, string> { { "age", Int(req, "age").ToString() }, { "class", Str(req, "class") }, { "qq", Str(req, "qq") }, { "school", Str(req, "school") } };
            return Sp("err_code", 0);
        }
    }
}
