/*
 * Keeps the client's per-session game state in static fields of GameData and in helper objects it
 * owns. ActivityData reads the activity_status, reward_status and activity_value keys of server
 * SpObject records to decide whether an activity is open or has an unclaimed reward. ChatData
 * keeps per-account message lists and a list of accounts with unread tips. MiniGameData holds the
 * tuning, per-frame velocity tables and node layout of a mini game. GameData.LoginOut calls
 * LoginOut on the player data and ResetData on the mode, activity and chat objects and clears the
 * task lists, so state meant to end with a login has to be cleared there.
 */
using System.Collections.Generic;
using System;
using SimpleJSON;

/// <summary>
/// Holds one player's activity records as received SpObjects plus prize-winner contact fields; the
/// open checks return false while a record is null or a list is not at its expected length.
/// </summary>
public class ActivityData
{
    public bool isOpen=false;
    public SpObject signData;
    public List<SpObject> vsDatas = new List<SpObject>();
    public SpObject heroData;
    public List<SpObject> sprintDatas = new List<SpObject>();
    public bool is_win_top;
    public string get_top_tel = string.Empty;
    public string get_top_addr = string.Empty;
    public string get_top_name = string.Empty;
    public bool is_win_phone;
    public string get_phone_tel = string.Empty;
    public string get_phone_addr = string.Empty;
    public string get_phone_name = string.Empty;
    public int win_phone_ticket;
    public string win_phone_player_name = string.Empty;
    public SpObject last_week_tickets;
    public SpObject this_week_tickets;
    public int last_week_hero_myrank;
    public int last_week_hero_myhunli;
    public int last_week_50rank_hunli;
    public bool is_win_ipad;
    public string get_ipad_tel = string.Empty;
    public string get_ipad_address = string.Empty;
    public string get_ipad_name = string.Empty;
    public int sprint_medal;

    /// <summary>
    /// Puts each field back to its declared initial value; the lists are cleared rather than
    /// replaced, so code holding a reference to vsDatas or sprintDatas sees them empty.
    /// </summary>
    public void ResetData() {
        isOpen = false;
        signData = null;
        vsDatas.Clear();
        heroData = null;
        sprintDatas.Clear();
        is_win_top = false;
        get_top_tel = string.Empty;
        get_top_addr = string.Empty;
        get_top_name = string.Empty;
        is_win_phone = false;
        get_phone_tel = string.Empty;
        get_phone_addr = string.Empty;
        get_phone_name = string.Empty;
        win_phone_ticket = 0;
        win_phone_player_name = string.Empty;
        last_week_tickets = null;
        this_week_tickets = null;
        last_week_hero_myrank = 0;
        last_week_hero_myhunli = 0;
        last_week_50rank_hunli = 0;
        is_win_ipad = false;
        get_ipad_tel = string.Empty;
        get_ipad_address = string.Empty;
        get_ipad_name = string.Empty;
        sprint_medal = 0;
    }

    public bool IsVSActivityOpen() {
        // Only a list of exactly three VS records counts, and only the first record's status is
        // read: status 1 opens it for everyone, status 2 only when is_win_phone is set. Example:
        // status 2 with is_win_phone false gives false.
        if (vsDatas.Count == 3) {
            //2进4开启或者决赛期间并且用户是2进4晋级的用户
            if (vsDatas[0]["activity_status"].AsInt() == 1 || (vsDatas[0]["activity_status"].AsInt() == 2 && is_win_phone)) {
                return true;
            }
        }
        return false;
    }

    public bool IsSignActivityOpen() {
        // A null signData gives false without reading keys; status 1 opens it, status 2 only when
        // is_win_top is true.
        if (signData != null) {
            //16进8已开启或者冠军争霸期间并且用户是16进8晋级的用户
            if (signData["activity_status"].AsInt() == 1 || (signData["activity_status"].AsInt() == 2 && is_win_top)) {
                return true;
            }
        }
        return false;
    }

    public bool IsHeroActivityOpen() {
        // Same rule as the sign check, but status 2 depends on is_win_ipad.
        if (heroData != null) {
            //32进16已开启或者冠军争霸期间并且用户是32进16晋级的用户
            if (heroData["activity_status"].AsInt() == 1 || (heroData["activity_status"].AsInt() == 2 && is_win_ipad)) {
                return true;
            }
        }
        return false;
    }

