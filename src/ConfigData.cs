/*
 * Keeps every game configuration table on one shared instance and rebuilds them all from named XML
 * documents in XMLLoad. Each table is cleared and refilled in place, so references other code
 * holds to the table objects stay valid across reloads. Every section follows the same call order
 * on XmlElementRead: LoadXML, ReadConfig for a section, GetElementCount and ReadElementByIndex for
 * each row, the field reads, and UnLoadXML once the document's sections are done. The current
 * language, kept on Config.instance, decides which name and desc columns are read and which OT
 * text column is used.
 */
using UnityEngine;

public class ConfigData {
    /// <summary>
    /// Created when the type is first used; all callers reach the tables through this one object.
    /// </summary>
    public static ConfigData instance = new ConfigData();

    /// <summary>
    /// Set false at the start of XMLLoad and true only as its last step, so it stays false if any
    /// read throws partway through.
    /// </summary>
    public bool isConfReadOK = false;

    /// <summary>
    /// Tables are created once and never replaced; XMLLoad only clears and refills them.
    /// </summary>
    public GradeConfig gradeConfig = new GradeConfig();
    public TopConfig topConfig = new TopConfig();
    public RankConfig rankConfig = new RankConfig();
    public TaskConfig taskConfig = new TaskConfig();
    public ActivityConfig activityConfig = new ActivityConfig();
    public PKConfig pkConfig = new PKConfig();
    public AreaConfig areaConfig = new AreaConfig();
    public MedalConfig medalConfig = new MedalConfig();
    public AccessoryConfig accessoryConfig = new AccessoryConfig();
    public RechargeConfig rechargeConfig = new RechargeConfig();

    /// <summary>
    /// Forwards to Config.instance, so setting it here changes the shared language. Loaded text
    /// changes only after XMLLoad runs again.
    /// </summary>
    static public Language LANGUAGE { get { return Config.instance.language; } set { Config.instance.language = value; }}

    public void XMLLoad() {
        isConfReadOK = false;
        // English columns are the default, so any language other than EN_US or ZH_CN reads en_name
        // and en_desc.
        string strName = "en_name";
        string strDesc = "en_desc";

        if (LANGUAGE == Language.EN_US) {
            strName = "en_name";
            strDesc = "en_desc";
        }else if(LANGUAGE == Language.ZH_CN) {
            strName = "zh_name";
            strDesc = "zh_desc";
        }

        #region grade

        gradeConfig.Clear();

        // Each region opens one document and closes it with UnLoadXML before the next region opens
        // another.
        XmlElementRead.LoadXML("GradeConfig");

        XmlElementRead.ReadConfig("Config");

        // GetElementCount is checked on every pass against the section chosen by the last
        // ReadConfig, and ReadElementByIndex(i) is called before the field reads for row i.
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++) {
            XmlElementRead.ReadElementByIndex(i);

            GradeConfig.GradeStruct config = new GradeConfig.GradeStruct();
            // id is the 1-based row position, not a value from the file, so reordering rows
            // changes ids. The exp lookups in GradeConfig also depend on row order matching level
            // order.
            config.id = i + 1;
            config.level = XmlElementRead.ReadInt("level");
            config.needExp = XmlElementRead.ReadInt("needExp");
            // name comes from en_name or zh_name, as chosen above.
            config.name = XmlElementRead.ReadString(strName);

            gradeConfig.Add(config);
        }
        XmlElementRead.UnLoadXML();
        #endregion

        #region top

        topConfig.Clear();
        XmlElementRead.LoadXML("TopConfig");

        XmlElementRead.ReadConfig("Config");

        for (int i = 0; i < XmlElementRead.GetElementCount(); i++) {
            XmlElementRead.ReadElementByIndex(i);

            TopConfig.TopStruct config = new TopConfig.TopStruct();
            config.type = XmlElementRead.ReadInt("topType");
            config.hunli = XmlElementRead.ReadInt("hunli");
            config.name = XmlElementRead.ReadString(strName);
            // Top rows keep topType, hunli, price and a localized name; no id is assigned.
            config.price = XmlElementRead.ReadInt("price");

            topConfig.Add(config);
        }
        XmlElementRead.UnLoadXML();
        #endregion

