/*
 * Holds the logged-in player's profile, coach details and top collection, and stores them in Unity
 * PlayerPrefs under one key per field. InitPlayerData loads the stored fields, rebuilds
 * activatedTops from numbered keys and rebuilds defaultTops from the top config. SavePlayerData
 * writes the same keys back, and LoginOut blanks the fields and then saves. The lookup and update
 * methods work on activatedTops by top_id in memory, so their changes reach storage only on the
 * next SavePlayerData.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerData 
{
    public int is_coach = 0;
    /// <summary>
    /// The match models use this to choose between NFC ids and QR codes when matching a scan. It is
    /// stored as its int value, and LoginOut does not clear it.
    /// </summary>
    public ConnectType lastConnectType;

    #region data

    public string account;
    public string name;
    public string qq;

    public int gold = 0;
    public int exp = 0;
    public int icon = 0;

    public int winCnt = 0;
    public int allCnt = 0;
    public List<int> union_list = new List<int>();
    public int union_id = 0;
    public int max_score = 0;

    /// <summary>
    /// Counts both lists, so default tops built from config are included.
    /// </summary>
    public int totalTopCnt
    {
        get 
        {
            return activatedTops.Count + defaultTops.Count;
        }
    }
    /// <summary>
    /// The number of activated tops in storage. SavePlayerData resets it to activatedTops.Count
    /// before writing, and InitPlayerData reads exactly that many indexed entries.
    /// </summary>
    public int activatedCnt = 0;
    public List<TopData> activatedTops = new List<TopData>();
    /// <summary>
    /// One locked entry per configured top, rebuilt from config on every load; only its showType is
    /// persisted.
    /// </summary>
    public List<TopData> defaultTops = new List<TopData>();


    //Coach data

    public string coach_pwd;
    public int coach_uid = 0;
    public int coach_level = 0;

    public int promoter_1 = 0;
    public int promoter_2 = 0;

    public string qq_nick;
    public int magic_medal = 0;
    public int hero_medal = 0;
    /// <summary>
    /// Derived from winCnt on every read and never stored.
    /// </summary>
    public int honor_medal
    {
        get
        {
            return _GetHonorMedal();
        }
    }
    public int userid = 0;
    public int qq_reward_status = 0;
    public int addr_reward_status = 0;
    public string real_name;
    public string tel;
    public string addr;
    /// <summary>
    /// Not written to PlayerPrefs; InitPlayerData and LoginOut both set it to false.
    /// </summary>
    public bool is_apply_cycc = false;




    #endregion


    public void InitPlayerData()
    {
        account = PlayerPrefs.GetString("account", string.Empty);
        name = PlayerPrefs.GetString("name", string.Empty);
        qq = PlayerPrefs.GetString("qq", string.Empty);

        gold = PlayerPrefs.GetInt("gold", 0);
        exp = PlayerPrefs.GetInt("exp", 0);
        // A missing key gives 1. LoginOut saves 0, however, so a load after logout reads 0.
        icon = PlayerPrefs.GetInt("icon", 1);
        is_coach = PlayerPrefs.GetInt("is_coach", 0);
        int iLastConnectType = PlayerPrefs.GetInt("lastConnectType", 0);
        // The stored int is cast straight back to the enum, with 0 when the key is absent.
        lastConnectType = (ConnectType)iLastConnectType;

        winCnt = PlayerPrefs.GetInt("winCnt", 0);
        allCnt = PlayerPrefs.GetInt("allCnt", 0);

        union_id = PlayerPrefs.GetInt("union_id", 0);
        max_score = PlayerPrefs.GetInt("max_score", 0);

        qq_nick = PlayerPrefs.GetString("qq_nick", string.Empty);
        magic_medal = PlayerPrefs.GetInt("magic_medal", 0);
        hero_medal = PlayerPrefs.GetInt("hero_medal", 0);
        userid = PlayerPrefs.GetInt("userid", 0);
        qq_reward_status = PlayerPrefs.GetInt("qq_reward_status", 0);
        addr_reward_status = PlayerPrefs.GetInt("addr_reward_status", 0);
        real_name = PlayerPrefs.GetString("real_name", string.Empty);
        tel = PlayerPrefs.GetString("tel", string.Empty);
        addr = PlayerPrefs.GetString("addr", string.Empty);

        activatedCnt = PlayerPrefs.GetInt("activatedCnt", 0);

        // Clearing first keeps repeated loads from appending duplicate entries.
        activatedTops.Clear();
        // Entry n is read from keys ending in _n, so the first top uses top_type_0, top_name_0 and
        // so on. isLock and leftTime are not stored and start as false and 0.
        for (int n = 0; n < activatedCnt; n++)
        {
            TopData topData = new TopData();
            topData.type = PlayerPrefs.GetInt("top_type_" + n.ToString());
            topData.topName = PlayerPrefs.GetString("top_name_" + n.ToString(), string.Empty);
            topData.hunli = PlayerPrefs.GetInt("top_hunli_" + n.ToString());
            topData.top_id = PlayerPrefs.GetInt("top_id_" + n.ToString());
            // Stored as 1 for true; any other stored value loads as false.
            topData.is_train = PlayerPrefs.GetInt("top_is_train_" + n.ToString()) == 1 ? true : false;
            topData.showType = PlayerPrefs.GetInt("top_showType_" + n.ToString());
            topData.winCnt = PlayerPrefs.GetInt("top_win_cnt_" + n.ToString(), 0);
            topData.allCnt = PlayerPrefs.GetInt("top_all_cnt_" + n.ToString(), 0);
            topData.isLock = false;
            topData.leftTime = 0;
            activatedTops.Add(topData);
        }

        coach_pwd = PlayerPrefs.GetString("coach_pwd", string.Empty);
        coach_uid = PlayerPrefs.GetInt("coach_uid", 0);
        coach_level = PlayerPrefs.GetInt("coach_level", 0);
        promoter_1 = PlayerPrefs.GetInt("promoter_1", 0);
        promoter_2 = PlayerPrefs.GetInt("promoter_2", 0);




        // Default tops are rebuilt from config every load.
        defaultTops.Clear();
        for (int n = 0; n < ConfigData.instance.topConfig.GetConfigs().Count; n++)
        {
            TopData topData = new TopData();
            topData.type = ConfigData.instance.topConfig.GetConfigs()[n].type;
            topData.topName = ConfigData.instance.topConfig.GetConfigs()[n].name;
            topData.hunli = 10000;
            topData.isLock = true;
            topData.top_id = 0;
            topData.is_train = true;
            // The stored showType is keyed by position in the config list, not by type, so it
            // follows whichever top sits at index n.
            topData.showType = PlayerPrefs.GetInt("default_top_showType_" + n.ToString(),0);
            topData.winCnt = 0; 
            topData.allCnt = 0;
            topData.leftTime = 0;
            defaultTops.Add(topData);
        }

        is_apply_cycc = false;
    }


    /// <summary>
    /// Blanks the account, coach and profile fields, then saves, so the blanks overwrite what was
    /// stored.
    /// </summary>
    public void LoginOut()
    {
        account = string.Empty;
        name = string.Empty;
        qq = string.Empty;
        gold = 0;
        exp = 0;
        icon = 0;
        is_coach = 0;
        winCnt = 0;
        allCnt = 0;
        union_id = 0;
        activatedCnt = 0;
        // SavePlayerData will then write activatedCnt 0. The old top_*_n keys stay in PlayerPrefs
        // but are skipped on load, because that loop is bounded by activatedCnt.
        activatedTops.Clear();

        coach_pwd = string.Empty;
        coach_uid = 0;
        max_score = 0;
        coach_level = 0;
        promoter_1 = 0;
        promoter_2 = 0;

        qq_nick = string.Empty;
        magic_medal = 0;
        hero_medal = 0;
        userid = 0;
        qq_reward_status = 0;
        addr_reward_status = 0;
        real_name = string.Empty;
        tel = string.Empty;
        addr = string.Empty;

        is_apply_cycc = false;

        // lastConnectType and the default tops' showType are not reset above, so they are saved
        // unchanged.
        SavePlayerData();
    }


    public void SavePlayerData()
    {
        PlayerPrefs.SetString("account", account);
        PlayerPrefs.SetString("name", name);
        PlayerPrefs.SetString("qq", qq);
        PlayerPrefs.SetInt("gold", gold);
        PlayerPrefs.SetInt("exp", exp);
        PlayerPrefs.SetInt("icon", icon);
        PlayerPrefs.SetInt("is_coach", is_coach);
        PlayerPrefs.SetInt("lastConnectType", (int)lastConnectType);
        PlayerPrefs.SetInt("winCnt", winCnt);
        PlayerPrefs.SetInt("allCnt", allCnt);
        PlayerPrefs.SetInt("union_id", union_id);
        PlayerPrefs.SetInt("max_score", max_score);

        // Keeps the stored count in step with the entries written below, which is what
        // InitPlayerData's loop relies on.
        activatedCnt = activatedTops.Count;
        PlayerPrefs.SetInt("activatedCnt", activatedCnt);

        for (int n = 0; n < activatedTops.Count; n++)
        {
            PlayerPrefs.SetInt("top_type_" + n.ToString(), activatedTops[n].type);
            PlayerPrefs.SetString("top_name_" + n.ToString(), activatedTops[n].topName);
            PlayerPrefs.SetInt("top_hunli_" + n.ToString(), activatedTops[n].hunli);
            PlayerPrefs.SetInt("top_id_" + n.ToString(), activatedTops[n].top_id);
            PlayerPrefs.SetInt("top_is_train_" + n.ToString(), activatedTops[n].is_train ? 1 : 0);
            PlayerPrefs.SetInt("top_showType_" + n.ToString(), activatedTops[n].showType);
            PlayerPrefs.SetInt("top_win_cnt_" + n.ToString(), activatedTops[n].winCnt);
            PlayerPrefs.SetInt("top_all_cnt_" + n.ToString(), activatedTops[n].allCnt);
        }

        // Only showType is saved for default tops, under the same index keys InitPlayerData reads.
        for (int n = 0; n < defaultTops.Count; n++)
        {
            PlayerPrefs.SetInt("default_top_showType_" + n.ToString(), defaultTops[n].showType);
        }



        PlayerPrefs.SetString("coach_pwd", coach_pwd);
        PlayerPrefs.SetInt("coach_uid", coach_uid);
        PlayerPrefs.SetInt("coach_level", coach_level);
        PlayerPrefs.SetInt("promoter_1", promoter_1);
        PlayerPrefs.SetInt("promoter_2", promoter_2);

        PlayerPrefs.SetString("qq_nick", qq_nick);
        PlayerPrefs.SetInt("magic_medal", magic_medal);
        PlayerPrefs.SetInt("hero_medal", hero_medal);
        PlayerPrefs.SetInt("userid", userid);
        PlayerPrefs.SetInt("qq_reward_status", qq_reward_status);
        PlayerPrefs.SetInt("addr_reward_status", addr_reward_status);
        PlayerPrefs.SetString("real_name", real_name);
        PlayerPrefs.SetString("tel", tel);
        PlayerPrefs.SetString("addr", addr);
    }

    /// <summary>
    /// Returns the first activated top with this top_id, or an empty string. Default tops are not
    /// searched.
    /// </summary>
    public string GetActivatedTopName(int top_id)
    {
        for (int n = 0; n < activatedTops.Count; n++)
        {
            if (activatedTops[n].top_id == top_id)
            {
                return activatedTops[n].topName;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Changes memory only; call SavePlayerData to keep the zeros.
    /// </summary>
    public void ResetTopShowType()
    {
        for (int n = 0; n < activatedTops.Count; n++)
        {
            activatedTops[n].showType = 0;
        }

        for (int n = 0; n < defaultTops.Count; n++)
        {
            defaultTops[n].showType = 0;
        }
    }

    /// <summary>
    /// Example: winCnt 79 gives 1, 80 gives 2, and 200 or more gives 3. Below 20 gives 0.
    /// </summary>
    private int _GetHonorMedal()
    {
        if (winCnt >= 200)
        {
            return 3;
        }
        else if (winCnt >= 80)
        {
            return 2;
        }
        else if (winCnt >= 20)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Adds hunli to the first activated top with this top_id and returns its name. A negative
    /// hunli subtracts. An empty string means no top matched and nothing changed.
    /// </summary>
    public string AddHunliByTopId(int top_id, int hunli)
    {
        string topName = string.Empty;
        for (int n = 0; n < activatedTops.Count; n++)
        {
            if (activatedTops[n].top_id == top_id)
            {
                activatedTops[n].hunli += hunli;
                topName = activatedTops[n].topName;
                break;
            }
        }
        return topName;
    }

    /// <summary>
    /// Applies to every activated top with this top_id, with no break. The price is looked up by
    /// accessory_type and time_type and subtracted from hunli with no lower bound.
    /// </summary>
    public void UpdateTopData(int top_id, int accessory_type, int time_type)
    {
        for (int n = 0; n < activatedTops.Count; n++)
        {
            if (activatedTops[n].top_id == top_id)
            {
                activatedTops[n].AddAccessoryTime(accessory_type,time_type);
                AccessoryConfig.AccessoryPriceStruct priceConfig = ConfigData.instance.accessoryConfig.GetPriceConfig(accessory_type, time_type);
                activatedTops[n].hunli = activatedTops[n].hunli - priceConfig.price;
            }
        }
    }

    /// <summary>
    /// With use_status 1, it turns on the exact accessory_type and turns off the others in the same
    /// hundred group. Example: for 203, accessories 201 and 203 become false and true, and 305 is
    /// untouched.
    /// </summary>
    public void ChangeTopAccessoryUsed(int top_id, int accessory_type,int use_status)
    {
        for (int n = 0; n < activatedTops.Count; n++)
        {
            if (activatedTops[n].top_id == top_id)
            {
                for (int m = 0; m < activatedTops[n].accessories.Count; m++)
                {
                    if (use_status == 1)
                    {
                        if (activatedTops[n].accessories[m].type / 100 == accessory_type / 100)
                        {
                            if (activatedTops[n].accessories[m].type == accessory_type)
                            {
                                activatedTops[n].accessories[m].is_use = true;
                            }
                            else
                            {
                                activatedTops[n].accessories[m].is_use = false;
                            }
                        }
                    }
                    else
                    {
                        if (activatedTops[n].accessories[m].type == accessory_type)
                        {
                            activatedTops[n].accessories[m].is_use = false;
                            break;
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Same lookup as GetActivatedTopName: the first activated match by top_id, or an empty string
    /// when none matches.
    /// </summary>
    public string GetTopNameByTopId(int top_id)
    {
        string topName = string.Empty;
        for (int n = 0; n < activatedTops.Count; n++)
        {
            if (top_id == activatedTops[n].top_id)
            {
                topName = activatedTops[n].topName;
                break;
            }
        }
        return topName;
    }



}
