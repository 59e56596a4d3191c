// The game-server stand-in's answer to the shop's accessory purchase. Prices are the server's
// price table, the ServerPriceConfig section of the game's AccessoryConfig.xml.
using System.Linq;
using System.Xml.Linq;

namespace GameServer
{
    public partial class Handlers
    {
        static int Price(int accessoryType, int timeType)
        {
            XElement row = GameTable("AccessoryConfig", "ServerPriceConfig").FirstOrDefault(r => (int)r.Attribute("accessory_type") == accessoryType && (int)r.Attribute("time_type") == timeType);
            return row == null ? -1 : (int)row.Attribute("price");
        }

        // ok false: not the account's top, no such price, owned for ever, or too little hunli.
        // Otherwise the price is taken from the top's hunli and the accessory is worn: a held one
        // (not for ever) gets the time added, else a new one comes with 5 uses; the top's other
        // accessories of its kind are taken off, as the client's TopData.AddAccessoryTime does.
        public SpObject CG_BUY_ACCESSORY(SpObject req)
        {
            int type = Int(req, "accessory_type"), timeType = Int(req, "time_type");
            Top top = world.tops.FirstOrDefault(t => t.top_id == Int(req, "top_id") && t.owner == Str(req, "account") && t.owner != "");
            int price = Price(type, timeType);
            if (top == null || price < 0 || price > top.hunli || top.accessories.Any(a => a.type == type && a.left_time == -1))
                return Sp("ok", false);
            top.hunli -= price;
            int time = timeType == 1 ? 604800 : timeType == 2 ? 2592000 : -1;
            Accessory held = top.accessories.FirstOrDefault(a => a.type == type);
            foreach (Accessory a in top.accessories) if (a.type / 100 == type / 100) a.is_use = false;
            if (held == null) top.accessories.Add(held = new Accessory { type = type, left_cnt = 5 });
            held.left_time = time == -1 ? -1 : held.left_time + time;
            held.is_use = true;
            return Sp("ok", true);
        }
    }
}
