/*
 * Holds four kinds of activity reward rows in separate lists, each appended in load order and
 * emptied together by Clear. Single-row getters scan by reward_id and return the first match or
 * null. List getters hand out the stored lists themselves.
 */
using UnityEngine;
using System.Collections.Generic;


public class ActivityConfig {
    /// <summary>
    /// A row from the SignConfig section; reward_id is taken from the row's id field and is the key
    /// GetSignConfig matches.
    /// </summary>
    public class SignStruct {
        public int      reward_id;              //条件或者名次
        public int      activity_type;          //活动类型
        public int      reward_type;            //奖励类型
        public string   desc;                   //奖励描述
        public int      reward_value;           //奖励值

        public SignStruct() { }

    }

    /// <summary>
    /// A row from the VSConfig section; unlike SignStruct it has no reward_type and carries
    /// experience and a ticket count instead.
    /// </summary>
    public class VSStruct {
        public int reward_id;                   //条件或者名次
        public int activity_type;               //活动类型
        public string desc;                     //奖励描述
        public int activityValue;               //奖励值
        public int reward_exp;                  //奖励的经验值
        public int ticketCnt;                   //获得的道具数量

        public VSStruct() { }

    }

    public class HeroStruct {
        public int reward_id;                   //条件或者名次
        public int activity_type;               //活动类型
        public int reward_type;                 //奖励类型
        public string desc;                   //奖励描述
        public int reward_value;                //奖励值

        public HeroStruct() { }
    }

    /// <summary>
    /// A row from the SprintConfig section; it pays gold and carries an activity value instead of a
    /// reward type.
    /// </summary>
    public class SprintStruct {
        public int reward_id;                   //条件或者名次
        public int activity_type;               //活动类型
        public string desc;                     //奖励描述
        public int activityValue;               //活跃度
        public int reward_gold;                 //获得的金币

        public SprintStruct() { }

    }

    List<SignStruct>    signActivityConfigs = new List<SignStruct>();
    List<VSStruct>      vsActivityConfigs = new List<VSStruct>();
    List<HeroStruct> heroActivityConfigs = new List<HeroStruct>();
    List<SprintStruct> sprintActivityConfigs = new List<SprintStruct>();


    public ActivityConfig() {

    }

    /// <summary>
    /// Empties all four lists together. The loader calls it before refilling, so a reload does not
    /// stack duplicate rows.
    /// </summary>
    public void Clear() {
        signActivityConfigs.Clear();
        vsActivityConfigs.Clear();
        heroActivityConfigs.Clear();
        sprintActivityConfigs.Clear();
    }

    public void SignActivityAdd(SignStruct config) {
        signActivityConfigs.Add(config);
    }

    public void VSActivityAdd(VSStruct config) {
        vsActivityConfigs.Add(config);
    }

    public void HeroActivityAdd(HeroStruct config) {
        heroActivityConfigs.Add(config);
    }

    public void SprintActivityAdd(SprintStruct config) {
        sprintActivityConfigs.Add(config);
    }

    /// <summary>
    /// Linear scan by reward_id: a later row with the same id is never reached, and null comes back
    /// when nothing matches.
    /// </summary>
    public SignStruct GetSignConfig(int id) {
        for (int i = 0; i < signActivityConfigs.Count; i++) {
            if (signActivityConfigs[i].reward_id == id) {
                return signActivityConfigs[i];
            }
        }
        return null;
    }

    public VSStruct GetVSConfig(int id) {
        for (int i = 0; i < vsActivityConfigs.Count; i++) {
            if (vsActivityConfigs[i].reward_id == id) {
                return vsActivityConfigs[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the internal list, not a copy, so edits by the caller change the stored rows, and
    /// the list empties on the next Clear.
    /// </summary>
    public List<SignStruct> GetSignConfigs() {
        return signActivityConfigs;
    }

    public List<HeroStruct> GetHeroConfigs() {
        return heroActivityConfigs;
    }

    /// <summary>
    /// Same first-match-or-null rule as GetSignConfig, applied to the hero rows.
    /// </summary>
    public HeroStruct GetHeroConfig(int id) {
        for (int i = 0; i < heroActivityConfigs.Count; i++) {
            if (heroActivityConfigs[i].reward_id == id) {
                return heroActivityConfigs[i];
            }
        }
        return null;
    }

    public List<SprintStruct> GetSprintConfigs() {
        return sprintActivityConfigs;
    }

    public SprintStruct GetSprintConfig(int id) {
        for (int i = 0; i < sprintActivityConfigs.Count; i++) {
            if (sprintActivityConfigs[i].reward_id == id) {
                return sprintActivityConfigs[i];
            }
        }
        return null;
    }

}