    public bool IsSprintActivityOpen() {
        // Open is decided by count alone: exactly two sprint records gives true, and no status is
        // read.
        if (sprintDatas.Count == 2)
            return true;
        return false;
    }

    public bool IsSignHasReward() {
        if (signData != null) {
            // reward_status 0 counts as an unclaimed reward here, with no check of activity_value.
            if (signData["reward_status"].AsInt() == 0) {
                return true;
            }
        }
        return false;
    }

    public bool IsVSHasReward() {
        for (int i = 0; i < vsDatas.Count; i++) {
            // A VS record has a reward when reward_status is 0 and its activity_value reaches the
            // activityValue of the VS config with the same activity_id; e.g. value 5 against a
            // config value of 5 counts. An empty list gives false.
            if (vsDatas[i]["reward_status"].AsInt() == 0 && vsDatas[i]["activity_value"].AsInt() >= ConfigData.instance.activityConfig.GetVSConfig(vsDatas[i]["activity_id"].AsInt()).activityValue) {
                return true;
            }
        }
        return false;
    }

    public bool IsHeroHasReward() {
        if (heroData != null) {
            // Here activity_value is compared with 1 directly instead of with a config value.
            if (heroData["activity_value"].AsInt() == 1 && heroData["reward_status"].AsInt() == 0) {
                return true;
            }
        }
        return false;
    }

    public bool IsSprintHasReward() {
        for (int i = 0; i < sprintDatas.Count; i++) {
            // Unlike the VS check, each key is read through SOReader.ReadInt with 0 passed as the
            // fallback, and activity_status must also be 1 before the value is compared with the
            // sprint config's activityValue.
            if (SOReader.ReadInt(sprintDatas[i], "activity_status",0) == 1 && SOReader.ReadInt(sprintDatas[i], "reward_status",0) == 0 && SOReader.ReadInt(sprintDatas[i], "activity_value", 0) >= ConfigData.instance.activityConfig.GetSprintConfig(SOReader.ReadInt(sprintDatas[i], "activity_id", 0)).activityValue) {
                return true;
            }
        }
        // sprint_medal equal to 1 is a reward on its own, even when there are no sprint records.
        if (sprint_medal == 1) {
            return true;
        }
        return false;
    }

    public bool IsActivityHasReward() {
        // Short-circuits in the order sign, VS, hero, sprint, so later checks and their config
        // lookups run only when earlier ones are false.
        if (IsSignHasReward() || IsVSHasReward() || IsHeroHasReward() || IsSprintHasReward())
            return true;
        return false;
    }
}

/// <summary>
/// Keeps chat state: the account currently being chatted with, accounts flagged as having unread
/// tips, and a per-account list of ChatRecordInfo messages whose indexes are handed out by
/// SetChatMsgByAccount and used later by ChangeRecordStatus.
/// </summary>
public class ChatData {
    public string curFriendAccout = string.Empty;
    public string curFriendName = string.Empty;
    public int acc_type = 2;//1商户私聊 2玩家私聊

    /// <summary>
    /// Accounts with pending tips in the order received; duplicates are kept, and RemoveTipsAccount
    /// drops only the first match.
    /// </summary>
    public List<string> tips_account = new List<string>();

    /// <summary>
    /// Message history keyed by account; a key appears only once a message is added for it or
    /// system messages are set, and the lists are handed to callers of GetChatMsgByAccount as they
    /// are.
    /// </summary>
    private Dictionary<string, List<ChatRecordInfo>> chatMsgs = new Dictionary<string, List<ChatRecordInfo>>();
    //系统账户
    public string systemAcc = "account14480";

    public void SetTipsAccount(SpObject tipsAcc) {
        // The list is replaced only when the incoming tips_account array has entries; a null or
        // empty array leaves the previous list untouched, so clearing every tip goes through
        // RemoveTipsAccount or ResetData.
        if (tipsAcc != null && tipsAcc["tips_account"] != null && tipsAcc["tips_account"].GetCount() > 0) {
            tips_account.Clear();
            for (int i = 0; i < tipsAcc["tips_account"].GetCount(); i++) {
                tips_account.Add(tipsAcc["tips_account"][i].AsString());
            }
        }
    }

