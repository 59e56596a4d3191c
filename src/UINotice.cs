/// <summary>
/// UINotice.cs
/// 公会通知任务发布界面
/// </summary>

using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Lets a coach view and post a notice and a task for one of up to five guilds at a time.
/// ShowWindow selects the first guild and calls GetCurUnionNoticeTask. Its reply drives
/// UpdateNoticeView and UpdateTaskView, and each of them shows either a release form (nothing
/// posted) or the posted content with its time left. The release buttons send the typed notice, or
/// the chosen task, with the chosen duration. A successful reply fetches the guild again, so the
/// view switches to its shown state. The fields curSelectUnion, curSelectNoticeTime,
/// curSelectTaskTime and curSelectTaskId hold the form state that those requests read.
/// </summary>
public class UINotice : UIBaseWindow
{
    /// <summary>
    /// One button per guild slot, filled in InitWindowOnAwake from btnUnion1 to btnUnion5. Index i
    /// matches GameData.playerData.union_list[i], and child 0 of each button is its selected look
    /// while child 1 is its unselected look.
    /// </summary>
    private List<GameObject> btnUnionList = new List<GameObject>();
    private GameObject btnClose;

    private GameObject releaseNotice;
    private GameObject showNotice;

    private GameObject releaseTask;
    private GameObject showTask;

    private UILabel lblUnionName;

    private UIInput noticeInput;
    private GameObject btnNoticeRelease;
    private UILabel lblCurNoticeEffectTime;
    private GameObject btnNoticePullDown;
    private GameObject noticeEffectTimes;
    /// <summary>
    /// The four duration options under the notice dropdown. The index of the clicked option picks
    /// curSelectNoticeTime in OnClickNoticeEffectTime.
    /// </summary>
    private List<GameObject> noticeTimeList = new List<GameObject>();

    private GameObject btnNoticeReAgain;
    private UILabel lblNotice;
    private UILabel lblNoticeLeftTime;

    private GameObject btnTaskRelease;
    /// <summary>
    /// Four task buttons; button i selects task id i + 1. Unlike the guild buttons, here child 1
    /// active marks the selected button and child 0 the others.
    /// </summary>
    private List<GameObject> btnTaskList = new List<GameObject>();
    private UILabel lblCurTaskEffectTime;
    private GameObject btnTaskPullDown;
    private GameObject taskEffectTimes;
    private List<GameObject> taskTimeList = new List<GameObject>();

    private GameObject btnTaskReAgain;
    private UILabel lblTask;
    private UILabel lblTaskLeftTime;

    /// <summary>
    /// Index into both btnUnionList and union_list for the guild being viewed. It is reset to 0 on
    /// each show.
    /// </summary>
    private int curSelectUnion = 0;

    /// <summary>
    /// Value sent as left_time with a notice. It is set to 86400 whenever the notice form is reset,
    /// and to 0 when the fourth option is picked.
    /// </summary>
    private int curSelectNoticeTime = 0;
    /// <summary>
    /// Value sent as left_time with a task. It is reset to 21600 together with the task form.
    /// </summary>
    private int curSelectTaskTime = 0;
    /// <summary>
    /// Task id sent with a task release, from 1 to 4 following the button index. It is reset to 1
    /// together with the form.
    /// </summary>
    private int curSelectTaskId = 0;

    /// <summary>
    /// Looks up every widget by a fixed path under the window and wires all click handlers, so each
    /// path string here must match the prefab hierarchy. Each group of buttons shares one handler,
    /// and that handler finds the clicked button by comparing the sender with the list entries.
    /// </summary>
    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_Notice;
        InitWindowData();
        base.InitWindowOnAwake();

        btnClose = GameUtility.FindDeepChild(gameObject, "Content/btnClose").gameObject;

        btnUnionList.Clear();
        for (int i = 1; i <= 5; i++)
        {
            btnUnionList.Add(GameUtility.FindDeepChild(gameObject, "Content/BtnGrid/btnUnion" + i.ToString()).gameObject);
        }

        releaseNotice = GameUtility.FindDeepChild(gameObject, "Content/Notice/Release").gameObject;
        showNotice = GameUtility.FindDeepChild(gameObject, "Content/Notice/Show").gameObject;

