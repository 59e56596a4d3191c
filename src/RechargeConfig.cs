/*
 * Keeps the list of recharge packages: InitConfig seeds a single default package, UpdateConfig
 * replaces the list from a JSON array, and GetConfigs returns the live list.
 */
using System.Collections.Generic;
using SimpleJSON;

public class RechargeConfig
{
    public class RechargeStruct
    {
        public int id;
        public int price;
        public int gold;
        public int extra_gold;
        public int iconId;
        //1初级 2中级 3高级 4至尊
        public int style;
    }

    private List<RechargeStruct> configs = new List<RechargeStruct>();

	public RechargeConfig ()
	{
	}

    public void Clear() {
        configs.Clear();
    }

    public void Add(RechargeStruct config) {
        configs.Add(config);
    }

    public List<RechargeStruct> GetConfigs() {
        return configs;
    }

    public void InitConfig()
    {
        this.configs.Clear();
        RechargeStruct rs = new RechargeStruct();
        rs.id = 1;
        rs.price = 1;
        rs.gold = 10;
        rs.extra_gold = 0;
        rs.iconId = 1;
        rs.style = 1;
        configs.Add(rs);
    }

    public void UpdateConfig(JSONNode data)
    {
        // A null or empty array keeps the current list, so the InitConfig default survives when no
        // rows arrive.
        if (data != null && data.Count >= 1)
        {
            this.configs.Clear();
            for (int i = 0; i < data.Count; i++)
            {
                RechargeStruct rs = new RechargeStruct();
                // Each field is parsed with int.Parse from its string value, so a missing or
                // non-numeric field throws after the list was already cleared, leaving only the
                // rows parsed so far; the JSON key icon fills iconId.
                rs.id = int.Parse(data[i]["id"].Value);
                rs.price = int.Parse(data[i]["price"].Value);
                rs.gold = int.Parse(data[i]["gold"].Value);
                rs.extra_gold = int.Parse(data[i]["extra_gold"].Value);
                rs.iconId = int.Parse(data[i]["icon"].Value);
                rs.style = int.Parse(data[i]["style"].Value);
                configs.Add(rs);
            }
        }
    }
}
