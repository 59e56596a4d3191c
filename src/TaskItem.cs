/*
 * Shows one task as a row: the description with progress, two reward lines, a status badge and, on
 * itemType 1 rows, the time remaining. Awake caches the child widgets and hooks the background
 * click once, so InitItem can be called again with new TaskData to refill the same row. A click
 * does something only for an unclaimed, completed task. It then either prompts about needing a top
 * or sends a get_task_reward command with the account, task type and task id.
 */
using UnityEngine;

public class TaskItem : MonoBehaviour {

    /// <summary>
    /// This is read only in Awake, so it must be set before the object wakes. A type 0 row gets no
    /// leftTime label, and that null label is what makes InitItem skip the countdown.
    /// </summary>
    public int itemType = 0;//0,1表示不同的子节点层级结构

    private UILabel lblDesc;
    private UILabel lblReward1;
    private UILabel lblReward2;
    private UISprite statusSp;
    private UILabel lblLeftTime;

    private GameObject btnItem;

    private TaskData data;

    void Awake()
    {
        lblDesc = GameUtility.FindDeepChild<UILabel>(gameObject, "desc");
        lblReward1 = GameUtility.FindDeepChild<UILabel>(gameObject, "reward1");
        lblReward2 = GameUtility.FindDeepChild<UILabel>(gameObject, "reward2");
        statusSp = GameUtility.FindDeepChild<UISprite>(gameObject, "status");
        btnItem = (GameUtility.FindDeepChild(gameObject, "bg")).gameObject;
        if (itemType == 0)
        {
            lblLeftTime = null;
        }
        else {
            lblLeftTime = GameUtility.FindDeepChild<UILabel>(gameObject, "leftTime");
        }
        UIEventListener.Get(btnItem).onClick = OnClickItem;
    }

    public void InitItem(TaskData _data) {
        data = _data;
        // For example, 3 done out of 5 is shown as the description followed by (3/5).
        lblDesc.text = data.config.desc + "(" + data.curTaskValue.ToString() + "/" + data.config.taskValue.ToString() + ")";
        lblReward1.text = OTManager.Get("text_exp") + " " + data.config.rewardExp.ToString();
        if (data.config.type == 4 && data.config.id == 1)//邮件签名任务奖励魂力
        {
            lblReward2.text = OTManager.Get("text_hunli") + " " + data.config.rewardHunli.ToString();
        }
        else {
            lblReward2.text = OTManager.Get("text_gold") + " " + data.config.rewardGold.ToString();
        }
        
        // There are three cases. Status 0 below the target hides the badge. Status 0 at or past
        // the target shows the _1 sprite. Any other status shows the _2 sprite. Only the middle
        // case makes OnClickItem act.
        if (data.status == 0)
        {//该任务存档了
            if (data.curTaskValue < data.config.taskValue)
            {
                statusSp.gameObject.SetActive(false);
            }
            else
            {
                statusSp.gameObject.SetActive(true);
                if (ConfigData.LANGUAGE == Language.ZH_CN)
                {
                    statusSp.spriteName = "task_status_1_zh";
                }
                else if (ConfigData.LANGUAGE == Language.EN_US)
                {
                    statusSp.spriteName = "task_status_1_en";
                }
            }
        }
        else {
            statusSp.gameObject.SetActive(true);
            if (ConfigData.LANGUAGE == Language.ZH_CN)
            {
                statusSp.spriteName = "task_status_2_zh";
            }
            else if (ConfigData.LANGUAGE == Language.EN_US)
            {
                statusSp.spriteName = "task_status_2_en";
            }
        }
        
        if (lblLeftTime != null)
        {
            lblLeftTime.text = OTManager.Get("text_left_time");
            // A leftTime of 0 means no end time, so it is never passed to Util.GetTime.
            if (data.leftTime == 0)
            {
                lblLeftTime.text = lblLeftTime.text + OTManager.Get("text_for_ever");
            }
            else
            {
                System.DateTime d1 = Util.GetTime(data.leftTime.ToString());

                // The remaining time is measured against the device clock once per InitItem call,
                // so the text does not count down by itself.
                System.TimeSpan ts = d1 - System.DateTime.Now;

                // Days and hours are added only when non-zero, but minutes are always added. For
                // example, 2 days 0 hours 5 minutes shows the days part and 5 minutes, with no
                // hours part.
                if (ts.Days != 0)
                {
                    lblLeftTime.text = lblLeftTime.text + ts.Days.ToString() + OTManager.Get("text_day");
                }

                if (ts.Hours != 0)
                {
                    lblLeftTime.text = lblLeftTime.text + ts.Hours.ToString() + OTManager.Get("text_hour");
                }

                int leftM = 0;
                // With under a minute left the label shows 1 minute rather than 0.
                if (ts.Days == 0 && ts.Hours == 0 && ts.Minutes == 0)
                {
                    leftM = 1;
                }
                else
                {
                    leftM = ts.Minutes;
                }
                lblLeftTime.text = lblLeftTime.text + leftM.ToString() + OTManager.Get("text_min");
            }
        }
    }

    #region UI响应事件

    void OnClickItem(GameObject go) {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        // This is the same test as the claimable badge case in InitItem. data stays null until
        // InitItem runs, so clicks before that do nothing.
        if (data != null && data.status == 0 && data.curTaskValue >= data.config.taskValue)
        {
            // A type 1 task is not claimed while activatedTops is empty. The box's confirm button
            // logs an analytics event and opens a shop page; its cancel button only closes the
            // box.
            if (GameData.playerData.activatedTops.Count == 0 && data.config.type == 1)
            {
                UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_need_at_least_one_top"), ((GameObject a) =>
                {
                    SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

                    Umeng.Analytics.Event("click_task_sign_shop");
                    PlatformTools.ShopJump("100000000001", "https://shop.example/item.htm?id=100000000001");
                    UIManager.GetInstance().CloseMessageBox();
                }),
                    ((GameObject a) =>
                    {
                        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

                        UIManager.GetInstance().CloseMessageBox();
                    }));
            }
            else {
                SpObject message = new SpObject(SpObject.ArgType.Table, new object[]{
                    "account",GameData.playerData.account,
                    "task_type",data.config.type,
                    "task_id",data.config.id
                });
                Facade.Instance.SendMessageCommand("get_task_reward", message);
            }
        }
    }

    #endregion
}
