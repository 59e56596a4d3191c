/*
 * Holds the lookup from each window identifier to the name of its UI prefab, plus the folder
 * prefix those prefabs live under. Both members are public static fields, so the table is built
 * once when the class is first used and is shared, and writable, by all code. The collection
 * initializer calls Add for each pair, so a repeated WindowID would throw while the type
 * initializes and make every later use of the class fail. Reading a WindowID that is not in the
 * table with the indexer throws KeyNotFoundException; TryGetValue or ContainsKey avoids that.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
///  资源路径定义
/// </summary>
public class UIResourceDefine
{
    // 窗口资源路径
    public static Dictionary<WindowID, string> windowPrefabPath = new Dictionary<WindowID, string>() 
    {
        {WindowID.WindowID_Main, "UIMain"},
        {WindowID.WindowID_Setting, "UISetting"},
        {WindowID.WindowID_Rank, "UIRank"},
        {WindowID.WindowID_SelectModel, "UISelectModel"},
        {WindowID.WindowID_ConnectVS, "UIConnectVS"},
        {WindowID.WindowID_ConnectVS2V2, "UIConnectVS2V2"},
        {WindowID.WindowID_ConnectVS3V3, "UIConnectVS3V3"},
        {WindowID.WindowID_Result, "UIResult"},
        {WindowID.WindowID_Result2V2, "UIResult2V2"},
        {WindowID.WindowID_Result3V3, "UIResult3V3"},
        {WindowID.WindowID_MessageBox, "UIMessageBox"},
        {WindowID.WindowID_Tips, "UITips"},
        {WindowID.WindowID_Scan, "UIScan"},
        {WindowID.WindowID_Login, "UILogin"},
        {WindowID.WindowID_Arena, "UIArena"},
        {WindowID.WindowID_Task, "UITask"},
        {WindowID.WindowID_CoachLogin, "UICoachLogin"},
        {WindowID.WindowID_MainCoach, "UIMainCoach"},
        {WindowID.WindowID_Notice, "UINotice"},
        {WindowID.WindowID_ChangeName, "UIChangeName"},
        {WindowID.WindowID_ShowRewards, "UIShowRewards"},
        {WindowID.WindowID_Friend, "UIFriend"},
        {WindowID.WindowID_AddFriend, "UIAddFriend"},
        {WindowID.WindowID_FriendRequest, "UIFriendRequest"},
        {WindowID.WindowID_FriendInfo, "UIFriendInfo"},
        {WindowID.WindowID_ShowTopData, "UIShowTopData"},
        {WindowID.WindowID_Activity, "UIActivity"},
        {WindowID.WindowID_MatchTypeSelect, "UIMatchTypeSelect"},
        {WindowID.WindowID_SmallConnect, "UISmallConnect"},
        {WindowID.WindowID_SmallVS, "UISmallVS"}, 
        {WindowID.WindowID_SmallMatchRank, "UISmallMatchRank"},
        {WindowID.WindowID_MonthMatchHall, "UIMonthMatchHall"},
        {WindowID.WindowID_MonthMatchRoom, "UIMonthMatchRoom"},
        {WindowID.WindowID_MonthFinalMatchVS, "UIMonthFinalMatchVS"},
        {WindowID.WindowID_TopConnect, "UITopConnect"},
        {WindowID.WindowID_Shop, "UIShop"},
        {WindowID.WindowID_ExChangeRecord, "UIExChangeRecord"},
        {WindowID.WindowID_Chat, "UIChat"},
        {WindowID.WindowID_CoachAssessData, "UICoachAssessData"},
        {WindowID.WindowID_SelectAddress, "UISelectAddress"},
        {WindowID.WindowID_MiniGame, "UIMiniGame"},
        {WindowID.WindowID_BindingInfo, "UIBindingInfo"},
        {WindowID.WindowID_BindReward, "UIBindReward"},
        {WindowID.WindowID_AccessoryInfo, "UIAccessoryInfo"},
        {WindowID.WindowID_ExchangeHunli, "UIExchangeHunli"},
        {WindowID.WindowID_Recharge, "UIRecharge"},
        {WindowID.WindowID_NatitionalCompetition, "UINationalCompetition"},
        {WindowID.WindowID_ConnectPer2V2, "UIConnectPer2V2"},
        {WindowID.WindowID_ResultPer2V2, "UIResultPer2V2"},
        {WindowID.WindowID_ConnectPer3V3, "UIConnectPer3V3"},
        {WindowID.WindowID_ResultPer3V3, "UIResultPer3V3"},
        {WindowID.WindowID_ShareToQZone, "UIShareToQZone"},
    };

    /// <summary>
    /// Ends in a slash so a prefab name can be appended directly: this prefix plus the
    /// WindowID_Main entry gives UIPrefabs/UIMain. The field is static and not readonly, so
    /// changing it alters the prefix for every later reader.
    /// </summary>
    public static string UIPrefabPath = "UIPrefabs/";
}
