/*
 * Runs an elimination match among numbered entrants by moving their numbers between winNoList, the
 * current pairings in curVSGroup, and loseNoList. The expected order is ResetData, then adding
 * players, then InitWinList. After that, each round repeats RandomMatching, setting each group's
 * winNo, IsCanSettlement and Settlement. Settlement appends each eliminated number and finally the
 * last winner, so GetMatchResult, which reads loseNoList backwards, yields the standings from
 * champion down. Every lookup scans takePartInList linearly, and SendDataToUmeng reports analytics
 * events per entrant.
 */
using UnityEngine;
using System.Collections.Generic;

public class Model10v10Data {
    /// <summary>
    /// Entrants in join order; each entry pairs the entrant's SpObject with the number that
    /// winNoList, loseNoList and curVSGroup store.
    /// </summary>
    public List<TakePartInData>         takePartInList = new List<TakePartInData>();
    public List<int>                    winNoList = new List<int>();
    public List<int>                    loseNoList = new List<int>();
    /// <summary>
    /// Pairings of the round in progress; IsCanSettlement treats a group whose winNo is -1 as
    /// undecided.
    /// </summary>
    public List<VSGroup>                curVSGroup = new List<VSGroup>();
    public int                          selectHunli = 0;
    /// <summary>
    /// Counts RandomMatching calls since the last reset, so it is 1 during the first round.
    /// </summary>
    public int                          curVSIndex = 0;
    public string                       pk_key = string.Empty;
    /// <summary>
    /// Next number handed out by AddPlayer. Numbers are not reused after a deletion: after adding
    /// 1, 2 and 3 and deleting 2, the next entrant still gets 4.
    /// </summary>
    int                                 curNo = 1;

    public void ResetData()
    {
        takePartInList.Clear();
        winNoList.Clear();
        loseNoList.Clear();
        selectHunli = 0;
        // Each reset takes a new key from Util.GetRandStr(6) rather than clearing it.
        pk_key = Util.GetRandStr(6);
        curNo = 1;
        curVSIndex = 0;
    }

    public void AddPlayer(SpObject data)
    {
        TakePartInData takePartInData = new TakePartInData();
        takePartInData.playerInfo = data;
        takePartInData.playerNo = curNo;
        takePartInList.Add(takePartInData);
        curNo++;
    }
    /// <summary>
    /// Takes each entrant's number from its coach_no field instead of curNo, and leaves curNo
    /// unchanged.
    /// </summary>
    public void AddPlayers(SpObject member_infos)
    {
        for (int i = 0; i < member_infos.GetCount(); i++)
        {
            TakePartInData takePartInData = new TakePartInData();
            takePartInData.playerInfo = member_infos[i];
            takePartInData.playerNo = member_infos[i]["coach_no"].AsInt();
            takePartInList.Add(takePartInData);
        }
    }

    //判断陀螺是否已经在列表中
    public bool IsTopExistingByNfcId(string nfcid)
    {
        for (int i = 0; i < takePartInList.Count; i++)
        {
            if (takePartInList[i].playerInfo["top_nfcid"].AsString() == nfcid)
            {
                return true;
            }
        }
        return false;
    }
    public bool IsTopExistingByQrCode(string qrcode)
    {
        for (int i = 0; i < takePartInList.Count; i++)
        {
            if (takePartInList[i].playerInfo["top_qrcode"].AsString() == qrcode)
            {
                return true;
            }
        }
        return false;
    }
    public bool IsPlayerExistingByName(string playerName)
    {
        for (int i = 0; i < takePartInList.Count; i++)
        {
            // char_name can be absent, so it is null-checked before AsString is called.
            if (takePartInList[i].playerInfo["char_name"] != null && takePartInList[i].playerInfo["char_name"].AsString() == playerName)
            {
                return true;
            }
        }
        return false;
    }

    //判断是否玩家已满
    public bool IsPlayerFull()
    {
        // Only an exact count of 20 counts as full; AddPlayer does not consult this, so the cap
        // holds only when callers check before adding.
        if (takePartInList.Count == 20)
        {
            return true;
        }
        return false;
    }
    public bool IsHunliOfAllPlayerEnough(int hunli)
    {
        // Returns true for an empty list, since no entrant can fall below the stake.
        for (int i = 0; i < takePartInList.Count; i++)
        {
            if (takePartInList[i].playerInfo["top_hunli"].AsInt() < hunli)
            {
                return false;
            }
        }
        return true;
    }

