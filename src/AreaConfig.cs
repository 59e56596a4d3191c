/*
 * Builds a province, city and area tree from flat rows and answers name lookups one level at a
 * time. AddConfig merges each row into the tree by exact name match, so nodes keep the order in
 * which names first appear. The getters walk the same path and return new lists of strings, which
 * are empty when a name is not found.
 */
using UnityEngine;
using System.Collections.Generic;

public class AreaConfig {

    public class Province {
        public string province;
        public List<City> citys = new List<City>();
    }

    public class City {
        public string city;
        public List<Area> areas = new List<Area>();
    }

    /// <summary>
    /// Leaf node; area and addrID are stored side by side so the two level-3 getters can return
    /// matching lists.
    /// </summary>
    public class Area {
        public string area;
        public string addrID;
    }

    public AreaConfig() {

    }

    /// <summary>
    /// Public, so callers may walk or change the tree directly as well as through the getters.
    /// </summary>
    public List<Province> provinces = new List<Province>();

    public void Clear() {
        provinces.Clear();
    }

    /// <summary>
    /// Finds the province by name, then the city inside it, creating whichever is missing, and
    /// always appends a new Area leaf, so the same row added twice yields two leaves. Example:
    /// adding (P, C1, A1) then (P, C2, A2) gives one province P holding cities C1 and C2.
    /// </summary>
    public void AddConfig(string province, string city, string area, string addrID) {
        bool isFind = false;
        for (int i=0; i<provinces.Count; ++i){
            if (provinces[i].province == province) {
                isFind = true;
                bool isFindCity = false;
                for (int j=0; j<provinces[i].citys.Count; ++j){
                    if (provinces[i].citys[j].city == city){
                        isFindCity = true;
                        Area b = new Area();
                        b.area = area;
                        b.addrID = addrID;

                        provinces[i].citys[j].areas.Add(b);
                        // Only the first city with this name receives the leaf.
                        break;
                    }
                }

                if (!isFindCity) {
                    City c = new City();
                    c.city = city;

                    Area b = new Area();
                    b.area = area;
                    b.addrID = addrID;

                    c.areas.Add(b);
                    provinces[i].citys.Add(c);
                }

                // Stops at the first matching province; isFind is already true, so the
                // new-province branch below is skipped.
                break;
            }
        }
        if (!isFind) {
            Province a = new Province();
            a.province = province;

            City c = new City();
            c.city = city;

            Area b = new Area();
            b.area = area;
            b.addrID = addrID;
            
            c.areas.Add(b);
            a.citys.Add(c);

            provinces.Add(a);
        }
    }

    #region level 1

    public List<string> GetProvinceList() {
        List<string> list = new List<string>();
        for (int i=0; i<provinces.Count; ++i) {
            list.Add(provinces[i].province);
        }
        return list;
    }

    #endregion

    #region level 2

    public List<string> GetCityList(string proName) {
        List<string> list = new List<string>();
        for (int i=0; i<provinces.Count; ++i) {
            if (proName == provinces[i].province) {
                for (int j=0; j<provinces[i].citys.Count; ++j) {
                    list.Add(provinces[i].citys[j].city);
                }
                break;
            }
        }
        return list;
    }

    #endregion

    #region level 3

    public List<string> GetAreaList(string proName, string cityName) {
        List<string> list = new List<string>();
        for (int i=0; i<provinces.Count; ++i) {
            if (provinces[i].province == proName) {
                for (int j=0; j<provinces[i].citys.Count; ++j) {
                    if (provinces[i].citys[j].city == cityName) {
                        for (int k=0; k<provinces[i].citys[j].areas.Count; ++k) {
                            list.Add(provinces[i].citys[j].areas[k].area);
                        }
                        break;
                    }
                }
                break;
            }
        }
        return list;
    }

    /// <summary>
    /// Same walk as GetAreaList but collects addrID. Because both read the same leaves in the same
    /// order, index i of one list pairs with index i of the other.
    /// </summary>
    public List<string> GetAddrIDList(string proName, string cityName) {
        List<string> list = new List<string>();
        for (int i = 0; i < provinces.Count; ++i) {
            if (provinces[i].province == proName) {
                for (int j = 0; j < provinces[i].citys.Count; ++j) {
                    if (provinces[i].citys[j].city == cityName) {
                        for (int k = 0; k < provinces[i].citys[j].areas.Count; ++k) {
                            list.Add(provinces[i].citys[j].areas[k].addrID);
                        }
                        break;
                    }
                }
                break;
            }
        }
        return list;
    }

    #endregion
}