        releaseTask = GameUtility.FindDeepChild(gameObject, "Content/Task/Release").gameObject;
        showTask = GameUtility.FindDeepChild(gameObject, "Content/Task/Show").gameObject;

        lblUnionName = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/titleBg/title");

        noticeInput = GameUtility.FindDeepChild<UIInput>(gameObject, "Content/Notice/Release/ScrollView/input");
        btnNoticeRelease = GameUtility.FindDeepChild(gameObject, "Content/Notice/Release/btnRelease").gameObject;
        lblCurNoticeEffectTime = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/Notice/Release/SelectTime/cureffectTime/Label");
        btnNoticePullDown = GameUtility.FindDeepChild(gameObject, "Content/Notice/Release/SelectTime/btnPullDown").gameObject;
        noticeEffectTimes = GameUtility.FindDeepChild(gameObject, "Content/Notice/Release/SelectTime/effectTimes").gameObject;

        noticeTimeList.Clear();
        for (int i = 1; i <= 4; i++)
        {
            noticeTimeList.Add(GameUtility.FindDeepChild(gameObject, "Content/Notice/Release/SelectTime/effectTimes/time" + i.ToString()).gameObject);
        }

        btnNoticeReAgain = GameUtility.FindDeepChild(gameObject, "Content/Notice/Show/btnReAgain").gameObject;
        lblNotice = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/Notice/Show/ScrollView/lblNotice");
        lblNoticeLeftTime = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/Notice/Show/leftTime");

        btnTaskRelease = GameUtility.FindDeepChild(gameObject, "Content/Task/Release/btnRelease").gameObject;

        btnTaskList.Clear();
        for (int i = 1; i <= 4; i++)
        {
            btnTaskList.Add(GameUtility.FindDeepChild(gameObject, "Content/Task/Release/btnTask" + i.ToString()).gameObject);
        }

        lblCurTaskEffectTime = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/Task/Release/SelectTime/cureffectTime/Label");
        btnTaskPullDown = GameUtility.FindDeepChild(gameObject, "Content/Task/Release/SelectTime/btnPullDown").gameObject;
        taskEffectTimes = GameUtility.FindDeepChild(gameObject, "Content/Task/Release/SelectTime/effectTimes").gameObject;

        taskTimeList.Clear();
        for (int i = 1; i <= 4; i++)
        {
            taskTimeList.Add(GameUtility.FindDeepChild(gameObject, "Content/Task/Release/SelectTime/effectTimes/time" + i.ToString()).gameObject);
        }

        btnTaskReAgain = GameUtility.FindDeepChild(gameObject, "Content/Task/Show/btnReAgain").gameObject;
        lblTask = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/Task/Show/lblTask");
        lblTaskLeftTime = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/Task/Show/leftTime");

        for (int i = 0; i < btnUnionList.Count; i++)
        {
            UIEventListener.Get(btnUnionList[i]).onClick = OnClickUnionBtn;
        }

        UIEventListener.Get(btnClose).onClick = OnClickClose;
        UIEventListener.Get(btnNoticeRelease).onClick = OnClickNoticeRelease;
        UIEventListener.Get(btnNoticePullDown).onClick = OnClickPullDown;
        UIEventListener.Get(btnNoticeReAgain).onClick = OnClickNoticeReAgain;

        for (int i = 0; i < noticeTimeList.Count; i++)
        {
            UIEventListener.Get(noticeTimeList[i]).onClick = OnClickNoticeEffectTime;
        }

        UIEventListener.Get(btnTaskRelease).onClick = OnClickTaskRelease;

        for (int i = 0; i < btnTaskList.Count; i++)
        {
            UIEventListener.Get(btnTaskList[i]).onClick = OnClickTask;
        }

        UIEventListener.Get(btnTaskPullDown).onClick = OnClickTaskPullDown;

        for (int i = 0; i < taskTimeList.Count; i++)
        {
            UIEventListener.Get(taskTimeList[i]).onClick = OnClickTaskTime;
        }

        UIEventListener.Get(btnTaskReAgain).onClick = OnClickTaskReAgain;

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

