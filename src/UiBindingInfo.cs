/*
 * Collects a name, a phone number, a detail address and an area chosen in the address picker, then
 * sends them to the server as the player's contact info. The area arrives as an
 * "Area_Address_Select" message carrying the joined area name and its ID. OnClickInfoOk checks the
 * fields and sends them. The callback stores them on GameData.playerData and posts
 * "binding_player_info_success" before closing.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBindingInfo : UIBaseWindow
{
    private UIInput inputName;
    private UIInput inputTel;
    private UIInput inputAddr;
    private UILabel lblArea;
    private GameObject btnArea;
    private GameObject btnInfoOK;
    private GameObject btnInfoReturn;

    /// <summary>
    /// Area ID received from the picker and sent unchanged. It is cleared with the form on each
    /// show.
    /// </summary>
    private string addr_id = string.Empty;

    private List<string> MessageList;

    public UIBindingInfo()
    {
        MessageList = new List<string>(){
            "Area_Address_Select"
        };
    }

    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_BindingInfo;
        InitWindowData();
        base.InitWindowOnAwake();
        inputName = GameUtility.FindDeepChild<UIInput>(gameObject, "InfoContent/content/input1");
        inputTel = GameUtility.FindDeepChild<UIInput>(gameObject, "InfoContent/content/input2");
        inputAddr = GameUtility.FindDeepChild<UIInput>(gameObject, "InfoContent/content/input3");
        lblArea = GameUtility.FindDeepChild<UILabel>(gameObject, "InfoContent/content/input4/Label3");
        btnArea = GameUtility.FindDeepChild(gameObject, "InfoContent/content/input4").gameObject;
        btnInfoOK = GameUtility.FindDeepChild(gameObject, "InfoContent/content/btnOK").gameObject;
        btnInfoReturn = GameUtility.FindDeepChild(gameObject, "InfoContent/content/btnReturn").gameObject;

        UIEventListener.Get(btnArea).onClick = OnClickBtnArea;
        UIEventListener.Get(btnInfoOK).onClick = OnClickInfoOk;
        UIEventListener.Get(btnInfoReturn).onClick = OnClickReturn;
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
        InitBindInfo();
    }

    /// <summary>
    /// Runs on every ShowWindow, so each opening starts with an empty form and no area.
    /// </summary>
    private void InitBindInfo()
    {
        inputName.value = string.Empty;
        inputTel.value = string.Empty;
        inputAddr.value = string.Empty;
        lblArea.text = string.Empty;
        addr_id = string.Empty;
    }

    void OnClickBtnArea(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_SelectAddress);
    }

    /// <summary>
    /// Checks run in order and stop at the first failure: name, phone, detail address or area, then
    /// phone length. The phone must be 11 characters after trimming, so a 10-character entry gets
    /// the length tip rather than the empty tip.
    /// </summary>
    void OnClickInfoOk(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        if(inputName.value.Trim() == string.Empty)
        {
            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_name_can_not_null"));
            return;
        }
        if(inputTel.value.Trim() == string.Empty)
        {
            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_tel_can_not_null"));
            return;
        }
        if(inputAddr.value.Trim() == string.Empty || lblArea.text == string.Empty)
        {
            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_address_can_not_null"));
            return;
        }
        if(inputTel.value.Trim().Length != 11)
        {
            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_tel_need_limit_char"));
            return;
        }

        // The address sent is the picker's area text followed by the trimmed detail with no
        // separator. addr_id is sent as received from the picker.
        SpObject request = new SpObject(SpObject.ArgType.Table, new object[]
        {
            "account",GameData.playerData.account,
            "name",inputName.value.Trim(),
            "tel",inputTel.value.Trim(),
            "addr",lblArea.text + inputAddr.value.Trim(),
            "addr_id",addr_id
        });
        //send message
        Message.Send(MsgType.CG_BINDING_PLAYER_INFO, request, Binding_Player_Info_Callback, true);
    }

    void OnClickReturn(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ReturnWindow();
    }

    public void Binding_Player_Info_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.OK)
        {
            UIManager.GetInstance().HideNetDelay();
            if (response != null)
            {
                // Success is read from the response's ok flag, and a missing flag counts as
                // failure.
                if(SOReader.ReadBool(response,"ok",false))
                {
                    // Only a status of 0 is raised to 1, so a reward already claimed stays claimed
                    // when the info is bound again.
                    if(GameData.playerData.addr_reward_status == 0)
                    {
                        GameData.playerData.addr_reward_status = 1;
                    }
                    // Stored values are read back from the request, so they are the trimmed values
                    // that were sent.
                    GameData.playerData.real_name = SOReader.ReadString(request,"name",string.Empty);
                    GameData.playerData.tel = SOReader.ReadString(request,"tel",string.Empty);
                    GameData.playerData.addr = SOReader.ReadString(request,"addr",string.Empty);
                    // UIBindReward listens for this message and redraws its reward rows.
                    Facade.Instance.SendMessageCommand("binding_player_info_success", null);
                    UIManager.GetInstance().ReturnWindow();
                    UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_player_info_binding_success"));
                }
                else
                {
                    UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_player_info_binding_fail"));
                }
            }
        }
        else if (timeCode == TimeCode.TimeDelay)
        {
            UIManager.GetInstance().ShowNetDelay();
        }
        else if (timeCode == TimeCode.TimeOut)
        {
            // Unlike the reward window callbacks, a timeout here also shows a network tip.
            UIManager.GetInstance().HideNetDelay();
            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_network_not_good"));
        }
    }

    public override void OnMessage(IMessage message)
    {
        string name = message.Name;
        switch (name)
        {
        case "Area_Address_Select":
            // The body is the [full area name, area ID] array sent by the address picker.
            string[] address = (string[])message.Body;
            lblArea.text = address[0];
            addr_id = address[1];
            break;
        }
    }
}