        #region rank

        rankConfig.Clear();
        XmlElementRead.LoadXML("RankConfig");

        // RankConfig has four sections in one document. Each is selected in turn with ReadConfig,
        // and the document is unloaded once after all four.
        XmlElementRead.ReadConfig("PlayerConfig");
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++) {
            XmlElementRead.ReadElementByIndex(i);

            RankConfig.RankStruct config = new RankConfig.RankStruct();
            // ids restart at 1 in every section, so they are unique only within their own list.
            config.id = i + 1;
            config.startRank = XmlElementRead.ReadInt("startRank");
            config.endRank = XmlElementRead.ReadInt("endRank");
            // Every rank section reads the same startRank, endRank, rewardGold and rewardExp
            // fields into one row shape.
            config.rewardGold = XmlElementRead.ReadInt("rewardGold");
            config.rewardExp = XmlElementRead.ReadInt("rewardExp");

            rankConfig.PlayerAdd(config);
        }

        // ReadConfig switches to the next section of the still-open document before its loop runs.
        XmlElementRead.ReadConfig("TopConfig");
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++) {
            XmlElementRead.ReadElementByIndex(i);

            RankConfig.RankStruct config = new RankConfig.RankStruct();
            config.id = i + 1;
            config.startRank = XmlElementRead.ReadInt("startRank");
            config.endRank = XmlElementRead.ReadInt("endRank");
            config.rewardGold = XmlElementRead.ReadInt("rewardGold");
            config.rewardExp = XmlElementRead.ReadInt("rewardExp");

            rankConfig.TopAdd(config);
        }

        XmlElementRead.ReadConfig("AddHunliConfig");
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++) {
            XmlElementRead.ReadElementByIndex(i);

            RankConfig.RankStruct config = new RankConfig.RankStruct();
            config.id = i + 1;
            config.startRank = XmlElementRead.ReadInt("startRank");
            config.endRank = XmlElementRead.ReadInt("endRank");
            config.rewardGold = XmlElementRead.ReadInt("rewardGold");
            config.rewardExp = XmlElementRead.ReadInt("rewardExp");

            // AddHunliConfig rows go to their own list through AddHunliAdd, separate from the
            // player and top lists.
            rankConfig.AddHunliAdd(config);
        }

        XmlElementRead.ReadConfig("MiniGameConfig");
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++) {
            XmlElementRead.ReadElementByIndex(i);

            RankConfig.RankStruct config = new RankConfig.RankStruct();
            config.id = i + 1;
            config.startRank = XmlElementRead.ReadInt("startRank");
            config.endRank = XmlElementRead.ReadInt("endRank");
            config.rewardGold = XmlElementRead.ReadInt("rewardGold");
            config.rewardExp = XmlElementRead.ReadInt("rewardExp");

            rankConfig.MiniGameAdd(config);
        }

        XmlElementRead.UnLoadXML();
        #endregion

        #region task

        taskConfig.Clear();
        XmlElementRead.LoadXML("TaskConfig");

        // Four task sections share one row shape and the same 1-based id rule.
        XmlElementRead.ReadConfig("SignTaskConfig");
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++) {
            XmlElementRead.ReadElementByIndex(i);
            TaskConfig.TaskStruct config = new TaskConfig.TaskStruct();
            config.id = i + 1;
            config.type = XmlElementRead.ReadInt("type");
            config.name = XmlElementRead.ReadString(strName);
            // desc reads en_desc or zh_desc, in the same language as the name column.
            config.desc = XmlElementRead.ReadString(strDesc);
            config.taskValue = XmlElementRead.ReadInt("taskValue");
            config.rewardGold = XmlElementRead.ReadInt("rewardGold");
            config.rewardExp = XmlElementRead.ReadInt("rewardExp");

            taskConfig.SignTaskAdd(config);
        }

        XmlElementRead.ReadConfig("MatchTaskConfig");
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++) {
            XmlElementRead.ReadElementByIndex(i);

            TaskConfig.TaskStruct config = new TaskConfig.TaskStruct();
            config.id = i + 1;
            config.type = XmlElementRead.ReadInt("type");
            config.name = XmlElementRead.ReadString(strName);
            config.desc = XmlElementRead.ReadString(strDesc);
            config.taskValue = XmlElementRead.ReadInt("taskValue");
            config.rewardGold = XmlElementRead.ReadInt("rewardGold");
            config.rewardExp = XmlElementRead.ReadInt("rewardExp");

            taskConfig.MatchTaskAdd(config);
        }

        XmlElementRead.ReadConfig("UnionTaskConfig");
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++) {
            XmlElementRead.ReadElementByIndex(i);

            TaskConfig.TaskStruct config = new TaskConfig.TaskStruct();
            config.id = i + 1;
            config.type = XmlElementRead.ReadInt("type");
            config.name = XmlElementRead.ReadString(strName);
            config.desc = XmlElementRead.ReadString(strDesc);
            config.taskValue = XmlElementRead.ReadInt("taskValue");
            config.rewardGold = XmlElementRead.ReadInt("rewardGold");
            config.rewardExp = XmlElementRead.ReadInt("rewardExp");

            // Union rows go through UnionTaksAdd into their own list.
            taskConfig.UnionTaksAdd(config);
        }

        XmlElementRead.ReadConfig("WeekTaskConfig");
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++) {
            XmlElementRead.ReadElementByIndex(i);
            TaskConfig.TaskStruct config = new TaskConfig.TaskStruct();
            config.id = i + 1;
            config.type = XmlElementRead.ReadInt("type");
            config.name = XmlElementRead.ReadString(strName);
            config.desc = XmlElementRead.ReadString(strDesc);
            config.taskValue = XmlElementRead.ReadInt("taskValue");
            config.rewardGold = XmlElementRead.ReadInt("rewardGold");
            config.rewardExp = XmlElementRead.ReadInt("rewardExp");
            // Only weekly rows read rewardHunli; rows from the other three sections leave it unset
            // here.
            config.rewardHunli = XmlElementRead.ReadInt("rewardHunli");

            taskConfig.WeeklyTaskAdd(config);
        }
        XmlElementRead.UnLoadXML();
        #endregion

        #region activity

        activityConfig.Clear();
        XmlElementRead.LoadXML("ActivityConfig");

        XmlElementRead.ReadConfig("SignConfig");
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++) {
            XmlElementRead.ReadElementByIndex(i);

            ActivityConfig.SignStruct config = new ActivityConfig.SignStruct();
            // Activity rows take their key from the file's id field, not from row position, so
            // ActivityConfig lookups use whatever ids the file holds.
            config.reward_id = XmlElementRead.ReadInt("id");
            config.activity_type = XmlElementRead.ReadInt("activity_type");
            config.reward_type = XmlElementRead.ReadInt("reward_type");
            // Only desc is localized for activity rows; they have no name field.
            config.desc = XmlElementRead.ReadString(strDesc);
            config.reward_value = XmlElementRead.ReadInt("reward_value");

            // Appended in file order, so when ids are duplicated GetSignConfig returns the
            // earliest row.
            activityConfig.SignActivityAdd(config);
        }

        XmlElementRead.ReadConfig("VSConfig");
        for (int i=0; i<XmlElementRead.GetElementCount(); i++) {
            XmlElementRead.ReadElementByIndex(i);

            // VS rows read activityValue, reward_exp and ticketCnt and have no reward_type field.
            ActivityConfig.VSStruct config = new ActivityConfig.VSStruct();
            config.reward_id = XmlElementRead.ReadInt("id");
            config.activity_type = XmlElementRead.ReadInt("activity_type");
            config.desc = XmlElementRead.ReadString(strDesc);
            config.activityValue = XmlElementRead.ReadInt("activityValue");
            config.reward_exp = XmlElementRead.ReadInt("reward_exp");
            config.ticketCnt = XmlElementRead.ReadInt("ticketCnt");

            activityConfig.VSActivityAdd(config);
        }

        XmlElementRead.ReadConfig("HeroConfig");
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++) {
            XmlElementRead.ReadElementByIndex(i);

            ActivityConfig.HeroStruct config = new ActivityConfig.HeroStruct();
            config.reward_id = XmlElementRead.ReadInt("id");
            config.activity_type = XmlElementRead.ReadInt("activity_type");
            config.reward_type = XmlElementRead.ReadInt("reward_type");
            config.desc = XmlElementRead.ReadString(strDesc);
            config.reward_value = XmlElementRead.ReadInt("reward_value");

            activityConfig.HeroActivityAdd(config);
        }

        XmlElementRead.ReadConfig("SprintConfig");
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++) {
            XmlElementRead.ReadElementByIndex(i);

            ActivityConfig.SprintStruct config = new ActivityConfig.SprintStruct();
            config.reward_id = XmlElementRead.ReadInt("id");
            config.activity_type = XmlElementRead.ReadInt("activity_type");
            config.activityValue = XmlElementRead.ReadInt("activityValue");
            config.desc = XmlElementRead.ReadString(strDesc);
            config.reward_gold = XmlElementRead.ReadInt("reward_gold");

            activityConfig.SprintActivityAdd(config);
        }
        XmlElementRead.UnLoadXML();
        #endregion

        #region OT
        // OT text goes into OTManager, which is cleared before it is refilled.
        OTManager.instance.ClearOT();

        XmlElementRead.LoadXML("OTConfig");
        XmlElementRead.ReadConfig("Config");

        for (int i = 0; i < XmlElementRead.GetElementCount(); i++) {
            XmlElementRead.ReadElementByIndex(i);

            // Each row gives a key and one text column chosen by the current language.
            string key = XmlElementRead.ReadString("key");
            // For a language other than ZH_CN or EN_US the string stays empty, but the key is
            // still added.
            string str = string.Empty;

            if (LANGUAGE == Language.ZH_CN) {
                str = XmlElementRead.ReadString("zh_cn");
            } else if (LANGUAGE == Language.EN_US) {
                str = XmlElementRead.ReadString("en_us");
            }

            OTManager.instance.AddOT(key, str);
        }

        XmlElementRead.UnLoadXML();
        #endregion

        #region PK

        pkConfig.Clear();
        XmlElementRead.LoadXML("PKConfig");

        // PKConfig.GetRewardConfig indexes each of these three lists by position up to index 3, so
        // each section needs at least four rows, in rank order.
        XmlElementRead.ReadConfig("OfficialNormalConfig");
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++) {
            XmlElementRead.ReadElementByIndex(i);
            PKConfig.OfficialStruct config = new PKConfig.OfficialStruct();
            // Unlike grade and rank rows, id comes from the file.
            config.id = XmlElementRead.ReadInt("id");
            config.hunli = XmlElementRead.ReadInt("hunli");
            config.exp = XmlElementRead.ReadInt("exp");
            config.gold = XmlElementRead.ReadInt("gold");

            // Normal rows serve match_type 2 in GetRewardConfig.
            pkConfig.AddNormal(config);
        }

        XmlElementRead.ReadConfig("OfficialFinalConfig");
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++) {
            XmlElementRead.ReadElementByIndex(i);
            PKConfig.OfficialStruct config = new PKConfig.OfficialStruct();
            config.id = XmlElementRead.ReadInt("id");
            config.hunli = XmlElementRead.ReadInt("hunli");
            config.exp = XmlElementRead.ReadInt("exp");
            config.gold = XmlElementRead.ReadInt("gold");

            // Final rows serve match_type 3 in GetRewardConfig.
            pkConfig.AddFinal(config);
        }

        XmlElementRead.ReadConfig("OfficialSmallConfig");
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++) {
            XmlElementRead.ReadElementByIndex(i);
            PKConfig.OfficialStruct config = new PKConfig.OfficialStruct();
            config.id = XmlElementRead.ReadInt("id");
            config.hunli = XmlElementRead.ReadInt("hunli");
            config.exp = XmlElementRead.ReadInt("exp");
            config.gold = XmlElementRead.ReadInt("gold");

            // Small rows serve match_type 1 in GetRewardConfig.
            pkConfig.AddSmall(config);
        }
        XmlElementRead.UnLoadXML();

        #endregion

        #region area
        // Rows are flat province, city, area and addrID tuples. AddConfig merges them into the
        // tree, and row order becomes the order of the returned name lists.
        areaConfig.Clear();

        XmlElementRead.LoadXML("AreaConfig");
        XmlElementRead.ReadConfig("Config");
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++) {
            XmlElementRead.ReadElementByIndex(i);

            // All four fields are read as strings, including addrID.
            areaConfig.AddConfig(XmlElementRead.ReadString("province"), XmlElementRead.ReadString("city"), XmlElementRead.ReadString("area"), XmlElementRead.ReadString("addrID"));
        }

        XmlElementRead.UnLoadXML();
        #endregion

        #region medal
        medalConfig.Clear();
        XmlElementRead.LoadXML("MedalConfig");

        XmlElementRead.ReadConfig("Config");
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++) {
            XmlElementRead.ReadElementByIndex(i);

            MedalConfig.MedalStruct config = new MedalConfig.MedalStruct();
            // Medal ids come from the file; MedalConfig finds rows by their type and level pair.
            config.id = XmlElementRead.ReadInt("id");
            config.medal_type = XmlElementRead.ReadInt("medal_type");
            config.medal_level = XmlElementRead.ReadInt("medal_level");
            config.name = XmlElementRead.ReadString(strName);
            config.desc = XmlElementRead.ReadString(strDesc);

            medalConfig.Add(config);
        }
        XmlElementRead.UnLoadXML();
        #endregion

        #region accessory

        accessoryConfig.Clear();
        XmlElementRead.LoadXML("AccessoryConfig");

        // ClientDescConfig rows become description entries and ServerPriceConfig rows become price
        // entries in the same AccessoryConfig.
        XmlElementRead.ReadConfig("ClientDescConfig");
        for (int i = 0; i < XmlElementRead.GetElementCount(); i++) {
            XmlElementRead.ReadElementByIndex(i);

            AccessoryConfig.AccessoryDescStruct config = new AccessoryConfig.AccessoryDescStruct();
            config.id = XmlElementRead.ReadInt("id");
            // accessory_type carries the bucket that AccessoryConfig's group getters split by
            // integer division, such as 200 to 299 for GetHaloConfig.
            config.accessory_type = XmlElementRead.ReadInt("accessory_type");
            config.name = XmlElementRead.ReadString(strName);
            config.desc = XmlElementRead.ReadString(strDesc);

            accessoryConfig.DescAdd(config);
        }

        XmlElementRead.ReadConfig("ServerPriceConfig");
        for (int i=0; i<XmlElementRead.GetElementCount(); i++) {
            XmlElementRead.ReadElementByIndex(i);

            AccessoryConfig.AccessoryPriceStruct config = new AccessoryConfig.AccessoryPriceStruct();
            config.id = XmlElementRead.ReadInt("id");
            config.accessory_type = XmlElementRead.ReadInt("accessory_type");
            // time_type and accessory_type together form the key that GetPriceConfig matches.
            config.time_type = XmlElementRead.ReadInt("time_type");
            config.price = XmlElementRead.ReadInt("price");
            // Price rows carry a localized desc but no name.
            config.desc = XmlElementRead.ReadString(strDesc);

            accessoryConfig.PriceAdd(config);
        }
        XmlElementRead.UnLoadXML();
        #endregion

        #region recharge
        // Recharge data is set up by RechargeConfig.InitConfig instead of being read here; it runs
        // last, just before the ready flag is set.
        rechargeConfig.InitConfig();
        #endregion

        // Reached only when every section above finished without throwing.
        isConfReadOK = true;
    }

}