    //根据人数获取当前滚动框应该移动位置
    public float GetCurScrollViewMove()
    {
        if (takePartInList.Count <= 5)
        {
            return 0.0f;
        }
        // Integer division moves the view one step per two entrants: 6 or 7 entrants give moveNum
        // 1 and -295, 8 give -590, and 20 give 8 and -2360.
        int moveNum = (takePartInList.Count - 4) / 2;
        return -295.0f * moveNum;
    }

    //根据编号删除玩家信息
    public void DeletePlayerInfoByNo(int playerNo)
    {
        // Removes only the first entry with that number and leaves winNoList and loseNoList
        // untouched.
        for (int i = 0; i < takePartInList.Count; i++)
        {
            if (takePartInList[i].playerNo == playerNo)
            {
                takePartInList.RemoveAt(i);
                break;
            }
        }        
    }

    //初始化胜利列表
    public void InitWinList()
    {
        // Appends without clearing, so it relies on ResetData having emptied winNoList first.
        for (int i = 0; i < takePartInList.Count; i++)
        {
            winNoList.Add(takePartInList[i].playerNo);
        }
    }
    //进行随机匹配
    public void RandomMatching()
    {
        //重置vs信息
        curVSGroup.Clear();
        curVSIndex++;
        
        // Settlement reads the bye group first, and the loop below always creates that group last,
        // so the previous round's bye entrant sits at winNoList[0]. From the second round on, that
        // entrant is paired first against a random opponent and cannot get a second bye in a row.
        // With exactly two winners left, the loop pairs them anyway.
        if(curVSIndex >= 2 && winNoList.Count > 2)
        {
            VSGroup curGroup = new VSGroup();
            curGroup.No1 = winNoList[0];
            winNoList.RemoveAt(0);
            int randNum = MyRandom.Range(0, winNoList.Count);
            curGroup.No2 = winNoList[randNum];
            winNoList.RemoveAt(randNum);
            curVSGroup.Add(curGroup);
        }
        while (winNoList.Count > 0)
        {
            VSGroup curGroup = new VSGroup();
            // Both members of each pair are drawn at random from the remaining numbers; for
            // example, five winners give two random pairs and one leftover.
            if (winNoList.Count >= 2)
            {
                int randNum = MyRandom.Range(0, winNoList.Count);
                curGroup.No1 = winNoList[randNum];
                winNoList.RemoveAt(randNum);
                randNum = MyRandom.Range(0, winNoList.Count);
                curGroup.No2 = winNoList[randNum];
                winNoList.RemoveAt(randNum);
            }
            else
            {
                // The leftover entrant gets a bye: winNo is preset to 1, so the round can settle
                // without a result for it, and No2 is not assigned here.
                curGroup.No1 = winNoList[0];
                winNoList.RemoveAt(0);
                curGroup.winNo = 1;
            }            
            curVSGroup.Add(curGroup);
        }
    }

    //进行结算，清除胜负数据
    public void Settlement()
    {      
        winNoList.Clear();
        // Walks the groups from last to first, so a bye group's winner lands at winNoList[0],
        // which the next RandomMatching relies on.
        for (int i = curVSGroup.Count - 1; i >= 0; i--)
        {
            // Any winNo other than 1 is read as No2 winning, so call this only once
            // IsCanSettlement returns true.
            if (curVSGroup[i].winNo == 1)
            {
                winNoList.Add(curVSGroup[i].No1);
                // A bye group adds its winner but records no loser when its No2 is -1.
                if (curVSGroup[i].No2 != -1)
                {
                    loseNoList.Add(curVSGroup[i].No2);
                }
            }
            else
            {
                winNoList.Add(curVSGroup[i].No2);
                loseNoList.Add(curVSGroup[i].No1);
            }
        }
        //结算时，当前战斗数据只剩1组时，排在末尾，否则在下一轮一个添加一个
        if (curVSGroup.Count == 1)
        {
            // Worked example: in a final single group where 3 beats 7, loseNoList gains 7 and then
            // 3, so the champion ends up as the last entry.
            loseNoList.Add(winNoList[0]);
        }
        curVSGroup.Clear();
    }

