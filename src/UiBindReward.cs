/*
 * Shows two binding rewards, one for a QQ account and one for player contact info, each driven by
 * a status on GameData.playerData: 0 means not bound, 1 means bound with the reward unclaimed, and
 * 2 means claimed. A status-0 click starts QQ login or opens the info form, and a status-1 click
 * asks the server for the reward. QQ account IDs arrive as "get_qq_account" messages and are sent
 * to the server to bind, and a completed info form arrives as "binding_player_info_success". Both
 * server callbacks update the statuses and redraw the view.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBindReward : UIBaseWindow
{
    private GameObject btnClose;

    private UILabel lblQQDesc;
    private UILabel lblInfoDesc;
    private GameObject btnBindQQ;
    private UILabel lblBtnQQText;
    private GameObject btnBindInfo;
    private UILabel lblBtnInfoText;

    private List<string> MessageList;

    public UIBindReward()
    {
        MessageList = new List<string>(){
            "get_qq_account",
            "binding_player_info_success"
        };
    }

    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_BindReward;
        InitWindowData();
        base.InitWindowOnAwake();

        btnClose = GameUtility.FindDeepChild(gameObject, "BtnClose").gameObject;
        lblQQDesc = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/bindQQ/lbldesc");
        lblInfoDesc = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/bindInfo/lbldesc");
        btnBindQQ = GameUtility.FindDeepChild(gameObject, "Content/bindQQ/btnQQ").gameObject;
        lblBtnQQText = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/bindQQ/btnQQ/text");
        btnBindInfo = GameUtility.FindDeepChild(gameObject, "Content/bindInfo/btnInfo").gameObject;
        lblBtnInfoText = GameUtility.FindDeepChild<UILabel>(gameObject, "Content/bindInfo/btnInfo/text");

        UIEventListener.Get(btnClose).onClick = OnClickClose;
        UIEventListener.Get(btnBindQQ).onClick = OnClickBindQQ;
        UIEventListener.Get(btnBindInfo).onClick = OnClickBindInfo;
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
        RegisterMessage(this, MessageList);
        UpdateBindRewardView();
    }

    public override void HideWindow(System.Action action = null)
    {
        base.HideWindow(action);
        RemoveMessage(this, MessageList);
    }

    /// <summary>
    /// Redraws both rows from the current statuses. It reads only GameData, so any code that
    /// changes a status must call it again for the view to match.
    /// </summary>
    private void UpdateBindRewardView()
    {
        if(GameData.playerData.qq_reward_status == 0)
        {
            lblQQDesc.text = OTManager.Get("desc_bind_qq");
            lblBtnQQText.text = OTManager.Get("btn_bind_qq");
            // Statuses 0 and 1 share one outline color. Any other value gets a second color and
            // the "_h" sprite.
            lblBtnQQText.effectColor = new Color(0.043f,0.482f,0.788f,1f);
            btnBindQQ.GetComponent<UISprite>().spriteName = "xiugaianniu";
        }
        else
        {
            lblQQDesc.text = OTManager.Get("desc_binded_qq");
            // Any nonzero status other than 1, not only 2, is shown as already claimed.
            if(GameData.playerData.qq_reward_status == 1)
            {
                lblBtnQQText.text = OTManager.Get("btn_get_reward");
                lblBtnQQText.effectColor = new Color(0.043f,0.482f,0.788f,1f);
                btnBindQQ.GetComponent<UISprite>().spriteName = "btn_get_bind";
            }
            else
            {
                lblBtnQQText.text = OTManager.Get("btn_reward_got");
                lblBtnQQText.effectColor = new Color(0.267f,0.263f,0.263f,1f);
                btnBindQQ.GetComponent<UISprite>().spriteName = "btn_get_bind_h";
            }
        }

        if(GameData.playerData.addr_reward_status == 0)
        {
            lblInfoDesc.text = OTManager.Get("desc_bind_info");
            lblBtnInfoText.text = OTManager.Get("btn_bind_info");
            lblBtnInfoText.effectColor = new Color(0.043f,0.482f,0.788f,1f);
            btnBindInfo.GetComponent<UISprite>().spriteName = "xiugaianniu";
        }
        else
        {
            lblInfoDesc.text = OTManager.Get("desc_binded_info");
            if(GameData.playerData.addr_reward_status == 1)
            {
                lblBtnInfoText.text = OTManager.Get("btn_get_reward");
                lblBtnInfoText.effectColor = new Color(0.043f,0.482f,0.788f,1f);
                btnBindInfo.GetComponent<UISprite>().spriteName = "btn_get_bind";
            }
            else
            {
                lblBtnInfoText.text = OTManager.Get("btn_reward_got");
                lblBtnInfoText.effectColor = new Color(0.267f,0.263f,0.263f,1f);
                btnBindInfo.GetComponent<UISprite>().spriteName = "btn_get_bind_h";
            }
        }
    }

    void OnClickClose(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ReturnWindow();
    }

    /// <summary>
    /// Status 2 matches neither branch, so a claimed reward button only plays the click sound.
    /// </summary>
    void OnClickBindQQ(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        if(GameData.playerData.qq_reward_status == 0)
        {
            // The account ID is not returned here. OnMessage binds the account when a
            // "get_qq_account" message arrives carrying the ID.
            ShareSDKManager.Instance.StartQQLogin();
        }
        else if(GameData.playerData.qq_reward_status == 1)
        {
            // Type 1 marks the QQ reward. The callback reads the type back from the request to
            // know which status to set to 2.
            SpObject request = new SpObject(SpObject.ArgType.Table, new object[]
            {
                "account",GameData.playerData.account,
                "type",1
            });
            //send message
            Message.Send(MsgType.CG_GET_BINDING_REWARD, request, Get_Binding_Reward_Callback, true);
        }
    }

    void OnClickBindInfo(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        if(GameData.playerData.addr_reward_status == 0)
        {
            // Opens the contact form. On success the form posts "binding_player_info_success",
            // which redraws this view.
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_BindingInfo);
        }
        else if(GameData.playerData.addr_reward_status == 1)
        {
            // Type 2 requests the contact-info reward. The callback handles any type other than 1
            // this way.
            SpObject request = new SpObject(SpObject.ArgType.Table, new object[]
            {
                "account",GameData.playerData.account,
                "type",2
            });
            //send message
            Message.Send(MsgType.CG_GET_BINDING_REWARD, request, Get_Binding_Reward_Callback, true);
        }
    }

    public override void OnMessage(IMessage message)
    {
        string name = message.Name;
        switch (name)
        {
        // Sends the QQ ID from the message body together with the account and the nickname. The
        // callback reads id and nick_name back out of this request.
        case "get_qq_account":
            SpObject request = new SpObject(SpObject.ArgType.Table, new object[]
            {
                "type",1,
                "id",(string)message.Body,
                "account",GameData.playerData.account,
                "nick_name",ShareSDKManager.Instance.nickname
            });
            //send message
            Message.Send(MsgType.CG_BIND_ACCOUNT, request, Bind_Account_Callback, true);
            break;
        case "binding_player_info_success":
            UpdateBindRewardView();
            break;
        }
    }

    /// <summary>
    /// The request passed back is the one built in OnMessage, so a successful bind takes the QQ ID
    /// and nickname from it rather than from the response.
    /// </summary>
    public void Bind_Account_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        // TimeDelay shows the waiting indicator, and both OK and TimeOut hide it. A timeout shows
        // no tip.
        if (timeCode == TimeCode.OK)
        {
            UIManager.GetInstance().HideNetDelay();
            if (response != null)
            {
                // An err_code of 0 means the account does not match the player data, 1 means a
                // successful bind, and 2 means the QQ account is already bound. Other values do
                // nothing.
                int err_code = response["err_code"].AsInt();
                if(err_code == 0)
                {
                    //账号与玩家数据不符
                    UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_account_error"));
                }
                if(err_code == 1)
                {
                    //账号绑定成功
                    if(SOReader.ReadInt(request,"type",0) == 1)
                    {
                        // Only a type-1 bind updates the QQ fields and moves qq_reward_status to
                        // 1, which makes the button offer the reward.
                        GameData.playerData.qq = SOReader.ReadString(request,"id",string.Empty);
                        GameData.playerData.qq_nick = SOReader.ReadString(request,"nick_name",string.Empty);
                        GameData.playerData.qq_reward_status = 1;
                        UpdateBindRewardView();
                    }
                }
                else if(err_code == 2)
                {
                    //账号已被绑定
                    UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_qq_has_binding"));
                }
            }
        }
        else if (timeCode == TimeCode.TimeDelay)
        {
            UIManager.GetInstance().ShowNetDelay();
        }
        else if (timeCode == TimeCode.TimeOut)
        {
            UIManager.GetInstance().HideNetDelay();
        }
    }

    /// <summary>
    /// Handles the wait indicator the same way as Bind_Account_Callback and serves both reward
    /// types.
    /// </summary>
    public void Get_Binding_Reward_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.OK)
        {
            UIManager.GetInstance().HideNetDelay();
            if (response != null)
            {
                int err_code = response["err_code"].AsInt();
                if(err_code == 0)
                {
                    //获取奖励成功
                    GameData.playerData.gold = GameData.playerData.gold + SOReader.ReadInt(response,"gold",0);
                    // A top_id of 0 shows only the gold and hunli counts in the tip. Otherwise
                    // AddHunliByTopId is called with the top_id and hunli amount, and the name it
                    // returns goes into the tip.
                    if(SOReader.ReadInt(response,"top_id",0) == 0)
                    {
                        UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_get_bind_reward_no_top",
                            SOReader.ReadInt(response,"gold",0).ToString(),SOReader.ReadInt(response,"hunli",0).ToString()));
                    }
                    else
                    {
                        string itemName = GameData.playerData.AddHunliByTopId(SOReader.ReadInt(response,"top_id",0),
                            SOReader.ReadInt(response,"hunli",0));
                        UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_get_bind_reward_has_top",
                            SOReader.ReadInt(response,"gold",0).ToString(),itemName,SOReader.ReadInt(response,"hunli",0).ToString()));
                    }
                    // Posts "user_data_update" after gold changes. The claimed status is then set
                    // from the type in the original request: 1 means QQ, and any other value means
                    // contact info.
                    Facade.Instance.SendMessageCommand("user_data_update",null);
                    if(SOReader.ReadInt(request,"type",0) == 1)
                    {
                        GameData.playerData.qq_reward_status = 2;
                    }
                    else
                    {
                        GameData.playerData.addr_reward_status = 2;
                    }
                    UpdateBindRewardView();
                }
                // An err_code of 1 means the account is not bound, and 2 means the reward was
                // already claimed. These checks start a separate if, so a code-0 success never
                // reaches these tips.
                if(err_code == 1)
                {
                    //qq账号未绑定
                    UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_can_not_get_bind_reward_1"));
                }
                else if(err_code == 2)
                {
                    //qq账号已领取奖励
                    UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_can_not_get_bind_reward_2"));
                }
            }
        }
        else if (timeCode == TimeCode.TimeDelay)
        {
            UIManager.GetInstance().ShowNetDelay();
        }
        else if (timeCode == TimeCode.TimeOut)
        {
            UIManager.GetInstance().HideNetDelay();
        }
    }
}
