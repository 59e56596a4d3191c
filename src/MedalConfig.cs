/*
 * Holds medal rows in load order and finds them by medal_type and medal_level together, taking the
 * first row that matches both.
 */
using UnityEngine;
using System.Collections.Generic;

public class MedalConfig {

    public class MedalStruct {
        public int id;
        public int medal_type;
        public int medal_level;
        public string name;
        public string desc;

        public MedalStruct() { }
    }

    public List<MedalStruct> configs = new List<MedalStruct>();

    public MedalConfig() {
    }

    public void Clear() {
        configs.Clear();
    }

    public void Add(MedalStruct config) {
        configs.Add(config);
    }
    
    public MedalStruct GetConfig(int type, int level) {
        for (int i = 0; i < configs.Count; ++i) {
            if (configs[i].medal_type == type && configs[i].medal_level == level) {
                return configs[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Same scan as GetConfig but returns only the id, and 0 when no row matches.
    /// </summary>
    public int GetIDByTypeAndLevel(int type, int level) {
        for (int i = 0; i < configs.Count; ++i) {
            if (configs[i].medal_type == type && configs[i].medal_level == level) {
                return configs[i].id;
            }
        }
        return 0;
    }
}