    //通过编号返回数据
    public TakePartInData GetDataByNo(int playerNo)
    {
        // Returns null when no entrant has that number, for example after DeletePlayerInfoByNo.
        for (int i = 0; i < takePartInList.Count; i++)
        {
            if(takePartInList[i].playerNo == playerNo)
            {
                return takePartInList[i];
            }
        }
        return null;
    }
    public int GetTopIDByNO(int playerNo)
    {
        for (int i = 0; i < takePartInList.Count; i++)
        {
            if (takePartInList[i].playerNo == playerNo)
            {
                return takePartInList[i].playerInfo["top_id"].AsInt();
            }
        }
        // 0 stands for no entrant with that number.
        return 0;
    }
    //判断本轮是否可结算
    public bool IsCanSettlement()
    {
        // An empty round counts as ready to settle.
        for (int i = 0; i < curVSGroup.Count; i++)
        {
            if (curVSGroup[i].winNo == -1)
            {
                return false;
            }
        }
        return true;
    }
    //获取比赛结果
    public SpObject GetMatchResult()
    {
        SpObject result = new SpObject();
        // Reads loseNoList from the end, so the champion comes first and the first entrant
        // eliminated comes last; each number in loseNoList must still have an entry in
        // takePartInList.
        for (int i = loseNoList.Count - 1; i >= 0; i--)
        {
            TakePartInData data = GetDataByNo(loseNoList[i]);
            // Both branches build the same table; this one only substitutes an empty char_name
            // when the field is absent or empty.
            if (data.playerInfo["char_name"] == null || data.playerInfo["char_name"].AsString() == string.Empty)
            {
                SpObject playerResult = new SpObject(SpObject.ArgType.Table,
                        "player_no", data.playerNo,
                        "char_name", string.Empty,
                        "top_name", data.playerInfo["top_name"].AsString()
                    );
                result.Append(playerResult);
            }
            else
            {
                SpObject playerResult = new SpObject(SpObject.ArgType.Table,
                        "player_no", data.playerNo,
                        "char_name", data.playerInfo["char_name"].AsString(),
                        "top_name", data.playerInfo["top_name"].AsString()
                    );
                result.Append(playerResult);
            }
        }
        return result;
    }
    //向友盟发送数据
    public void SendDataToUmeng(int match_type)
    {        
        Dictionary<string, string> topUsedData = new Dictionary<string, string>();
        Dictionary<string, string> hunliData = new Dictionary<string, string>();
        // Sends one set of events per entrant, reusing both dictionaries and overwriting their
        // keys on each pass.
        for (int i = 0; i < takePartInList.Count;i++ )
        {
            topUsedData["top_name"] = ConfigData.instance.topConfig.GetTopNameByType(takePartInList[i].playerInfo["top_type"].AsInt());
            Umeng.Analytics.Event("top_used", topUsedData);

            // The reward config is looked up with the entrant's list position plus one, the
            // entrant count and the match type.
            PKConfig.OfficialStruct rewardConfig = ConfigData.instance.pkConfig.GetRewardConfig(i + 1, takePartInList.Count, match_type);
            if (match_type == 1)
            {
                hunliData["output_source"] = OTManager.Get("text_output_7");
                Dictionary<string, string> take = new Dictionary<string, string>();
                take["match_type"] = OTManager.Get("text_match_8_20_player_cnt");
                // This participation event carries loseNoList.Count as its value and is sent once
                // per entrant in this loop.
                Umeng.Analytics.Event("take_part_in_match_cnt", take, loseNoList.Count);
            }
            else
            {
                hunliData["output_source"] = OTManager.Get("text_output_8");
                // Match types other than 1 and 2 get the text_output_8 source but no participation
                // event.
                if (match_type == 2)
                {
                    Dictionary<string, string> take = new Dictionary<string, string>();
                    take["match_type"] = OTManager.Get("text_month_match_player_cnt");
                    Umeng.Analytics.Event("take_part_in_match_cnt", take, loseNoList.Count);
                }
            }
            Umeng.Analytics.Event("hunli_output", hunliData, rewardConfig.hunli);
            Umeng.Analytics.Event("coin_output", hunliData, rewardConfig.gold);
        }
    }
}
