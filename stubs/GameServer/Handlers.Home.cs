// The game-server stand-in's answers to the home screen's own protocols: training, renaming and
// unwrapping a top, the pet reward, accessories, gold for hunli, exchange records and the share
// reward.
using System.Linq;

namespace GameServer
{
    public partial class Handlers
    {
        /// <summary>What a training, a pet reward and a share reward give; gold buys 5 hunli each.</summary>
        const int TrainHunli = 100, PetHunli = 100, ShareHunli = 200, HunliPerGold = 5;

        /// <summary>The request's top, if the request's account owns it.</summary>
        Top OwnTop(SpObject req)
        {
            string account = Str(req, "account");
            return world.tops.FirstOrDefault(t => t.top_id == Int(req, "top_id") && t.owner == account && account != "");
        }

        // err_code 0 trained (hunli gained), 1 in training or not the player's top.
        public SpObject CG_TOP_TRAIN(SpObject req)
        {
            Top top = OwnTop(req);
            if (top == null || top.Training) return Sp("err_code", 1);
            top.hunli += TrainHunli;
            top.train_end = World.EndTime(8 * 3600);
            return Sp("err_code", 0, "hunli", TrainHunli);
        }

        public SpObject CG_TOP_CHANGE_NAME(SpObject req)
        {
            Top top = OwnTop(req);
            string name = Str(req, "name");
            if (top == null || name == "") return Sp("ok", false);
            top.name = name;
            return Sp("ok", true);
        }

        // err_code 0 the top leaves the account (it can be activated again), 1 not the player's top.
        public SpObject CG_UNWRAP_TOP(SpObject req)
        {
            Top top = OwnTop(req);
            if (top == null) return Sp("err_code", 1);
            top.owner = "";
            return Sp("err_code", 0);
        }

        // The pet 103 in use gives its reward once, while it has all 5 counts: err_code 0 and hunli.
        public SpObject CG_GET_PET_REWARD(SpObject req)
        {
            Top top = OwnTop(req);
            Accessory pet = top == null ? null : top.accessories.FirstOrDefault(a => a.type == Int(req, "accessory_type") && a.is_use && a.left_cnt == 5);
            if (pet == null) return Sp("err_code", 1);
            pet.left_cnt--;
            top.hunli += PetHunli;
            return Sp("err_code", 0, "hunli", PetHunli, "exp", 0, "gold", 0);
        }

        // use_status 1 uses the accessory (the others of its kind are put away), 0 puts it away.
        public SpObject CG_CHANGE_USED_ACCESSORY(SpObject req)
        {
            Top top = OwnTop(req);
            int type = Int(req, "accessory_type");
            if (top == null || !top.accessories.Any(a => a.type == type)) return Sp("ok", false);
            bool use = Int(req, "use_status") == 1;
            foreach (Accessory a in top.accessories)
            {
                if (a.type == type) a.is_use = use;
                else if (use && a.type / 100 == type / 100) a.is_use = false;
            }
            return Sp("ok", true);
        }

        public SpObject CG_GOLD_EXCHANGE_HUNLI(SpObject req)
        {
            Player p = world.Player(Str(req, "account"));
            Top top = OwnTop(req);
            int gold = Int(req, "exchange_gold");
            if (p == null || top == null || gold <= 0 || gold > p.gold) return Sp("ok", false);
            p.gold -= gold;
            top.hunli += gold * HunliPerGold;
            return Sp("ok", true);
        }

        public SpObject CG_GET_EXCHANGE_TOP_RECORDS(SpObject req)
        {
            string account = Str(req, "account");
            return Sp("record_infos", Items(world.exchange_records.Where(r => r.account == account),
                r => Sp("name", r.name, "tel", r.tel, "addr", r.addr, "exchange_time", r.exchange_time, "top_type", r.top_type)));
        }

        // err_code 0 the reward goes to the player's last top, 1 got already.
        public SpObject CG_GET_SHARE_REWARD(SpObject req)
        {
            Player p = world.Player(Str(req, "account"));
            if (p == null || p.share_reward_got) return Sp("err_code", 1);
            p.share_reward_got = true;
            Top top = world.tops.LastOrDefault(t => t.owner == p.account);
            if (top == null) return Sp("err_code", 0, "top_id", 0, "hunli", 0);
            top.hunli += ShareHunli;
            return Sp("err_code", 0, "top_id", top.top_id, "hunli", ShareHunli);
        }
    }
}
