/*
 * Stores four separate lists of RankStruct reward rows (player, top, add-hunli and mini game),
 * each filled one row at a time by its own Add method and emptied together by Clear. The getters
 * return the internal lists themselves, so callers see later additions and clears.
 */
using System.Collections.Generic;

public class RankConfig
{
    /// <summary>
    /// One rank range with its gold and exp reward; rows are stored as given, with no ordering or
    /// range check.
    /// </summary>
    public class RankStruct {
        public int id;
        public int startRank;
        public int endRank;
        public int rewardGold;
        public int rewardExp;
    }

    private List<RankStruct> playerConfigs = new List<RankStruct>();
    private List<RankStruct> topConfigs = new List<RankStruct>();
    private List<RankStruct> addHunliConfigs = new List<RankStruct>();
    private List<RankStruct> miniGameConfigs = new List<RankStruct>();

    public RankConfig()
    {

    }

    public void Clear() {
        playerConfigs.Clear();
        topConfigs.Clear();
        addHunliConfigs.Clear();
        miniGameConfigs.Clear();
    }

    public void PlayerAdd(RankStruct config) {
        playerConfigs.Add(config);
    }

    public void TopAdd(RankStruct config) {
        topConfigs.Add(config);
    }

    public void AddHunliAdd(RankStruct config) {
        addHunliConfigs.Add(config);
    }

    public void MiniGameAdd(RankStruct config) {
        miniGameConfigs.Add(config);
    }

    public List<RankStruct> GetPlayerConfigs() {
        return playerConfigs;
    }

    public List<RankStruct> GetTopConfigs() {
        return topConfigs;
    }

    public List<RankStruct> GetAddHunliConfigs() {
        return addHunliConfigs;
    }

    public List<RankStruct> GetMiniGameConfigs() {
        return miniGameConfigs;
    }
}
