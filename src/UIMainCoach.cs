/*
 * Shows the coach's home and keeps its guild and student lists current from the server. Showing
 * the window draws the saved profile at once, then a fresh coach login replaces the guild list,
 * redraws it and asks for the selected guild's students. The selected guild is the shared index
 * GameData.curSelectUnion, set by clicking a guild row, and the members and chat-tip replies each
 * rebuild the student rows. Other buttons only open other windows, with UIChangeName.changeType
 * telling the rename window whether the coach or a guild is renamed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The coach's home: the ways into the windows only a coach reaches (guild notices and tasks, the
/// assessment figures, the matches), the coach's renames of itself and of its guilds, and the
/// students of the selected guild.
/// </summary>
public class UIMainCoach : UIBaseWindow
{
    public GameObject unionTemplate;
    public GameObject studentTemplate;

    private UILabel lblName;
    private UILabel lblLevel;
    private UIGrid unionGrid;
    private UIGrid studentGrid;
    private SpObject students;
    private List<string> MessageList;

    /// <summary>
    /// The list is built here, before Awake, so it is ready when ShowWindow registers it.
    /// </summary>
    public UIMainCoach()
    {
        MessageList = new List<string>();
        MessageList.Add("user_data_update");
    }

    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_MainCoach;
        InitWindowData();
        base.InitWindowOnAwake();

        lblName = GameUtility.FindDeepChild<UILabel>(gameObject, "lblName");
        lblLevel = GameUtility.FindDeepChild<UILabel>(gameObject, "lblLevel");
        unionGrid = GameUtility.FindDeepChild<UIGrid>(gameObject, "Unions/Grid");
        studentGrid = GameUtility.FindDeepChild<UIGrid>(gameObject, "Students/Grid");

        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "btnChangeName").gameObject).onClick = OnClickChangeName;
        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "btnNotice").gameObject).onClick = OnClickNotice;
        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "btnAssessData").gameObject).onClick = OnClickAssessData;
        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "btnArena").gameObject).onClick = OnClickArena;
        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "btnMatch").gameObject).onClick = OnClickMatch;
        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "btnSetting").gameObject).onClick = OnClickSetting;
    }

    public override void InitWindowData()
    {
        base.InitWindowData();
        windowData.showMode = UIWindowShowMode.HideOther;
        windowData.windowType = UIWindowType.Normal;
    }

    public override void ShowWindow()
    {
        base.ShowWindow();
        RegisterMessage(this, MessageList);
        UIManager.GetInstance().ShowBackgroundByType(BackgroundImgType.Main_BG);
        // Draws what is already saved, so the page is not empty while the login below is out.
        UpdateView();
        // The saved profile keeps no guilds: the coach logs in again with the saved account and
        // password, as the player's home reloads the profile on show, and the reply asks for the
        // students.
        SpObject req = new SpObject(SpObject.ArgType.Table, "account", GameData.playerData.account, "pwd", GameData.playerData.coach_pwd);
        Message.Send(MsgType.CG_COACH_LOGIN, req, Coach_Login_Callback);
    }

    public override void HideWindowDirectly()
    {
        base.HideWindowDirectly();
        RemoveMessage(this, MessageList);
        Message.RemoveProtocolCallback(MsgType.CG_COACH_LOGIN, Coach_Login_Callback);
        Message.RemoveProtocolCallback(MsgType.CG_GET_UNION_MEMBERS, Get_Union_Members_Callback);
        Message.RemoveProtocolCallback(MsgType.CG_GET_CHAT_TIPS, Get_Chat_Tips_Callback);
    }

    public void Coach_Login_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        // The guild list is replaced only when the reply has union_ids; otherwise the old list is
        // kept.
        if (timeCode == TimeCode.OK && response["err_code"].AsInt() == 0)
        {
            SpObject unionIds = response["union_ids"];
            if (unionIds != null)
            {
                GameData.playerData.union_list.Clear();
                for (int i = 0; i < unionIds.GetCount(); i++)
                {
                    GameData.playerData.union_list.Add(unionIds[i].AsInt());
                }
            }
            UpdateView();
            GetStudents();
        }
    }

    /// <summary>
    /// Asks for the selected guild's students and for who has written to the coach; with no such
    /// guild it shows none.
    /// </summary>
    private void GetStudents()
    {
        // An index past the list, such as 0 with no guilds, clears the student rows instead of
        // sending a request.
        if (GameData.curSelectUnion >= GameData.playerData.union_list.Count)
        {
            students = null;
            UpdateStudents();
            return;
        }
        SpObject req = new SpObject(SpObject.ArgType.Table, "account", GameData.playerData.account, "union_id", GameData.playerData.union_list[GameData.curSelectUnion]);
        Message.Send(MsgType.CG_GET_UNION_MEMBERS, req, Get_Union_Members_Callback);
        // Both replies call UpdateStudents, so the rows are drawn twice, and the marks for
        // students who wrote are right once both replies are in.
        Message.Send(MsgType.CG_GET_CHAT_TIPS, new SpObject(SpObject.ArgType.Table, "account", GameData.playerData.account, "acc_type", 1), Get_Chat_Tips_Callback);
    }

    public void Get_Union_Members_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.OK)
        {
            UIManager.GetInstance().HideNetDelay();
            students = response["members"];
            UpdateStudents();
        }
        else if (timeCode == TimeCode.TimeDelay)
        {
            UIManager.GetInstance().ShowNetDelay();
        }
        else if (timeCode == TimeCode.TimeOut)
        {
            UIManager.GetInstance().HideNetDelay();
            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_network_not_good"));
        }
    }

    public void Get_Chat_Tips_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.OK)
        {
            GameData.chatData.SetTipsAccount(response);
            UpdateStudents();
        }
    }

    /// <summary>
    /// The rows are rebuilt from scratch each time; a null list leaves the grid empty.
    /// </summary>
    private void UpdateStudents()
    {
        ClearRows(studentGrid, studentTemplate);
        for (int i = 0; students != null && i < students.GetCount(); i++)
        {
            GameObject row = NGUITools.AddChild(studentGrid.gameObject, studentTemplate);
            row.name = "Student" + i;
            row.SetActive(true);
            row.GetComponent<StudentItem>().InitItem(students[i], GameData.chatData.IsHasTipsByAccount(SOReader.ReadString(students[i], "account")));
        }
        studentGrid.Reposition();
    }

    private void ClearRows(UIGrid grid, GameObject template)
    {
        // Deactivating first hides a row at once, since Destroy takes effect only after the frame;
        // the template stays as the source for new rows.
        for (int i = grid.transform.childCount - 1; i >= 0; i--)
        {
            GameObject row = grid.transform.GetChild(i).gameObject;
            if (row != template)
            {
                row.SetActive(false);
                Destroy(row);
            }
        }
    }

    public override void OnMessage(IMessage message)
    {
        if (message.Name == "user_data_update")
            UpdateView();
    }

    /// <summary>
    /// The coach's name and level, and a row for each of its guilds.
    /// </summary>
    private void UpdateView()
    {
        lblName.text = GameData.playerData.name;
        lblLevel.text = OTManager.Get("coach_level_name_" + GameData.playerData.coach_level);

        ClearRows(unionGrid, unionTemplate);
        for (int i = 0; i < GameData.playerData.union_list.Count; i++)
        {
            GameObject row = NGUITools.AddChild(unionGrid.gameObject, unionTemplate);
            row.name = "Union" + i;
            row.SetActive(true);
            GameUtility.FindDeepChild<UILabel>(row, "lblUnion").text = GameData.playerData.union_list[i].ToString();
            // Each click handler needs its own copy, since a for loop's variable is shared by
            // every delegate made in it.
            int index = i;
            UIEventListener.Get(row).onClick = delegate(GameObject go)
            {
                SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
                GameData.curSelectUnion = index;
                GetStudents();
            };
            // The guild rename selects the guild first and loads its students, then opens the
            // rename window with type 2.
            UIEventListener.Get(GameUtility.FindDeepChild(row, "btnChangeName").gameObject).onClick = delegate(GameObject go)
            {
                SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
                GameData.curSelectUnion = index;
                GetStudents();
                UIChangeName.changeType = 2;
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_ChangeName);
            };
        }
        unionGrid.Reposition();
    }

    private void OnClickChangeName(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // Type 1 makes the rename window rename the coach.
        UIChangeName.changeType = 1;
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_ChangeName);
    }

    private void OnClickNotice(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Notice);
    }

    private void OnClickAssessData(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_CoachAssessData);
    }

    private void OnClickArena(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Arena);
    }

    private void OnClickMatch(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_MatchTypeSelect);
    }

    private void OnClickSetting(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Setting);
    }
}
