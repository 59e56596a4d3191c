/*
 * Keeps a list of TopStruct entries and looks them up by type with a linear scan, returning the
 * first match's name or price.
 */
using System.Collections.Generic;

public class TopConfig
{
    public class TopStruct {
        public int type;
        public int hunli;
        public string name;
        public int price;
    }

    private List<TopStruct> configs = new List<TopStruct>();

    public TopConfig()
    {
    }

    public void Clear() {
        configs.Clear();
    }

    public void Add(TopStruct config) {
        configs.Add(config);
    }

    public List<TopStruct> GetConfigs() {
        return configs;
    }

    /// <summary>
    /// An unknown type gives an empty string.
    /// </summary>
    public string GetTopNameByType(int top_type) {
        for (int i = 0; i < configs.Count; i++) {
            if (configs[i].type == top_type) {
                return configs[i].name;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// An unknown type gives 0, the same as an entry priced at 0.
    /// </summary>
    public int GetTopPriceByType(int top_type) {
        for (int i = 0; i < configs.Count; i++) {
            if (configs[i].type == top_type) {
                return configs[i].price;
            }
        }
        return 0;
    }
}
