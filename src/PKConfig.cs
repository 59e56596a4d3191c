/*
 * Stores three lists of match reward rows and maps a finishing position and a player count to one
 * row of the list chosen by match type.
 */
using UnityEngine;
using System.Collections.Generic;

public class PKConfig {

    public class OfficialStruct {
        public int id;
        public int hunli;
        public int exp;
        public int gold;

        public OfficialStruct() { }
    }

    List<OfficialStruct> officialNormal = new List<OfficialStruct>();
    List<OfficialStruct> officialFinal = new List<OfficialStruct>();
    List<OfficialStruct> officialSmall = new List<OfficialStruct>();


    public PKConfig() {

    }

    public void Clear() {
        officialNormal.Clear();
        officialFinal.Clear();
        officialSmall.Clear();
    }

    public void AddNormal(OfficialStruct config){
        officialNormal.Add(config);
    }

    public void AddFinal(OfficialStruct config){
        officialFinal.Add(config);
    }

    public void AddSmall(OfficialStruct config) {
        officialSmall.Add(config);
    }

    public List<OfficialStruct> GetNormalConfigs() {
        return officialNormal;
    }

    public List<OfficialStruct> GetFinalConfigs() {
        return officialFinal;
    }

    public List<OfficialStruct> GetSmallConfigs() {
        return officialSmall;
    }

    /// <summary>
    /// Index 4 is remapped using cnt; any other index is returned unchanged. cnt is halved,
    /// rounding up, until it is 3 or 4: 8 goes to 4 and gives 3, 6 or 5 go to 3 and give 4, and 2
    /// or less skips the loop and gives 4.
    /// </summary>
    public int GetRankByCnt(int index, int cnt){
        if (index == 4) {
            bool reachesFour = false;
            while (cnt > 2) {
                if(cnt==3){
                    reachesFour = false;
                    break;
                }else if (cnt == 4) {
                    reachesFour = true;
                    break;
                }
                else
                {
                    cnt = cnt / 2 + cnt % 2;
                }
            }
            if (reachesFour)
            {
                return 3;
            }
            else
            {
                return 4;
            }
        } else {
            return index;
        }
    }

    //1:发小游戏奖励
    //2:发普通赛奖励
    //3:发冠军赛奖励
    public OfficialStruct GetRewardConfig(int index, int cnt, int match_type) {
        // Ranks 1 to 4 pick row rank-1 and any higher rank reuses row 3, so each list needs at
        // least four rows. An unknown match_type returns null.
        int rank = GetRankByCnt(index, cnt);

        if (match_type == 1) {
            return (rank > 4 ? officialSmall[3] : officialSmall[rank - 1]);
        }
        if (match_type == 2)
        {
            return (rank > 4 ? officialNormal[3] : officialNormal[rank - 1]);
        }
        if (match_type == 3)
        {
            return (rank > 4 ? officialFinal[3] : officialFinal[rank - 1]);
        }
        return null;
    }

}
