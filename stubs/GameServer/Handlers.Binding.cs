// The game-server stand-in's answers for binding a QQ account and contact details to an account,
// and for the bind rewards.
using System.Linq;

namespace GameServer
{
    public partial class Handlers
    {
        // err_code 1 bound (this protocol's success), 0 no such account or it has another QQ id,
        // 2 the QQ id is bound already.
        public SpObject CG_BIND_ACCOUNT(SpObject req)
        {
            Player p = world.Player(Str(req, "account"));
            string id = Str(req, "id");
            if (world.players.Any(x => x.qq == id)) return Sp("err_code", 2);
            if (p == null || p.qq != "") return Sp("err_code", 0);
            p.qq = id;
            p.qq_nick = Str(req, "nick_name");
            p.qq_reward_status = 1;
            return Sp("err_code", 1);
        }

        // type 1 QQ, 2 contact details. err_code 0 given (gold, and hunli to the first top),
        // 1 not bound, 2 already claimed.
        public SpObject CG_GET_BINDING_REWARD(SpObject req)
        {
            Player p = world.Player(Str(req, "account"));
            int type = Int(req, "type");
            int status = p == null ? 0 : type == 1 ? p.qq_reward_status : p.addr_reward_status;
            if (status == 0) return Sp("err_code", 1);
            if (status == 2) return Sp("err_code", 2);
            if (type == 1) p.qq_reward_status = 2; else p.addr_reward_status = 2;
            int[] r = world.bind_rewards[type == 1 ? 0 : 1];
            p.gold += r[0];
            Top top = world.tops.FirstOrDefault(t => t.owner == p.account);
            if (top != null) top.hunli += r[1];
            return Sp("err_code", 0, "gold", r[0], "top_id", top == null ? 0 : top.top_id, "hunli", r[1]);
        }

        public SpObject CG_BINDING_PLAYER_INFO(SpObject req)
        {
            Player p = world.Player(Str(req, "account"));
            if (p == null) return Sp("ok", false);
            p.real_name = Str(req, "name");
            p.tel = Str(req, "tel");
            p.addr = Str(req, "addr");
            p.addr_id = Str(req, "addr_id");
            if (p.addr_reward_status == 0) p.addr_reward_status = 1;
            return Sp("ok", true);
        }
    }
}
