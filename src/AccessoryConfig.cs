/*
 * Stores accessory description rows and price rows in load order and answers lookups over them
 * with linear scans. Group getters sort accessory_type into buckets by integer division and return
 * a new list holding the shared row objects. Single lookups return the first match or null.
 */
using UnityEngine;
using System.Collections.Generic;

public class AccessoryConfig {
    public class AccessoryDescStruct {
        public int id;
        public int accessory_type;
        public string name;
        public string desc;

        public AccessoryDescStruct() { }
    }

    public class AccessoryPriceStruct {
        public int id;
        public int accessory_type;
        public int time_type;
        public int price;
        public string desc;

        public AccessoryPriceStruct() { }
    }

    /// <summary>
    /// Filled only through DescAdd and emptied by Clear. Scans run front to back, so when keys are
    /// duplicated the earliest row wins.
    /// </summary>
    List<AccessoryDescStruct> descConfig = new List<AccessoryDescStruct>();
    List<AccessoryPriceStruct> priceConfig = new List<AccessoryPriceStruct>();

    public AccessoryConfig() {
    }

    public void Clear() {
        descConfig.Clear();
        priceConfig.Clear();
    }

    public void DescAdd(AccessoryDescStruct config) {
        descConfig.Add(config);
    }

    public void PriceAdd(AccessoryPriceStruct config) {
        priceConfig.Add(config);
    }

    /// <summary>
    /// Keeps rows whose accessory_type divided by 10 equals 30 + top_type. For example, top_type 2
    /// gives 32 and matches types 320 through 329.
    /// </summary>
    public List<AccessoryDescStruct> GetSkinDescConfig(int top_type) {
        List<AccessoryDescStruct> list = new List<AccessoryDescStruct>();
        int type = 30 + top_type;
        for (int i=0; i<descConfig.Count; ++i) {
            if (descConfig[i].accessory_type/10 == type) {
                list.Add(descConfig[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// Integer division by 100 must equal 2, which selects accessory_type 200 through 299.
    /// </summary>
    public List<AccessoryDescStruct> GetHaloConfig() {
        List<AccessoryDescStruct> list = new List<AccessoryDescStruct>();
        for (int i = 0; i < descConfig.Count; ++i) {
            if (descConfig[i].accessory_type/100 == 2) {
                list.Add(descConfig[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// Same scan as GetHaloConfig, selecting accessory_type 100 through 199.
    /// </summary>
    public List<AccessoryDescStruct> GetPetConfig() {
        List<AccessoryDescStruct> list = new List<AccessoryDescStruct>();
        for (int i = 0; i < descConfig.Count; ++i) {
            if (descConfig[i].accessory_type / 100 == 1) {
                list.Add(descConfig[i]);
            }
        }
        return list;
    }

    public AccessoryDescStruct GetDescConfigByAccessoryType(int accessory_type) {
        for (int i = 0; i < descConfig.Count; ++i) {
            if (descConfig[i].accessory_type == accessory_type) {
                return descConfig[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Both accessory_type and time_type must match. Null means that pair has no price row, so
    /// callers must check for it.
    /// </summary>
    public AccessoryPriceStruct GetPriceConfig(int accessory_type, int time_type) {
        for (int i = 0; i < priceConfig.Count; ++i) {
            if (priceConfig[i].accessory_type == accessory_type && priceConfig[i].time_type==time_type) {
                return priceConfig[i];
            }
        }
        return null;
    }
}
