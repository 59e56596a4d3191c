/*
 * Rename popup whose target is chosen by the static changeType, set before the window is shown.
 * OnClickChange cleans the typed name. Types 1–3 send a server request with Change_Name_Callback,
 * and type 4 only raises a local change_top_name command. The window closes at once, and the
 * callback later reports the result as tips. On success it updates the saved local name for coach
 * and player renames.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;
public class UIChangeName : UIBaseWindow
{
    /// <summary>
    /// Read both when clicking and again inside the callback, so it must not change while a request
    /// is still pending.
    /// </summary>
    public static int changeType = 0;   //1,教练改名 2，换名 3，玩家修改名字 4，顶级修改名字

    public static int modify_top_id;//顶级修改名字的玩家id
    UIInput input;
    GameObject btnChange;
    GameObject btnClose;
    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_ChangeName;

        InitWindowData();
        base.InitWindowOnAwake();

        input = GameUtility.FindDeepChild<UIInput>(gameObject, "BG/input");

        btnChange = GameUtility.FindDeepChild(gameObject, "BG/btnChange").gameObject;
        btnClose = GameUtility.FindDeepChild(gameObject, "mask").gameObject;

        UIEventListener.Get(btnChange).onClick = OnClickChange;
        UIEventListener.Get(btnClose).onClick = OnClickClose;
    }
    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.showMode = UIWindowShowMode.NeedBack;
        windowData.windowType = UIWindowType.PopUp;
    }
    public override void ShowWindow()
    {
        base.ShowWindow();
        if (ConfigData.LANGUAGE == Language.ZH_CN)
        {
            // Limits are set only for these two languages; any other language keeps the input's
            // existing limit.
            input.characterLimit = 7;
        }
        else if (ConfigData.LANGUAGE == Language.EN_US)
        {
            input.characterLimit = 14;
        }
        input.value = string.Empty;
    }

    void OnClickChange(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        // \p{Cs} strips UTF-16 surrogate code units, which removes characters outside the Basic
        // Multilingual Plane such as most emoji. For example, " Tom😀 " becomes "Tom". An empty or
        // whitespace-only result returns here without closing the window.
        string changeName = Regex.Replace(input.value, "\\p{Cs}", string.Empty).Trim();
        if (changeName == string.Empty)
        {
            return;
        }

        if (changeType == 1)
        {
            SpObject obj = new SpObject(SpObject.ArgType.Table, "account", GameData.playerData.account, "name", changeName);
            Message.Send(MsgType.CG_COACH_CHANGE_NAME, obj, Change_Name_Callback, true);
        }
        else if (changeType == 2)
        {
            SpObject obj = new SpObject(SpObject.ArgType.Table,
                "account", GameData.playerData.account,
                "union_id", GameData.playerData.union_list[GameData.curSelectUnion],
                "name", changeName);
            Message.Send(MsgType.CG_CHANGE_UNION_NAME, obj, Change_Name_Callback, true);
        }
        else if (changeType == 3)
        {
            SpObject obj = new SpObject(SpObject.ArgType.Table, "account", GameData.playerData.account, "name", changeName);
            Message.Send(MsgType.CG_PLAYER_CHANGE_NAME, obj, Change_Name_Callback, true);
        }
        else if (changeType == 4)
        {
            // No request or callback on this path; the change_top_name message carries only the
            // new name.
            Facade.Instance.SendMessageCommand("change_top_name", changeName);
        }

        // Returns before any reply arrives; success or failure shows up later as a tip from
        // Change_Name_Callback.
        UIManager.GetInstance().ReturnWindow();
    }

    void OnClickClose(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ReturnWindow();
    }

    public void Change_Name_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        switch (timeCode)
        {
            case TimeCode.TimeOk:
                {
                    UIManager.GetInstance().HideNetDelay();
                    bool ok = response["ok"].AsBoolean();
                    if (ok == true)
                    {
                        // Only coach and player renames update and save the local name, taken from
                        // the request because the response is read only for "ok". Union renames
                        // only broadcast user_data_update.
                        if (changeType == 1 || changeType == 3)
                        {
                            GameData.playerData.name = request["name"].AsString();
                            GameData.playerData.SavePlayerData();
                        }

                        Facade.Instance.SendMessageCommand("user_data_update", null);

                        UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_change_success"));
                    }
                    else
                    {
                        UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_name_change_fail"));

                    }
                }
                break;

            case TimeCode.TimeDelay:
                {
                    // The delay indicator shown here is hidden again by the TimeOk and TimeOut
                    // branches.
                    UIManager.GetInstance().ShowNetDelay();
                }
                break;

            case TimeCode.TimeOut:
                {
                    UIManager.GetInstance().HideNetDelay();
                    UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_network_not_good"));
                }
                break;
        }
    }
}
