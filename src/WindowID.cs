using UnityEngine;

/// <summary>
/// Members take implicit sequential values, so inserting one shifts every later value.
/// </summary>
public enum WindowID
{
    WindowID_SelectRole,
    WindowID_MainScene,
    WindowID_TestBluetooth,
    WindowID_CnconnectPlate,
    WindowID_CardItemTips,
    WindowID_BattleResultTips,
    WindowID_OptionTips,
    WindowID_DemoGameScene,
    WindowID_Main,
    WindowID_MainCoach
}