        // Slots beyond the number of guilds the player belongs to are hidden. For example, with
        // three guilds, buttons 4 and 5 are turned off.
        for (int i = 0; i < btnUnionList.Count; i++)
        {
            if( i < GameData.playerData.union_list.Count)
            {
                btnUnionList[i].SetActive(true);
            }
            else
            {
                btnUnionList[i].SetActive(false);
            }
        }

        // The window always opens on the first guild, whichever guild was selected when it was
        // last closed.
        curSelectUnion = 0;

        for (int i = 0; i < btnUnionList.Count; i++)
        {
            if( i == curSelectUnion)
            {
                btnUnionList[i].transform.GetChild(0).gameObject.SetActive(true);
                btnUnionList[i].transform.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                btnUnionList[i].transform.GetChild(0).gameObject.SetActive(false);
                btnUnionList[i].transform.GetChild(1).gameObject.SetActive(true);
            }
        }

        // Requests the first guild's notice and task. With no guilds nothing is sent, and both
        // views keep their previous contents.
        GetCurUnionNoticeTask();
    }

    public override void HideWindow(System.Action action = null)
    {
        base.HideWindow(action);
    }

    private void OnClickClose(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ReturnWindow();
    }

    /// <summary>
    /// Asks the server for the notice and task of the selected guild, identified by account and
    /// union id. The bounds check keeps an empty or shortened guild list from being indexed. The
    /// reply goes to Coach_Get_Notice_Task_Callback.
    /// </summary>
    private void GetCurUnionNoticeTask()
    {
        if( curSelectUnion < GameData.playerData.union_list.Count)
        {
            SpObject req = new SpObject(SpObject.ArgType.Table, "account", GameData.playerData.account,"union_id", GameData.playerData.union_list[curSelectUnion]);
            Message.Send(MsgType.CG_COACH_GET_NOTICE_TASK, req, Coach_Get_Notice_Task_Callback);
        }
    }

    /// <summary>
    /// Handles the fetch reply by TimeCode. OK hides the network-wait indicator and refreshes the
    /// title, notice and task from the response; TimeOut only hides the indicator; TimeDelay shows
    /// it. Missing keys read as empty text or 0, which the two update methods treat as nothing
    /// posted.
    /// </summary>
    public void Coach_Get_Notice_Task_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if( timeCode == TimeCode.OK)
        {
            UIManager.GetInstance().HideNetDelay();

            lblUnionName.text = SOReader.ReadString(response, "union_name" , string.Empty);

            UpdateNoticeView(SOReader.ReadString(response, "notice_info", string.Empty), SOReader.ReadInt(response, "notice_left_time", 0));

            UpdateTaskView(SOReader.ReadInt(response, "task_id", 0), SOReader.ReadInt(response, "task_left_time", 0));

        }
        else if( timeCode == TimeCode.TimeOut )
        {
            UIManager.GetInstance().HideNetDelay();
        }
        else if (timeCode == TimeCode.TimeDelay)
        {
            UIManager.GetInstance().ShowNetDelay();
        }
    }

    /// <summary>
    /// Empty notice text means nothing is posted, so the release form is shown reset; any other
    /// text shows the notice with its remaining time. A leftTime of 0 reads as no expiry. Any other
    /// value is turned by Util.GetTime into an end time and compared with the local clock.
    /// </summary>
    private void UpdateNoticeView(string noticeInfo, int leftTime)
    {
        if( noticeInfo == string.Empty)
        {
            releaseNotice.SetActive(true);
            showNotice.SetActive(false);

            // Resets the form to the first duration option. Its label key and the 86400 value
            // match what OnClickNoticeEffectTime sets for index 0, and OnClickNoticeReAgain
            // repeats the same reset.
            noticeInput.value = string.Empty;
            noticeInput.defaultText = OTManager.Get("tips_input_notic_content");
            noticeEffectTimes.SetActive(false);
            lblCurNoticeEffectTime.text = OTManager.Get("text_time_1");

            curSelectNoticeTime = 86400;
        }
        else
        {
            releaseNotice.SetActive(false);
            showNotice.SetActive(true);

            lblNotice.text = noticeInfo;
            // The label height is read after the text is set, so the collider follows the wrapped
            // text. For a height of 200, the collider is 660 by 200 and centred at y -100,
            // covering the area from the label's origin downward.
            float size = lblNotice.localSize.y;
            lblNotice.GetComponent<BoxCollider>().size = new Vector3(660, size, 1);
            lblNotice.GetComponent<BoxCollider>().center = new Vector3(0, -size/2, 0);

            lblNoticeLeftTime.text = OTManager.Get("text_left_time");
            if( leftTime == 0 )
            {
                lblNoticeLeftTime.text += OTManager.Get("text_for_ever");
            }
            else
            {
                var endTime = Util.GetTime(leftTime.ToString());

                // Days and hours are added only when non-zero; minutes are always added. For 1
                // day, 0 hours and 5 minutes left, the text gets the day part and 5 minutes, with
                // no hour part.
                TimeSpan ts = endTime - DateTime.Now;
                if (ts.Days != 0)
                {
                    lblNoticeLeftTime.text += ts.Days.ToString() + OTManager.Get("text_day");
                }

                if (ts.Hours != 0)
                {
                    lblNoticeLeftTime.text += ts.Hours.ToString() + OTManager.Get("text_hour");
                }

                int min = 0;
                // Less than a minute left, with all three parts at 0, is shown as 1 minute instead
                // of 0.
                if (ts.Days == 0 && ts.Hours == 0 && ts.Minutes == 0)
                {
                    min = 1;
                }
                else
                {
                    min = ts.Minutes;
                }
                lblNoticeLeftTime.text += min.ToString() + OTManager.Get("text_min");
            }
        }
    }

    /// <summary>
    /// Follows the same pattern as UpdateNoticeView, keyed on the task id. An id of 0 means no task
    /// is posted and shows the release form with task 1 and the 21600 duration preselected. Any
    /// other id shows the task's description from the task config, with its remaining time computed
    /// as for the notice.
    /// </summary>
    private void UpdateTaskView(int taskId, int leftTime)
    {
        if( taskId == 0 )
        {
            releaseTask.SetActive(true);
            showTask.SetActive(false);

            taskEffectTimes.SetActive(false);

            curSelectTaskTime = 21600;
            lblCurTaskEffectTime.text = OTManager.Get("text_time_4");

            curSelectTaskId = 1;

            // Marks button 1 as selected (child 1 on) and the rest as unselected, matching
            // curSelectTaskId = 1.
            for (int i = 0; i < btnTaskList.Count; i++)
            {
                if( i == 0 )
                {
                    btnTaskList[i].transform.GetChild(0).gameObject.SetActive(false);
                    btnTaskList[i].transform.GetChild(1).gameObject.SetActive(true);
                }
                else
                {
                    btnTaskList[i].transform.GetChild(0).gameObject.SetActive(true);
                    btnTaskList[i].transform.GetChild(1).gameObject.SetActive(false);
                }
            }
        }
        else
        {
            releaseTask.SetActive(false);
            showTask.SetActive(true);

            // If no config entry is found, lblTask keeps its earlier text.
            TaskConfig.TaskStruct ts = ConfigData.instance.taskConfig.GetTaskConfig(3, taskId);
            if( ts != null )
            {
                lblTask.text = ts.desc;
            }

            lblTaskLeftTime.text = OTManager.Get("text_left_time");
            if (leftTime == 0)
            {
                lblTaskLeftTime.text += OTManager.Get("text_for_ever");
            }
            else
            {
                var endTime = Util.GetTime(leftTime.ToString());

                TimeSpan ts2 = endTime - DateTime.Now;
                if (ts2.Days != 0)
                {
                    lblTaskLeftTime.text += ts2.Days.ToString() + OTManager.Get("text_day");
                }

                if (ts2.Hours != 0)
                {
                    lblTaskLeftTime.text += ts2.Hours.ToString() + OTManager.Get("text_hour");
                }

                int min = 0;
                if (ts2.Days == 0 && ts2.Hours == 0 && ts2.Minutes == 0)
                {
                    min = 1;
                }
                else
                {
                    min = ts2.Minutes;
                }
                lblTaskLeftTime.text += min.ToString() + OTManager.Get("text_min");
            }
        }
    }

    /// <summary>
    /// Selects the clicked guild and fetches its notice and task again. Clicking the guild that is
    /// already selected sends nothing and leaves its look unchanged. Every other button is switched
    /// to its unselected look.
    /// </summary>
    private void OnClickUnionBtn(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        for (int i = 0; i < btnUnionList.Count; i++)
        {
            if(go == btnUnionList[i])
            {
                if (i != curSelectUnion)
                {
                    curSelectUnion = i;
                    GetCurUnionNoticeTask();

                    btnUnionList[i].transform.GetChild(0).gameObject.SetActive(true);
                    btnUnionList[i].transform.GetChild(1).gameObject.SetActive(false);
                }
            }
            else
            {
                btnUnionList[i].transform.GetChild(0).gameObject.SetActive(false);
                btnUnionList[i].transform.GetChild(1).gameObject.SetActive(true);
            }
        }
    }

    private void OnClickNoticeRelease(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        // Notices shorter than 6 characters are refused with a tip before anything is sent. For
        // example, 5 characters shows the tip and 6 passes.
        if( noticeInput.value.Length < 6 )
        {
            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_notice_letter_limit"));
            return;
        }
        // With no guilds there is none to post to.
        if( curSelectUnion >= GameData.playerData.union_list.Count)
            return;

        // Sends the typed text, with curSelectNoticeTime as left_time, for the selected guild. The
        // reply goes to Coach_Release_Notice_Callback.
        SpObject req = new SpObject(SpObject.ArgType.Table, "account", GameData.playerData.account,"union_id", GameData.playerData.union_list[curSelectUnion],
                                    "notice_info", noticeInput.value, "left_time", curSelectNoticeTime);
        Message.Send(MsgType.CG_COACH_RELEASE_NOTICE, req, Coach_Release_Notice_Callback);
    }

    /// <summary>
    /// On OK with ok true, fetches the guild again so UpdateNoticeView switches to the posted
    /// notice. When ok is false or missing, nothing is shown and the form stays as it was.
    /// </summary>
    public void Coach_Release_Notice_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if( timeCode == TimeCode.OK)
        {
            UIManager.GetInstance().HideNetDelay();
            if(SOReader.ReadBool(response, "ok", false) == true)
            {
                GetCurUnionNoticeTask();
            }
        }
        else if (timeCode == TimeCode.TimeOut)
        {
            UIManager.GetInstance().HideNetDelay();
        }
        else if (timeCode == TimeCode.TimeDelay)
        {
            UIManager.GetInstance().ShowNetDelay();
        }
    }

    private void OnClickPullDown(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        noticeEffectTimes.SetActive(!noticeEffectTimes.activeSelf);
    }

    /// <summary>
    /// Copies the clicked option's own label text to the current-duration label, then maps its
    /// index to curSelectNoticeTime: 0 gives 86400, 1 gives 259200, 2 gives 604800, and any later
    /// index gives 0. The list closes afterward whether or not a match was found.
    /// </summary>
    private void OnClickNoticeEffectTime(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        for (int i = 0; i < noticeTimeList.Count; i++)
        {
            if( go == noticeTimeList[i])
            {
                lblCurNoticeEffectTime.text = noticeTimeList[i].GetComponent<UILabel>().text;

                if( i == 0)
                {
                    curSelectNoticeTime = 86400;
                }
                else if( i == 1 )
                {
                    curSelectNoticeTime = 259200;
                }
                else if( i == 2 )
                {
                    curSelectNoticeTime = 604800;
                }
                else
                {
                    curSelectNoticeTime = 0;
                }
                break;
            }
        }

        noticeEffectTimes.SetActive(false);
    }

    /// <summary>
    /// Lets a posted notice be replaced. It switches back to the release form and applies the same
    /// reset as UpdateNoticeView's empty case, without contacting the server.
    /// </summary>
    private void OnClickNoticeReAgain(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        releaseNotice.SetActive(true);
        showNotice.SetActive(false);

        noticeInput.value = string.Empty;
        noticeInput.defaultText = OTManager.Get("tips_input_notic_content");
        noticeEffectTimes.SetActive(false);
        lblCurNoticeEffectTime.text = OTManager.Get("text_time_1");

        curSelectNoticeTime = 86400;
    }

    /// <summary>
    /// A task needs no text, so only the guild bounds check applies before curSelectTaskId and
    /// curSelectTaskTime are sent.
    /// </summary>
    private void OnClickTaskRelease(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        if( curSelectUnion >= GameData.playerData.union_list.Count)
            return;
        SpObject req = new SpObject(SpObject.ArgType.Table, "account", GameData.playerData.account, "union_id", GameData.playerData.union_list[curSelectUnion],
                                    "task_id", curSelectTaskId, "left_time", curSelectTaskTime);
        Message.Send(MsgType.CG_COACH_RELEASE_TASK, req, Coach_Release_Task_Callback);
    }

    /// <summary>
    /// An err_code of 0 fetches the guild again so the task view shows the posted task. A code of 1
    /// shows a tip, and any other code is ignored.
    /// </summary>
    public void Coach_Release_Task_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if( timeCode == TimeCode.OK)
        {
            UIManager.GetInstance().HideNetDelay();
            int errCode = SOReader.ReadInt(response, "err_code", 0);


            /// err_code 0 is ok.
            ///  not  0 , is error
            /// 1 is forbid 

            if ( errCode == 0)
            {
                GetCurUnionNoticeTask();
            }
            else if( errCode == 1) //forbid
            {
                UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_can_not_release_task"));
            }

        }
        else if (timeCode == TimeCode.TimeOut)
        {
            UIManager.GetInstance().HideNetDelay();
        }
        else if (timeCode == TimeCode.TimeDelay)
        {
            UIManager.GetInstance().ShowNetDelay();
        }
    }

    /// <summary>
    /// Records task id i + 1 for the clicked button i; for example, the third button gives 3. It
    /// also updates the selected looks, and clicking the selected button again keeps it selected.
    /// </summary>
    private void OnClickTask(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        for (int i = 0; i < btnTaskList.Count; i++)
        {
            if (go == btnTaskList[i])
            {
                curSelectTaskId = i + 1;
                btnTaskList[i].transform.GetChild(0).gameObject.SetActive(false);
                btnTaskList[i].transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                btnTaskList[i].transform.GetChild(0).gameObject.SetActive(true);
                btnTaskList[i].transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }

    private void OnClickTaskPullDown(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        taskEffectTimes.SetActive(!taskEffectTimes.activeSelf);
    }

    /// <summary>
    /// Uses the same mapping idea as the notice durations, but there is no option that gives 0.
    /// Index 0 gives 21600, 1 gives 86400, 2 gives 259200, and any later index gives 604800.
    /// </summary>
    private void OnClickTaskTime(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        for (int i = 0; i < taskTimeList.Count; i++)
        {
            if (go == taskTimeList[i])
            {
                lblCurTaskEffectTime.text = taskTimeList[i].GetComponent<UILabel>().text;

                if (i == 0)
                {
                    curSelectTaskTime = 21600;
                }
                else if (i == 1)
                {
                    curSelectTaskTime = 86400;
                }
                else if (i == 2)
                {
                    curSelectTaskTime = 259200;
                }
                else
                {
                    curSelectTaskTime = 604800;
                }
                break;
            }
        }

        taskEffectTimes.SetActive(false);
    }

    /// <summary>
    /// Switches back to the release form with the same defaults as UpdateTaskView's taskId 0 case:
    /// task 1 and a duration of 21600.
    /// </summary>
    private void OnClickTaskReAgain(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        releaseTask.SetActive(true);
        showTask.SetActive(false);

        taskEffectTimes.SetActive(false);
        curSelectTaskTime = 21600;
        lblCurTaskEffectTime.text = OTManager.Get("text_time_4");

        curSelectTaskId = 1;

        for (int i = 0; i < btnTaskList.Count; i++)
        {
            if (i == 0)
            {
                btnTaskList[i].transform.GetChild(0).gameObject.SetActive(false);
                btnTaskList[i].transform.GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                btnTaskList[i].transform.GetChild(0).gameObject.SetActive(true);
                btnTaskList[i].transform.GetChild(1).gameObject.SetActive(false);
            }
        }
    }
}