    public bool IsHasTips() {
        if (tips_account.Count > 0)
            return true;
        return false;
    }

    public bool IsHasSystemTips() {
        for (int i = 0; i < tips_account.Count; i++) {
            // Plain string equality against systemAcc.
            if (tips_account[i] == systemAcc)
                return true;
        }
        return false;
    }

    public bool IsHasTipsByAccount(string acc) {
        for (int i = 0; i < tips_account.Count; i++) {
            if (tips_account[i] == acc) {
                return true;
            }
        }
        return false;
    }

    public void RemoveTipsAccount(string acc) {
        for (int i = 0; i < tips_account.Count; i++) {
            if (tips_account[i] == acc) {
                // Only the first matching entry is removed, then the loop stops.
                tips_account.RemoveAt(i);
                // When the last tip is gone and the login is not a coach login, a user_data_update
                // command is sent; removing an account that is not in the list sends nothing.
                if (tips_account.Count == 0 && !GameData.isCoachLogin) {
                    Facade.Instance.SendMessageCommand("user_data_update", null);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Appends a message under the account, creating its list on first use, and returns the new
    /// record's index (0 for the first message) for later ChangeRecordStatus calls.
    /// </summary>
    public int SetChatMsgByAccount(string acc, string name, string msg) {
        if (!chatMsgs.ContainsKey(acc))
            chatMsgs.Add(acc, new List<ChatRecordInfo>());
        ChatRecordInfo cr = new ChatRecordInfo();
        cr.name = name;
        cr.msg = msg;
        // A sender name equal to the player's own name sets status 1; any other name sets 0.
        if (GameData.playerData.name == name) {
            cr.status = 1;
        } else {
            cr.status = 0;
        }
        chatMsgs[acc].Add(cr);
        return chatMsgs[acc].Count - 1;
    }

    public void SetSystemMsg(SpObject resultMsg) {
        if (!chatMsgs.ContainsKey(systemAcc))
            chatMsgs.Add(systemAcc, new List<ChatRecordInfo>());
        // The system list is cleared and rebuilt from resultMsg each time, so it holds only the
        // latest batch; every entry takes curFriendName as sender and status 0.
        chatMsgs[systemAcc].Clear();
        for (int i = 0; i < resultMsg.GetCount(); i++) {
            ChatRecordInfo cr = new ChatRecordInfo();
            cr.name = curFriendName;
            cr.msg = resultMsg[i].AsString();
            cr.status = 0;
            chatMsgs[systemAcc].Add(cr);
        }
    }

    /// <summary>
    /// Returns the stored list itself, or null for an account with no messages, so callers must
    /// check for null.
    /// </summary>
    public List<ChatRecordInfo> GetChatMsgByAccount(string acc) {
        if (chatMsgs.ContainsKey(acc)) {
            return chatMsgs[acc];
        } else {
            return null;
        }
    }

    public void ChangeRecordStatus(string acc,int _index,int _status) {
        // An unknown account or an index at or beyond the list length leaves everything unchanged.
        if (chatMsgs.ContainsKey(acc) && chatMsgs[acc].Count > _index) {
            chatMsgs[acc][_index].status = _status;
        }
    }

    public void ResetRecordStatus(string acc) {
        if (chatMsgs.ContainsKey(acc)) {
            for (int i = 0; i < chatMsgs[acc].Count; i++) {
                // Every record not at status 0 or 4 is set to 3; e.g. statuses 1, 2, 0 become 3,
                // 3, 0.
                if (chatMsgs[acc][i].status != 0 && chatMsgs[acc][i].status != 4)
                    chatMsgs[acc][i].status = 3;
            }
        }
    }

    /// <summary>
    /// Clears tips and history but keeps curFriendAccout, curFriendName, acc_type and systemAcc.
    /// </summary>
    public void ResetData() {
        tips_account.Clear();
        chatMsgs.Clear();
    }
}

/// <summary>
/// One chat line; its status is rewritten by ChatData using the codes noted beside the field.
/// </summary>
public class ChatRecordInfo {
    public string name;
    public string msg;
    public int status;//0未读 1已读 2未发送 3发送中 4手机直接访问
}

/// <summary>
/// Static holder for the logged-in session: player data, feature flags, the current PlayState, one
/// data object per play mode, task, activity, chat and mini-game data.
/// </summary>
public class GameData
{
    public static PlayerData playerData = new PlayerData();

    /// <summary>
    /// Derived from playerData.is_coach on every read, so it follows the player record instead of
    /// storing a flag of its own.
    /// </summary>
    public static bool isCoachLogin { get { return playerData.is_coach == 1; } }
    public static bool isSupportNfc = false;
    public static bool isSupportBle = false;
    public static bool isUsePlate = false;
    public static bool isCanPlay = false;
    public static bool isReceiveBle = false;

    public static int curSelectUnion = 0;

    public static int enterUIMainCnt = 0;
    public static int showUIMainCnt = 0;
    /// <summary>
    /// Read by IsShowAdvertising through Convert.ToDateTime, which parses it with the current
    /// culture.
    /// </summary>
    private static string adShowTime = "2017-10-1";

    public static bool isGettingUserData = false;

    public static LastView lastView = LastView.None;
    public static bool isOpenRecharge = false;
    public static bool isCyccToRank = false;
    public static bool isOpenCycc = true;
    public static bool isOpenBindGift = false;
    public static bool isSaveVersion=false;
    public static bool isCanGetShareReward=false;
    //当前游戏状态
    public static PlayState playState = PlayState.None;

    public static Model1v1Data model1v1Data = new Model1v1Data();
    public static Model2v2Data model2v2Data = new Model2v2Data();
    public static Model3v3Data model3v3Data = new Model3v3Data();
    public static ModelMonthMatchData modelMonthMatchData = new ModelMonthMatchData();
    public static Model10v10Data model10v10Data = new Model10v10Data();

    //好友请求
    public static List<FriendAddTips> friendTipsList = new List<FriendAddTips>();

    //当前任务数据
    public static TaskData signTaskData = null;
    public static string unionNoticDesc = string.Empty;
    public static List<TaskData> matchTaskData = new List<TaskData>();
    public static TaskData unionTaskData = null;
    public static List<TaskData> weeklyTaskDatas = new List<TaskData>();

    public static ActivityData activityData = new ActivityData();

    public static ChatData chatData = new ChatData();

    public static MiniGameData miniGameData = new MiniGameData();

    public static ModelPer2v2Data modelPer2v2Data = new ModelPer2v2Data();

    public static ModelPer3v3Data modelPer3v3Data = new ModelPer3v3Data();

    #region 函数

    /// <summary>
    /// Clears the player data first, then play state, the mode objects, friend requests, tasks,
    /// activities and chat; the support flags and miniGameData are not touched here.
    /// </summary>
    public static void LoginOut() {
        playerData.LoginOut();

        playState = PlayState.None;
        model1v1Data.ResetData();
        model2v2Data.ResetData();
        model3v3Data.ResetData();
        model10v10Data.ResetData();
        modelMonthMatchData.ResetData();

        modelPer2v2Data.ResetData();
        modelPer3v3Data.ResetData();

        friendTipsList.Clear();

        signTaskData = null;
        unionTaskData = null;
        unionNoticDesc = string.Empty;
        matchTaskData.Clear();
        weeklyTaskDatas.Clear();

        activityData.ResetData();
        chatData.ResetData();
    }

    /// <summary>
    /// A task has an unclaimed reward when its status is 0 and curTaskValue has reached
    /// config.taskValue; the sign, match, union and weekly groups are checked in that order and the
    /// first hit returns true. Example: status 0, value 3, taskValue 3 counts; status 1 with the
    /// same values does not.
    /// </summary>
    public static bool IsHasTaskReward() {
        if (signTaskData != null && signTaskData.status == 0 && signTaskData.curTaskValue >= signTaskData.config.taskValue)
            return true;
        for (int i = 0; i < matchTaskData.Count; i++) {
            if (matchTaskData[i].status == 0 && matchTaskData[i].curTaskValue >= matchTaskData[i].config.taskValue)
                return true;
        }
        if (unionTaskData != null && unionTaskData.status == 0 && unionTaskData.curTaskValue >= unionTaskData.config.taskValue)
            return true;
        for (int i = 0; i < weeklyTaskDatas.Count; i++) {
            if (weeklyTaskDatas[i].status == 0 && weeklyTaskDatas[i].curTaskValue >= weeklyTaskDatas[i].config.taskValue)
                return true;
        }
        return false;
    }

    /// <summary>
    /// type follows the TaskStruct codes: 1 sign and 3 union are single tasks where id is ignored,
    /// 2 match and 4 weekly are searched by config.id and only the first match changes. Any other
    /// type does nothing.
    /// </summary>
    public static void SetTaskStatus(int type, int id, int status) {
        if (type == 1) {
            if (signTaskData != null)
                signTaskData.status = status;
        } else if (type == 2) {
            for (int i = 0; i < matchTaskData.Count; i++) {
                if (matchTaskData[i].config.id == id) {
                    matchTaskData[i].status = status;
                    break;
                }
            }
        } else if (type == 3) {
            if (unionTaskData != null)
                unionTaskData.status = status;
        }else if(type == 4){
            for (int i = 0; i < weeklyTaskDatas.Count; i++) {
                if (weeklyTaskDatas[i].config.id == id) {
                    weeklyTaskDatas[i].status = status;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Same dispatch as SetTaskStatus; addTaskValue replaces curTaskValue instead of being added to
    /// it.
    /// </summary>
    public static void SetTaskValue(int type, int id, int addTaskValue) {
        if (type == 1) {
            if (signTaskData != null)
                signTaskData.curTaskValue = addTaskValue;
        } else if (type == 2) {
            for (int i = 0; i < matchTaskData.Count; i++) {
                if (matchTaskData[i].config.id == id) {
                    matchTaskData[i].curTaskValue = addTaskValue;
                    break;
                }
            }
        } else if (type == 3) {
            if (unionTaskData != null)
                unionTaskData.curTaskValue = addTaskValue;
        } else if (type == 4) {
            for (int i = 0; i < weeklyTaskDatas.Count; i++) {
                if (weeklyTaskDatas[i].config.id == id) {
                    weeklyTaskDatas[i].curTaskValue = addTaskValue;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Subtracts the current local time from midnight of adShowTime; while that difference is zero
    /// or more days it returns true, and once the current time passes it the days turn negative and
    /// it returns false.
    /// </summary>
    public static bool IsShowAdvertising() {
        DateTime currentDate = System.DateTime.Now;
        DateTime openDate = Convert.ToDateTime(adShowTime);
        TimeSpan ts = openDate.Subtract(currentDate);
        double days = ts.TotalDays;
        if (days >= 0)
            return true;
        return false;
    }


    // 0不需要更新 1强制更新 2提示更新
    public static int CheckIsNeedUpdateVersion(string curVersion) {
        // Compares the given version with Config.version on the first three parts: a higher first
        // or second part returns 1, a higher third part alone returns 2, a lower version at the
        // first differing part returns 3, and equal returns 0. Example: local 1.2.3 against 1.3.0
        // gives 1, against 1.2.5 gives 2, against 1.2.1 gives 3.
        List<int> localVer = ParseVersionInfo(Config.version);
        List<int> curVer = ParseVersionInfo(curVersion);
        if (curVer[0] > localVer[0]) {
            return 1;
        } else if (curVer[0] == localVer[0] && curVer[1] > localVer[1]) {
            return 1;
        } else if (curVer[0] == localVer[0] && curVer[1] == localVer[1] && curVer[2] > localVer[2]) {
            return 2;
        }
        else if (curVer[0] < localVer[0] || (curVer[0] == localVer[0] && curVer[1] < localVer[1]) || (curVer[0] == localVer[0] && curVer[1] == localVer[1] && curVer[2] < localVer[2]))
            return 3;
        return 0;
    }

    /// <summary>
    /// Splits on dots and parses each part with int.Parse, so a non-numeric part throws
    /// FormatException; shorter versions are padded with zeros, e.g. "2.1" becomes 2, 1, 0, and any
    /// parts past the third are kept but not compared.
    /// </summary>
    private static List<int> ParseVersionInfo(string ver) {
        List<int> versionInfo = new List<int>();
        string[] splitStr = ver.Split('.');
        for (int i = 0; i < splitStr.Length; i++) {
            versionInfo.Add(int.Parse(splitStr[i]));
        }
        while (versionInfo.Count < 3) {
            versionInfo.Add(0);
        }
        return versionInfo;
    }

    #endregion
}

/// <summary>
/// One pending friend request, as listed in GameData.friendTipsList.
/// </summary>
public class FriendAddTips
{
    public string account;
    public string name;
}

/// <summary>
/// Runtime state of one task joined to its TaskConfig.TaskStruct; reward checks compare
/// curTaskValue with config.taskValue.
/// </summary>
public class TaskData {
    public TaskConfig.TaskStruct config;
    public int curTaskValue;
    public int status;//0完成未领取 1已领取 2未完成 3
    public int leftTime;
    public DateTime originTime;
}

/// <summary>
/// Tuning and live state for a mini game whose node moves between seven numbered positions;
/// ResetData runs before a round because it derives Vx and the time limit.
/// </summary>
public class MiniGameData {
    //控制节点移动速度
    public float Vx;
    public bool isCanMove = true;
    //控制节点降落时间
    public float Vy = 0.625f;

    public int useTopType;
    public int curScore;
    public int curGold;
    /// <summary>
    /// Points per event: goldAddScore is added by AddGold and emitterAddScore by AddTime;
    /// moveAddScore is not read in this class.
    /// </summary>
    public int moveAddScore = 100;
    public int goldAddScore = 400;
    public int emitterAddScore = 200;

    /// <summary>
    /// Amount AddTime adds to leftTime, capped at maxLeftTime.
    /// </summary>
    public float emitterAddTime = 10f;

    //金币概率
    public int goldProbability = 6;
    //发射器概率
    public int emitterProbability = 3;
    //概率分母
    public int[] probability = new int[] { 150, 75, 25 };

    //横坐标位置
    public float[] posXs = new float[] { -5.4f, -1.8f, 1.8f, 5.4f, -3.6f, 0f, 3.6f };

    public float delayY = 3f;
    /// <summary>
    /// Horizontal distance between neighbouring positions; ResetData divides it by frameCnt4 for
    /// Vx, e.g. 1.8 / 15 = 0.12 per frame.
    /// </summary>
    public float delayX = 1.8f;
    public float firstY = -3f;

    public float g = 0.05f;

    public int frameCnt1 = 6;
    public int frameCnt2 = 9;
    public int frameCnt3 = 11;
    public int frameCnt4 = 15;

    public float maxLeftTime;
    public float leftTime;
    public bool isMiniToRank;

    /// <summary>
    /// Zeroes score and gold, sets Vx and sets the time limit to 40 plus 5 per grade level from the
    /// player's exp; e.g. level 3 gives 55, and leftTime starts full.
    /// </summary>
    public void ResetData() {
        curScore = 0;
        curGold = 0;

        Vx = delayX / frameCnt4;

        isCanMove = true;
        maxLeftTime = 40f + 5 * ConfigData.instance.gradeConfig.GetGradeLevelByExp(GameData.playerData.exp);
        leftTime = maxLeftTime;
    }

    /// <summary>
    /// Vertical step per frame: 0.6 for frames 1 to 3, then down by 0.1 each frame to 0.1 at frame
    /// 8, jumping to -0.1 at 9 with no zero step, and -0.2 at 10. From frame 11 it is 0 unless
    /// isOver, which keeps falling to -0.6 at 14 and stays at -0.6 for any frame not listed,
    /// including 0 and negatives.
    /// </summary>
    public float GetCurrentVy(int frameIndex,bool isOver=false) {
        switch (frameIndex) {
            case 1:return 0.6f;
            case 2:return 0.6f;
            case 3:return 0.6f;
            case 4:return 0.5f;
            case 5:return 0.4f;
            case 6:return 0.3f;
            case 7:return 0.2f;
            case 8:return 0.1f;
            case 9:return -0.1f;
            case 10:return -0.2f;
            case 11:{
                    if (isOver)
                        return -0.3f;
                    else return 0;
                }
            case 12:
                {
                    if (isOver)
                    return -0.4f;
                    else return 0;
                }
            case 13:
                {
                    if (isOver)
                    return -0.5f;
                    else
                        return 0;
                }
            case 14:
                {
                    if (isOver)
                    return -0.6f;
                    else
                        return 0;
                }
            default:
                {
                    if (isOver) {
                        return -0.6f;
                    }
                    else
                        return 0;
                }
        }
    }

    /// <summary>
    /// Frames up to 10, including 0 and negatives, and every frame when isOver move 0.14; otherwise
    /// frames 11 to 15 slow by 0.02 each from 0.12 down to 0.04, and frames past 15 return 0.
    /// </summary>
    public float GetCurrentVx(int frameIndex, bool isOver = false) {
        if (frameIndex <= 10) {
            return 0.14f;
        } else if (isOver) {
            return 0.14f;
        }
        else {
            switch (frameIndex) {
                case 11: return 0.12f;
                case 12: return 0.10f;
                case 13: return 0.08f;
                case 14: return 0.06f;
                case 15: return 0.04f;
                default: return 0f;
            }
        }
    }

    public void AddGold() {
        curGold++;
        curScore += goldAddScore;
    }

    /// <summary>
    /// The clamp keeps leftTime at most maxLeftTime; e.g. with a maximum of 50 and 45 left, adding
    /// 10 gives 50, and the score bonus is granted either way.
    /// </summary>
    public void AddTime() {
        leftTime += emitterAddTime;
        if (leftTime > maxLeftTime)
            leftTime = maxLeftTime;
        curScore += emitterAddScore;
    }

    /// <summary>
    /// 根据当前节点轨迹类型获取下一节点所在的列表
    /// </summary>
    /// <param name="nodeType"></param>
    /// <returns></returns>
    public List<int> GetNextNodeList(int nodeType) {
        // Positions 1 to 4 form one row and 5 to 7 the other: 1 and 4 lead to a single position (5
        // and 7), 2 and 3 to two, and 5 to 7 each lead to the two positions on either side of
        // them, e.g. 6 gives 2 and 3. Any other type gives an empty list.
        List<int> nextNodeList = new List<int>();
        if (nodeType == 1) {
            nextNodeList.Add(5);
        } else if (nodeType == 2) {
            nextNodeList.Add(5);
            nextNodeList.Add(6);
        } else if (nodeType == 3) {
            nextNodeList.Add(6);
            nextNodeList.Add(7);
        } else if (nodeType == 4) {
            nextNodeList.Add(7);
        } else if (nodeType == 5) {
            nextNodeList.Add(1);
            nextNodeList.Add(2);
        } else if (nodeType == 6) {
            nextNodeList.Add(2);
            nextNodeList.Add(3);
        } else if (nodeType == 7) {
            nextNodeList.Add(3);
            nextNodeList.Add(4);
        }
        return nextNodeList;
    }

    /// <summary>
    /// Same layout as GetNextNodeList split by direction: isLeft picks the lower-numbered neighbour
    /// in the other row and otherwise the higher one, e.g. 6 goes to 2 on the left and 3 on the
    /// right. Returns 0 when that side has no neighbour (1 leftward, 4 rightward) and for any
    /// position outside 1 to 7.
    /// </summary>
    public int GetNextPos(int curPos,bool isLeft) {
        if (isLeft) {
            if (curPos == 1) {
                return 0;
            } else if (curPos == 2) {
                return 5;
            } else if (curPos == 3) {
                return 6;
            } else if (curPos == 4) {
                return 7;
            } else if (curPos == 5) {
                return 1;
            } else if (curPos == 6) {
                return 2;
            } else if (curPos == 7) {
                return 3;
            } else {
                return 0;
            }
        } else {
            if (curPos == 1) {
                return 5;
            } else if (curPos == 2) {
                return 6;
            } else if (curPos == 3) {
                return 7;
            } else if (curPos == 4) {
                return 0;
            } else if (curPos == 5) {
                return 2;
            } else if (curPos == 6) {
                return 3;
            } else if (curPos == 7) {
                return 4;
            } else {
                return 0;
            }
        }
    }
}

public class TakePartInData
{
    public SpObject playerInfo;
    public int playerNo;
}

public class VSGroup
{
    public int No1;
    public int No2;
    public int winNo;
    /// <summary>
    /// Both player numbers and the winner start at -1 rather than 0.
    /// </summary>
    public VSGroup() {
        No1 = -1;
        No2 = -1;
        winNo = -1;
    }
}
