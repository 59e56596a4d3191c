/*
 * Runs the 1v1 match screen as a small state machine driven by GameData.playState. In Connect,
 * each scanned top (by NFC, QR code or the Bluetooth plate) is looked up with CG_GET_TOP_INFO and
 * placed in the left or right slot. When both slots are filled, the state moves to SelectValue,
 * and picking an amount sends CG_SET_1V1_TOPS. A successful reply switches to VS, and the Jiesuan
 * button then asks for the winner to be scanned and sent with CG_SET_1V1_RESULT. Platform events
 * arrive as named messages in OnMessage, and server replies arrive through the three protocol
 * callbacks; both routes share state through GameData and GameData.model1v1Data.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 连接，设置VS数值
/// </summary>
public class UIConnectVS : UIBaseWindow
{
    #region
    private GameObject btnClose;
    // 左边的数据
    private UISprite leftHeadIcon;
    private UISprite leftLevelIcon;
    private UILabel leftPlayerName;
    private UILabel leftLevelName;
    // top的消息
    private GameObject leftTopMsg;
    private UILabel leftTopName;
    private UILabel leftTopHunli;
    // 取消左边的
    private GameObject btnLeftCancel;
    /// <summary>
    /// Shown only while the left slot is empty: HideLeftMsg activates it and ShowLeftMsg hides it.
    /// It starts the same QR scan as the other two QR buttons.
    /// </summary>
    private GameObject btnLeftQrCode;
    
    // 右边的数据
    private UISprite rightHeadIcon;
    private UISprite rightLevelIcon;
    private UILabel rightPlayerName;
    private UILabel rightLevelName;
    // top 的消息
    private GameObject rightTopMsg;
    private UILabel rightTopName;
    private UILabel rightTopHunli;
    // 取消右边的
    private GameObject btnRightCancel;
    private GameObject btnRightQrCode;
    
    // 切换 NFC 和 QrCode
    private GameObject btnChange;
    private UILabel lblChange;

    /// <summary>
    /// ShowConnectState activates exactly one of these three scan panels each time it runs: the
    /// plate panel in plate mode, otherwise the NFC or QR panel according to lastConnectType.
    /// </summary>
    private GameObject nfcObj;
    private GameObject qrCodeObj;
    private GameObject plateObj;
    private GameObject btnQrCode;

    /// <summary>
    /// UpdateViewByState activates at most one of these three panels for each play state, and hides
    /// all three in any other state, such as None while a request is pending.
    /// </summary>
    private GameObject connectObj;
    private GameObject vsObj;
    private GameObject selectValueObj;
    // 选择混力值
    private List<GameObject> btnSelectValues = new List<GameObject>();
    /// <summary>
    /// Parallel to btnSelectValues: index i in both lists belongs to the node Value_(i+1), and the
    /// index also fixes the amount, (i + 1) * 100, so index 0 is 100 and index 3 is 400.
    /// </summary>
    private List<UILabel> lblSelectValues = new List<UILabel>();
    
    // 结算
    private GameObject btnJiesuan;
    /// <summary>
    /// Its text and colours are rewritten by the SetBtnJiesuanEnabled countdown each time the VS
    /// state is entered.
    /// </summary>
    private UILabel lblJiesuan;

    private UILabel lblNfcTips;
    private UILabel lblqrcodeTips;
    private UILabel lblplateTips;

    private GameObject titleSp;
    #endregion
    
    /// <summary>
    /// Message names that ShowWindow registers and HideWindowDirectly removes. Every name here has
    /// a matching case in OnMessage, so any name added must also be handled there.
    /// </summary>
    private List<string> MessageList = new List<string>()
    {
        // nfc，扫描二维码
        "nfc_not_support",
        "nfc_not_open",
        "nfc_id_get",
        "qrcode_get",
        // 获取到蓝牙nfc
        "ble_nfc_id_get",
        // 蓝牙断开连接
        "plate_disconnect",
        // 从设置界面返回后NFC不可用
        "nfc_enter_setting_false"
    };
    
    public UIConnectVS()
    {
    }
    
    /// <summary>
    /// Sets the window ID and window data before the base initialisation, then caches every widget
    /// by its path under this window. The paths must match the prefab hierarchy exactly. Click
    /// handlers are attached only here, once per awake.
    /// </summary>
    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_ConnectVS;

        // Called before base.InitWindowOnAwake so the ID, show mode and type are already set when
        // the base initialisation runs.
        InitWindowData();
        base.InitWindowOnAwake();

        // close
        btnClose = GameUtility.FindDeepChild(gameObject, "BtnClose").gameObject;
        // 左边的数据
        leftHeadIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "LeftMsg/HeadMsgBg/HeadBg/HeadIcon");
        leftLevelIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "LeftMsg/HeadMsgBg/levelIcon");
        leftPlayerName = GameUtility.FindDeepChild<UILabel>(gameObject, "LeftMsg/HeadMsgBg/playerName");
        leftLevelName = GameUtility.FindDeepChild<UILabel>(gameObject, "LeftMsg/HeadMsgBg/levelName");
        
        leftTopMsg = GameUtility.FindDeepChild(gameObject, "LeftMsg/TopMsg/Msg").gameObject;
        leftTopName = GameUtility.FindDeepChild<UILabel>(gameObject, "LeftMsg/TopMsg/Msg/name");
        leftTopHunli = GameUtility.FindDeepChild<UILabel>(gameObject, "LeftMsg/TopMsg/Msg/hunli");
        // 左边取消
        btnLeftCancel = GameUtility.FindDeepChild(gameObject, "LeftMsg/btnLeftCancel").gameObject;
        btnLeftQrCode = GameUtility.FindDeepChild(gameObject, "LeftMsg/btnQrCode").gameObject;
        // 右边的数据
        rightHeadIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "RightMsg/HeadMsgBg/HeadBg/HeadIcon");
        rightLevelIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "RightMsg/HeadMsgBg/levelIcon");
        rightPlayerName = GameUtility.FindDeepChild<UILabel>(gameObject, "RightMsg/HeadMsgBg/playerName");
        rightLevelName = GameUtility.FindDeepChild<UILabel>(gameObject, "RightMsg/HeadMsgBg/levelName");
        
        rightTopMsg = GameUtility.FindDeepChild(gameObject, "RightMsg/TopMsg/Msg").gameObject;
        rightTopName = GameUtility.FindDeepChild<UILabel>(gameObject, "RightMsg/TopMsg/Msg/name");
        rightTopHunli = GameUtility.FindDeepChild<UILabel>(gameObject, "RightMsg/TopMsg/Msg/hunli");
        // 右边取消
        btnRightCancel = GameUtility.FindDeepChild(gameObject, "RightMsg/btnRightCancel").gameObject;
        btnRightQrCode = GameUtility.FindDeepChild(gameObject, "RightMsg/btnQrCode").gameObject;
        
        // connect
        connectObj = GameUtility.FindDeepChild(gameObject, "Connect").gameObject;
        
        // vs
        vsObj = GameUtility.FindDeepChild(gameObject, "VS").gameObject;
        
        // 设置数值
        selectValueObj = GameUtility.FindDeepChild(gameObject, "SelectValue").gameObject;

        btnChange = GameUtility.FindDeepChild(gameObject, "Connect/btnChange").gameObject;
        lblChange = GameUtility.FindDeepChild<UILabel>(gameObject, "Connect/btnChange/Label");
        nfcObj = GameUtility.FindDeepChild(gameObject, "Connect/ScanState/NFC").gameObject;
        qrCodeObj = GameUtility.FindDeepChild(gameObject, "Connect/ScanState/QRCode").gameObject;
        btnQrCode = GameUtility.FindDeepChild(gameObject, "Connect/ScanState/QRCode/btnqrcode").gameObject;
        plateObj = GameUtility.FindDeepChild(gameObject, "Connect/ScanState/Plate").gameObject;

        lblNfcTips = GameUtility.FindDeepChild<UILabel>(gameObject, "Connect/ScanState/NFC/nfcTips");
        lblqrcodeTips = GameUtility.FindDeepChild<UILabel>(gameObject, "Connect/ScanState/QRCode/qrcodeTips");
        lblplateTips = GameUtility.FindDeepChild<UILabel>(gameObject, "Connect/ScanState/Plate/plateTips");
        titleSp = GameUtility.FindDeepChild(gameObject, "titleSp").gameObject;
        
        // Builds list indices 0 to 3 for the nodes Value_1 to Value_4. All four buttons share
        // OnClickSelectValue, which finds its index by comparing the clicked object with this
        // list.
        for (int i = 1; i <= 4; i++)
        {
            GameObject btnSelectValue = GameUtility.FindDeepChild(gameObject, "SelectValue/Value_" + i + "/btn").gameObject;
            btnSelectValues.Add(btnSelectValue);

            lblSelectValues.Add(GameUtility.FindDeepChild<UILabel>(gameObject, "SelectValue/Value_" + i + "/valueBg/Label"));
            
            UIEventListener.Get(btnSelectValue).onClick = OnClickSelectValue;
        }
        
        // 结算
        btnJiesuan = GameUtility.FindDeepChild(gameObject, "VS/btnJiesuan").gameObject;
        lblJiesuan = GameUtility.FindDeepChild<UILabel>(gameObject, "VS/btnJiesuan/Label");
        
        UIEventListener.Get(btnClose).onClick = OnClickClose;
        UIEventListener.Get(btnChange).onClick = OnClickChange;
        UIEventListener.Get(btnLeftCancel).onClick = OnClickLeftCancel;
        UIEventListener.Get(btnRightCancel).onClick = OnClickRightCancel;
        UIEventListener.Get(btnJiesuan).onClick = OnClickJiesuan;
        // The central QR button and both side QR buttons share one handler, so a scan started from
        // either side fills whichever slot Get_Top_Info_Callback chooses, not the side that was
        // clicked.
        UIEventListener.Get(btnQrCode).onClick = OnClickQrCode;
        UIEventListener.Get(btnLeftQrCode).onClick = OnClickQrCode;
        UIEventListener.Get(btnRightQrCode).onClick = OnClickQrCode;
    }
    
    public override void InitWindowData()
    {
        base.InitWindowData();

        // HideOther is the show mode this window asks the UI manager to use.
        windowData.showMode = UIWindowShowMode.HideOther;
        windowData.windowType = UIWindowType.Normal;
    }

    public override void ShowWindow()
    {
        base.ShowWindow();

        // Clears any earlier registration of the same names first, pairing with the removal in
        // HideWindowDirectly, so showing the window again subscribes it once.
        RemoveMessage(this, MessageList);
        RegisterMessage(this, MessageList);
        ModelManager.Instance.ShowPedestal(1);
        ModelManager.Instance.SetVSCamera();
        UIManager.GetInstance().ShowBackgroundByType(BackgroundImgType.VS_BG);
        if (GameData.isUsePlate)
        {
            PlatformTools.StartBleWork();
        }

        // Forcing QrCode before UpdateViewByState makes ShowConnectState pick the QR panel instead
        // of starting an NFC scan on a device that reported no NFC support.
        if (!GameData.isSupportNfc)
        {
            GameData.playerData.lastConnectType = ConnectType.QrCode;
        }
        // The slot calls below run after this, and they set each side's cancel and QR buttons
        // again by whether that side currently holds data.
        UpdateViewByState();
        // 左右两边
        if (GameData.model1v1Data.leftMsg == null)
        {
            HideLeftMsg();
        }
        else
        {
            ShowLeftMsg();
        }

        if (GameData.model1v1Data.rightMsg == null)
        {
            HideRightMsg();
        }
        else
        {
            ShowRightMsg();
        }

        // Plate mode takes precedence over a coach login when choosing the title. With neither,
        // the title is hidden.
        if (GameData.isUsePlate)
        {
            titleSp.SetActive(true);
            GameUtility.FindDeepChild<UILabel>(titleSp, "text").text = OTManager.Get("title_mohuan_match");
        }
        else if (GameData.isCoachLogin)
        {
            titleSp.SetActive(true);
            GameUtility.FindDeepChild<UILabel>(titleSp, "text").text = OTManager.Get("title_coach_match");
        }
        else
        {
            titleSp.SetActive(false);
        }

        // Marks the start of the 1v1 level for analytics. OnClickClose reports the matching
        // failure when the player leaves.
        Umeng.GA.StartLevel("Level_1V1");
    }
    
    public override void HideWindowDirectly()
    {
        // Undoes what ShowWindow set up: the message subscriptions, pedestal and VS models,
        // background, protocol callbacks and NFC scanning. It also clears isReceiveBle, the flag
        // this window sets true whenever Bluetooth reads may be taken again.
        base.HideWindowDirectly();

        RemoveMessage(this, MessageList);
        ModelManager.Instance.HidePedestal();
        ModelManager.Instance.HideVSUI();
        UIManager.GetInstance().ShowBackgroundByType(BackgroundImgType.Main_BG);
        Message.RemoveProtocolCallback(MsgType.CG_GET_TOP_INFO, Get_Top_Info_Callback);
        Message.RemoveProtocolCallback(MsgType.CG_SET_1V1_RESULT, Set_1v1_Result_Callback);
        Message.RemoveProtocolCallback(MsgType.CG_SET_1V1_TOPS, Set_1v1_Tops_Callback);
        
        PlatformTools.StopNFCScan();
        GameData.isReceiveBle = false;
    }

    /// <summary>
    /// 根据状态刷新界面
    /// </summary>
    private void UpdateViewByState()
    {
        // Connect and Jiesuan share the scan panel and differ only in the cancel buttons and in
        // the tip texts chosen by ShowConnectState.
        if (GameData.playState == PlayState.Connect || GameData.playState == PlayState.Jiesuan)
        {
            connectObj.SetActive(true);
            vsObj.SetActive(false);
            selectValueObj.SetActive(false);
            
            // ShowConnectState also starts NFC scanning, or sets isReceiveBle in plate mode, so
            // entering either state restarts reading.
            ShowConnectState();
            // The cancel buttons are hidden in Jiesuan, so neither scanned top can be removed once
            // the match is being settled.
            if (GameData.playState == PlayState.Connect)
            {
                btnLeftCancel.SetActive(true);
                btnRightCancel.SetActive(true);
            }
            else
            {
                btnLeftCancel.SetActive(false);
                btnRightCancel.SetActive(false);
            }
        }
        else if (GameData.playState == PlayState.VS)
        {
            connectObj.SetActive(false);
            vsObj.SetActive(true);
            selectValueObj.SetActive(false);
            btnLeftCancel.SetActive(false);
            btnRightCancel.SetActive(false);
            
            // Resetting both tweens before PlayForward makes the intro animation replay from the
            // start each time the VS state is entered, not only the first time.
            GameUtility.FindDeepChild<TweenPosition>(vsObj, "vs_v").ResetToBeginning();
            GameUtility.FindDeepChild<TweenPosition>(vsObj, "vs_s").ResetToBeginning();
            
            GameUtility.FindDeepChild<TweenPosition>(vsObj, "vs_v").PlayForward();
            GameUtility.FindDeepChild<TweenPosition>(vsObj, "vs_s").PlayForward();
            
            SoundManager.instance.PlayingSound(SoundType.VS);
            ModelManager.Instance.AllVSTopStartAppear();
            
            // The settle button starts disabled, and the coroutine enables it after its countdown,
            // so the result cannot be requested at the moment the match begins.
            btnJiesuan.GetComponent<UIButton>().isEnabled = false;
            StartCoroutine("SetBtnJiesuanEnabled");
        }
        else if (GameData.playState == PlayState.SelectValue)
        {
            connectObj.SetActive(false);
            vsObj.SetActive(false);
            selectValueObj.SetActive(true);
            btnLeftCancel.SetActive(true);
            btnRightCancel.SetActive(true);
            
            SetSelectValuesColor();
        }
        else
        {
            connectObj.SetActive(false);
            vsObj.SetActive(false);
            selectValueObj.SetActive(false);
        }
    }
    
    /// <summary>
    /// Counts down from 5. The label shows "(5s)", then waits one second, and so on down to "(1s)",
    /// which is followed by a last one-second wait. About five seconds pass before the plain label,
    /// the enabled colours and isEnabled = true are applied.
    /// </summary>
    System.Collections.IEnumerator SetBtnJiesuanEnabled()
    {
        int curTime = 5;
        // Dimmed grey text and outline colours while the button is disabled.
        lblJiesuan.color = new Color(192 / 255.0f, 192 / 255.0f, 192 / 255.0f);
        lblJiesuan.effectColor = new Color(58 / 255.0f, 58 / 255.0f, 58 / 255.0f);
        while (curTime > 0)
        {
            lblJiesuan.text = OTManager.Get("btn_jiesuan") + "(" + curTime + "s)";
            curTime--;
            yield return new WaitForSeconds(1f);
            
        }

        // Restores the enabled text and outline colours together with the untimed label.
        lblJiesuan.color = new Color(0 / 255.0f, 255 / 255.0f, 246 / 255.0f);
        lblJiesuan.effectColor = new Color(7 / 255.0f, 76 / 255.0f, 88 / 255.0f);
        lblJiesuan.text = OTManager.Get("btn_jiesuan");
        btnJiesuan.GetComponent<UIButton>().isEnabled = true;
    }
    
    /// <summary>
    /// 协议回调
    /// </summary>
    public void Get_Top_Info_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        // Only the OK branch inspects the response. TimeDelay shows the delay indicator, TimeOut
        // asks whether to resend, and any other code just resumes reading for the next top.
        if (timeCode == TimeCode.OK)
        {
            UIManager.GetInstance().HideNetDelay();
            if (response != null)
            {
                int err_code = response["err_code"].AsInt();
                if (err_code == 0)
                {
                    // Fills the first empty slot, left before right. For example, if left is empty
                    // and right holds top_id 7, a response with top_id 7 shows tips_top_exist. A
                    // response with top_id 9 and the same char_name as the right side shows the
                    // same-account tip. Any other response with top_id 9 is stored on the left.
                    if (GameData.model1v1Data.leftMsg == null)
                    {
                        if (GameData.model1v1Data.rightMsg == null)
                        {
                            GameData.model1v1Data.leftMsg = response;
                            ShowLeftMsg();
                        }
                        else if (GameData.model1v1Data.rightMsg["top_id"].AsInt() != response["top_id"].AsInt())
                        {
                            // The same-account check applies only when both entries carry a
                            // char_name. If either name is null, two different tops can be paired.
                            if (GameData.model1v1Data.rightMsg["char_name"] != null && response["char_name"] != null &&
                                GameData.model1v1Data.rightMsg["char_name"].AsString() == response["char_name"].AsString())
                            {
                                UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_same_account_can_not_pk"));
                            }
                            else
                            {
                                GameData.model1v1Data.leftMsg = response;
                                ShowLeftMsg();
                            }
                        }
                        else
                        {
                            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_exist"));
                        }
                    }
                    else if (GameData.model1v1Data.rightMsg == null)
                    {
                        if (GameData.model1v1Data.leftMsg["top_id"].AsInt() != response["top_id"].AsInt())
                        {
                            if (GameData.model1v1Data.leftMsg["char_name"] != null && response["char_name"] != null &&
                                GameData.model1v1Data.leftMsg["char_name"].AsString() == response["char_name"].AsString())
                            {
                                UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_same_account_can_not_pk"));
                            }
                            else
                            {
                                GameData.model1v1Data.rightMsg = response;
                                ShowRightMsg();
                            }
                        }
                        else
                        {
                            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_exist"));
                        }
                    }

                    // Both slots filled moves straight to amount selection. Otherwise reading is
                    // resumed so the next top can be scanned.
                    if (GameData.model1v1Data.leftMsg != null && GameData.model1v1Data.rightMsg != null)
                    {
                        GameData.playState = PlayState.SelectValue;
                        UpdateViewByState();
                    }
                    else
                    {
                        if (!GameData.isUsePlate)
                        {
                            if (GameData.playerData.lastConnectType == ConnectType.NFC)
                            {
                                // NFC scanning restarts after half a second through
                                // DelayStartNFCScan. In QR mode nothing restarts, and the player
                                // presses a QR button again.
                                Invoke("DelayStartNFCScan", 0.5f);
                            }
                        }

                        if (GameData.isUsePlate)
                        {
                            // Re-enables Bluetooth reads that the ble_nfc_id_get case turned off
                            // before sending the request.
                            GameData.isReceiveBle = true;
                        }
                    }
                }
                else
                {
                    // A non-zero err_code shows the tip and resumes reading in the same way as a
                    // successful lookup that leaves a slot empty.
                    UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_nonexistence"));
                    
                    if (!GameData.isUsePlate)
                    {
                        if (GameData.playerData.lastConnectType == ConnectType.NFC)
                        {
                            Invoke("DelayStartNFCScan", 0.5f);
                        }
                    }

                    if (GameData.isUsePlate)
                    {
                        GameData.isReceiveBle = true;
                    }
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
            // On TimeOut the confirm button resends the original request with this same callback.
            // The cancel button resumes reading at once, without the half-second delay used after
            // a reply.
            UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_is_connect_again"),
                delegate(GameObject go)
                {
                    Message.Send(MsgType.CG_GET_TOP_INFO, request, Get_Top_Info_Callback);
                    UIManager.GetInstance().CloseMessageBox();
                },
                delegate(GameObject go)
                {
                    if (!GameData.isUsePlate)
                    {
                        if (GameData.playerData.lastConnectType == ConnectType.NFC)
                        {
                            PlatformTools.StartNFCScan();
                        }
                    }
                    if (GameData.isUsePlate)
                    {
                        GameData.isReceiveBle = true;
                    }
                    UIManager.GetInstance().CloseMessageBox();
                });
        }
        else
        {
            // Any other time code resumes reading silently, without a tip or a resend.
            if (!GameData.isUsePlate)
            {
                if (GameData.playerData.lastConnectType == ConnectType.NFC)
                {
                    PlatformTools.StartNFCScan();
                }
            }
            if (GameData.isUsePlate)
            {
                GameData.isReceiveBle = true;
            }
        }
    }

    /// <summary>
    /// Kept as a named method because Invoke calls methods by their name.
    /// </summary>
    void DelayStartNFCScan()
    {
        PlatformTools.StartNFCScan();
    }
    
    /// <summary>
    /// 关闭
    /// </summary>
    private void OnClickClose(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // Clears both slots and returns the state to None before opening the model selection
        // window, so a later visit starts again from an empty screen.
        GameData.model1v1Data.ResetData();
        GameData.playState = PlayState.None;
        Umeng.GA.FailLevel("Level_1V1");
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_SelectModel);
    }

    /// <summary>
    /// 切换connect
    /// </summary>
    private void OnClickChange(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // Toggles between NFC and QrCode, and any other value becomes NFC. ShowConnectState then
        // swaps the panels and, for NFC, starts scanning.
        if (GameData.playerData.lastConnectType == ConnectType.NFC)
        {
            GameData.playerData.lastConnectType = ConnectType.QrCode;
        }
        else
        {
            GameData.playerData.lastConnectType = ConnectType.NFC;
        }
        ShowConnectState();
    }
    
    /// <summary>
    /// 取消左边扫描到的数据
    /// </summary>
    private void OnClickLeftCancel(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // The slot is cleared before the state check. Leaving SelectValue returns to Connect so a
        // new top can be scanned. In Connect only the side panel and its model are reset.
        GameData.model1v1Data.leftMsg = null;
        if (GameData.playState == PlayState.SelectValue)
        {
            GameData.playState = PlayState.Connect;
            UpdateViewByState();
        }
        
        HideLeftMsg();
    }
    
    /// <summary>
    /// 取消右边扫描到的数据
    /// </summary>
    private void OnClickRightCancel(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        GameData.model1v1Data.rightMsg = null;
        if (GameData.playState == PlayState.SelectValue)
        {
            GameData.playState = PlayState.Connect;
            UpdateViewByState();
        }
        
        HideRightMsg();
    }
    
    /// <summary>
    /// 选择混力值
    /// </summary>
    private void OnClickSelectValue(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // Finds the clicked button's index. For example, the third button gives i = 2, so
        // selectHunli becomes (2 + 1) * 100 = 300.
        for (int i = 0; i < btnSelectValues.Count; i++)
        {
            if (btnSelectValues[i] == go)
            {
                GameData.model1v1Data.selectHunli = (i+1) * 100;

                // The request is built only when IsBothTopHunliEnough accepts the amount. A coach
                // login adds the coach account, and other logins send an empty string in that
                // field.
                if (GameData.model1v1Data.IsBothTopHunliEnough(GameData.model1v1Data.selectHunli))
                {
                    SpObject request = null;
                    if (GameData.isCoachLogin)
                    {
                        request = new SpObject(SpObject.ArgType.Table, "top_id1", GameData.model1v1Data.leftMsg["top_id"].AsInt(), "top_id2", GameData.model1v1Data.rightMsg["top_id"].AsInt(), "hunli", GameData.model1v1Data.selectHunli, "coach_account", GameData.playerData.account);
                    }
                    else
                    {
                        request = new SpObject(SpObject.ArgType.Table, "top_id1", GameData.model1v1Data.leftMsg["top_id"].AsInt(), "top_id2", GameData.model1v1Data.rightMsg["top_id"].AsInt(), "hunli", GameData.model1v1Data.selectHunli, "coach_account", string.Empty);
                    }
                    // Setting the state to None hides every panel while the request is pending.
                    // Set_1v1_Tops_Callback later moves on to VS, or back to SelectValue.
                    GameData.playState = PlayState.None;
                    UpdateViewByState();
                    Message.Send(MsgType.CG_SET_1V1_TOPS, request, Set_1v1_Tops_Callback);
                }
                else
                {
                    UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_hunli_not_enough"));
                }
                break;
            }
        }
    }
    
    /// <summary>
    /// 结算
    /// </summary>
    private void OnClickJiesuan(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // Entering Jiesuan shows the scan panel again with the winner tips, hides the cancel
        // buttons and restarts reading. The next scanned top is then treated as the winner in
        // OnMessage.
        GameData.playState = PlayState.Jiesuan;
        UpdateViewByState();
    }
    
    /// <summary>
    /// 协议回调
    /// </summary>
    public void Set_1v1_Tops_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        // Any failure, whether a non-zero err_code, a TimeOut or an unlisted code, returns to
        // SelectValue so an amount can be chosen again. TimeDelay leaves the state at None and
        // only shows the delay indicator.
        if (timeCode == TimeCode.OK)
        {
            UIManager.GetInstance().HideNetDelay();
            if (response != null)
            {
                int err_code = response["err_code"].AsInt();
                if (err_code == 0)
                {
                    // pk_key is stored for the CG_SET_1V1_RESULT requests that OnMessage sends
                    // once the winner is scanned.
                    GameData.model1v1Data.pk_key = response["pk_key"].AsString();
                    GameData.playState = PlayState.VS;
                    UpdateViewByState();
                }
                else
                {
                    GameData.playState = PlayState.SelectValue;
                    UpdateViewByState();
                }
            }
        }
        else if (timeCode == TimeCode.TimeOut)
        {
            UIManager.GetInstance().HideNetDelay();
            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_network_not_good"));
            GameData.playState = PlayState.SelectValue;
            UpdateViewByState();
        }
        else if (timeCode == TimeCode.TimeDelay)
        {
            UIManager.GetInstance().ShowNetDelay();
        }
        else
        {
            GameData.playState = PlayState.SelectValue;
            UpdateViewByState();
        }
    }
    
    /// <summary>
    /// A success stores the result and opens the result window. A failure or a non-zero err_code
    /// keeps the Jiesuan state and starts reading again, so the winner can be scanned once more.
    /// </summary>
    public void Set_1v1_Result_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.OK)
        {
            UIManager.GetInstance().HideNetDelay();
            if (response != null)
            {
                int err_code = response["err_code"].AsInt();
                if (err_code == 0)
                {
                    GameData.model1v1Data.resultMsg = response;
                    // The state goes to None before the result window opens, so all three panels
                    // are hidden behind it.
                    GameData.playState = PlayState.None;
                    UpdateViewByState();

                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Result);
                }
                else
                {
                    // In plate mode Bluetooth reads are re-enabled. With NFC the scan restarts. In
                    // QR mode nothing restarts, and the player presses a QR button again.
                    if (GameData.isUsePlate)
                    {
                        GameData.isReceiveBle = true;
                    }
                    else
                    {
                        if (GameData.playerData.lastConnectType == ConnectType.NFC)
                        {
                            PlatformTools.StartNFCScan();
                        }
                    }
                }
            }
        }
        else if (timeCode == TimeCode.TimeOut)
        {
            UIManager.GetInstance().HideNetDelay();
            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_network_not_good"));
            if (GameData.isUsePlate)
            {
                GameData.isReceiveBle = true;
            }
            else
            {
                if (GameData.playerData.lastConnectType == ConnectType.NFC)
                {
                    PlatformTools.StartNFCScan();
                }
            }
        }
        else if (timeCode == TimeCode.TimeDelay)
        {
            // Only shows the delay indicator. The state and the reading mode stay as they were
            // while the reply is still expected.
            UIManager.GetInstance().ShowNetDelay();
        }
        else
        {
            if (GameData.isUsePlate)
            {
                GameData.isReceiveBle = true;
            }
            else
            {
                if (GameData.playerData.lastConnectType == ConnectType.NFC)
                {
                    PlatformTools.StartNFCScan();
                }
            }
        }
    }
    

    /// <summary>
    /// 隐藏左边的对战消息
    /// </summary>
    private void HideLeftMsg()
    {
        // 左边的数据
        leftHeadIcon.spriteName = string.Empty;
        leftPlayerName.text = string.Empty;
        leftLevelIcon.spriteName = string.Empty;
        leftLevelName.text = string.Empty;
        
        // Hiding the top panel and cancel button and showing the QR button lets the empty slot be
        // filled again. The model at VS_1V1_POS_1 is removed as well.
        leftTopMsg.SetActive(false);
        btnLeftCancel.SetActive(false);
        btnLeftQrCode.SetActive(true);

        ModelManager.Instance.HideVSUI(TopVSPosition.VS_1V1_POS_1);
    }
    
    /// <summary>
    /// 隐藏右边边的对战消息
    /// </summary>
    private void HideRightMsg()
    {
        // 右边的数据
        rightHeadIcon.spriteName = string.Empty;
        rightPlayerName.text = string.Empty;
        rightLevelIcon.spriteName = string.Empty;
        rightLevelName.text = string.Empty;
        
        rightTopMsg.SetActive(false);
        btnRightCancel.SetActive(false);
        btnRightQrCode.SetActive(true);
        
        ModelManager.Instance.HideVSUI(TopVSPosition.VS_1V1_POS_2);
    }

    /// <summary>
    /// 显示左边的对战消息
    /// </summary>
    private void ShowLeftMsg()
    {
        // The panel and buttons switch before the null check, so a null leftMsg changes only the
        // buttons and leaves the texts and model untouched.
        leftTopMsg.SetActive(true);
        btnLeftCancel.SetActive(true);
        btnLeftQrCode.SetActive(false);
        if (GameData.model1v1Data.leftMsg != null)
        {
            // A null char_name leaves the player fields blank, while the top name, its hunli value
            // and its model are still shown.
            if (GameData.model1v1Data.leftMsg["char_name"] != null)
            {
                leftPlayerName.text = GameData.model1v1Data.leftMsg["char_name"].AsString();
                // Sprite names are built by concatenation. For example, char_icon 3 gives
                // "X_touxiang3", and the level computed from char_exp is appended to "huizhang_".
                leftHeadIcon.spriteName = "X_touxiang" + GameData.model1v1Data.leftMsg["char_icon"].AsInt();
                leftLevelIcon.spriteName = "huizhang_" + ConfigData.instance.gradeConfig.GetGradeLevelByExp(GameData.model1v1Data.leftMsg["char_exp"].AsInt());
                leftLevelName.text = ConfigData.instance.gradeConfig.GetGradeNameByExp(GameData.model1v1Data.leftMsg["char_exp"].AsInt());
            }
            else
            {
                leftHeadIcon.spriteName = string.Empty;
                leftPlayerName.text = string.Empty;
                leftLevelIcon.spriteName = string.Empty;
                leftLevelName.text = string.Empty;
            }
            leftTopName.text = GameData.model1v1Data.leftMsg["top_name"].AsString();
            leftTopHunli.text = GameData.model1v1Data.leftMsg["top_hunli"].AsInt().ToString();
            ModelManager.Instance.ShowVSUI(TopData.GetTopDataByTopInfo(GameData.model1v1Data.leftMsg), TopVSPosition.VS_1V1_POS_1);
        }
    }
    
    /// <summary>
    /// 显示右边的对战消息
    /// </summary>
    private void ShowRightMsg()
    {
        // Mirrors ShowLeftMsg with the right-hand widgets, rightMsg and the model position
        // VS_1V1_POS_2.
        rightTopMsg.SetActive(true);
        btnRightCancel.SetActive(true);
        btnRightQrCode.SetActive(false);
        if (GameData.model1v1Data.rightMsg != null)
        {
            if (GameData.model1v1Data.rightMsg["char_name"] != null)
            {
                rightPlayerName.text = GameData.model1v1Data.rightMsg["char_name"].AsString();
                rightHeadIcon.spriteName = "X_touxiang" + GameData.model1v1Data.rightMsg["char_icon"].AsInt();
                rightLevelIcon.spriteName = "huizhang_" + ConfigData.instance.gradeConfig.GetGradeLevelByExp(GameData.model1v1Data.rightMsg["char_exp"].AsInt());
                rightLevelName.text = ConfigData.instance.gradeConfig.GetGradeNameByExp(GameData.model1v1Data.rightMsg["char_exp"].AsInt());
            }
            else
            {
                rightHeadIcon.spriteName = string.Empty;
                rightPlayerName.text = string.Empty;
                rightLevelIcon.spriteName = string.Empty;
                rightLevelName.text = string.Empty;
            }
            rightTopName.text = GameData.model1v1Data.rightMsg["top_name"].AsString();
            rightTopHunli.text = GameData.model1v1Data.rightMsg["top_hunli"].AsInt().ToString();
            ModelManager.Instance.ShowVSUI(TopData.GetTopDataByTopInfo(GameData.model1v1Data.rightMsg), TopVSPosition.VS_1V1_POS_2);
        }
    }

    private void ShowConnectState()
    {
        // Plate mode hides the switch button, because reading happens only over Bluetooth, and it
        // sets isReceiveBle so plate reads are taken.
        if (GameData.isUsePlate)
        {
            nfcObj.SetActive(false);
            qrCodeObj.SetActive(false);
            plateObj.SetActive(true);
            btnChange.SetActive(false);
            GameData.isReceiveBle = true;
            if (GameData.playState == PlayState.Connect)
            {
                lblplateTips.text = OTManager.Get("tips_plate_connect_top");
            }
            else if (GameData.playState == PlayState.Jiesuan)
            {
                lblplateTips.text = OTManager.Get("tips_plate_connect_win_top");
            }
        }
        else
        {
            plateObj.SetActive(false);

            // The NFC branch starts a scan each time it runs, so calling this method is also how
            // NFC reading is restarted.
            if (GameData.playerData.lastConnectType == ConnectType.NFC)
            {
                btnChange.SetActive(true);
                lblChange.text = OTManager.Get("btn_change_qrcode");
                nfcObj.SetActive(true);
                qrCodeObj.SetActive(false);
                PlatformTools.StartNFCScan();
                if (GameData.playState == PlayState.Connect)
                {
                    lblNfcTips.text = OTManager.Get("tips_nfc_connect_top");;
                }
                else if (GameData.playState == PlayState.Jiesuan)
                {
                    lblNfcTips.text = OTManager.Get("tips_nfc_connect_win_top");
                }
            }
            else if (GameData.playerData.lastConnectType == ConnectType.QrCode)
            {
                // Without NFC support the switch button is hidden, so QR stays the only choice.
                if (GameData.isSupportNfc)
                {
                    btnChange.SetActive(true);
                }
                else
                {
                    btnChange.SetActive(false);
                }
                lblChange.text = OTManager.Get("btn_change_nfc");
                nfcObj.SetActive(false);
                qrCodeObj.SetActive(true);
                if (GameData.playState == PlayState.Connect)
                {
                    lblqrcodeTips.text = OTManager.Get("tips_qrcode_scan_top");;
                }
                else if (GameData.playState == PlayState.Jiesuan)
                {
                    lblqrcodeTips.text = OTManager.Get("tips_qrcode_scan_win_top");;
                }
            }
            else
            {
                // Any other connect type falls back to the NFC panel and starts scanning, but
                // leaves the tip text as it was.
                btnChange.SetActive(true);
                lblChange.text = OTManager.Get("btn_change_qrcode");
                nfcObj.SetActive(true);
                qrCodeObj.SetActive(false);
                PlatformTools.StartNFCScan();
            }
        }
    }
    
    /// <summary>
    /// NFC, QR and Bluetooth ids take the same path by state. In Connect they request top info, and
    /// in Jiesuan they resolve the winner and send the result. In any other state an id is ignored.
    /// </summary>
    public override void OnMessage(IMessage message)
    {
        string name = message.Name;
        switch (name)
        {
            case "nfc_not_support":
                // isSupportNfc stays false afterwards, so later ShowWindow calls force QR mode as
                // well.
                GameData.isSupportNfc = false;
                GameData.playerData.lastConnectType = ConnectType.QrCode;
                ShowConnectState();
                break;
            case "nfc_not_open":
                Debug.Log("NFC_not_open connectvs");
                break;
            case "nfc_id_get":
                GameData.playerData.lastConnectType = ConnectType.NFC;
                string nfcId = (string)message.Body;
                if (GameData.playState == PlayState.Connect)
                {
                    // NFC and Bluetooth ids are sent with type 1, and QR codes with type 2.
                    SpObject nfcRequest = new SpObject(SpObject.ArgType.Table, "type", 1, "id", nfcId);
                    Message.Send(MsgType.CG_GET_TOP_INFO, nfcRequest, Get_Top_Info_Callback);
                }
                else if (GameData.playState == PlayState.Jiesuan)
                {
                    // A win_top_id of 0 means the scanned id did not resolve to a top through
                    // GetTopIdByNFCIdOrQrCode. A tip is shown, and NFC scanning restarts so the
                    // winner can be scanned again.
                    GameData.model1v1Data.win_top_id = GameData.model1v1Data.GetTopIdByNFCIdOrQrCode(nfcId);
                    if (GameData.model1v1Data.win_top_id != 0)
                    {
                        SpObject nfcRequest = new SpObject(SpObject.ArgType.Table, "top_id", GameData.model1v1Data.win_top_id, "pk_key", GameData.model1v1Data.pk_key);
                        Message.Send(MsgType.CG_SET_1V1_RESULT, nfcRequest, Set_1v1_Result_Callback);
                    }
                    else
                    {
                        UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_in_the_field"));
                        PlatformTools.StartNFCScan();
                    }
                }
                break;
            case "qrcode_get":
                GameData.playerData.lastConnectType = ConnectType.QrCode;
                string qrCodeId = (string)message.Body;
                if (GameData.playState == PlayState.Connect)
                {
                    SpObject qrCodeRequest = new SpObject(SpObject.ArgType.Table, "type", 2, "id", qrCodeId);
                    Message.Send(MsgType.CG_GET_TOP_INFO, qrCodeRequest, Get_Top_Info_Callback);
                }
                else if (GameData.playState == PlayState.Jiesuan)
                {
                    GameData.model1v1Data.win_top_id = GameData.model1v1Data.GetTopIdByNFCIdOrQrCode(qrCodeId);
                    if (GameData.model1v1Data.win_top_id != 0)
                    {
                        SpObject qrCodeRequest = new SpObject(SpObject.ArgType.Table, "top_id", GameData.model1v1Data.win_top_id, "pk_key", GameData.model1v1Data.pk_key);
                        Message.Send(MsgType.CG_SET_1V1_RESULT, qrCodeRequest, Set_1v1_Result_Callback);
                    }
                    else
                    {
                        // Unlike the NFC case, no scan restarts here. A QR button must be pressed
                        // again.
                        UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_in_the_field"));
                    }
                }
                break;
            case "ble_nfc_id_get":
                string nfc = (string)message.Body;
                if (GameData.playState == PlayState.Connect)
                {
                    // Bluetooth reads are turned off before each request. The callback paths that
                    // need another read set isReceiveBle back to true.
                    GameData.isReceiveBle = false;
                    SpObject bleRequest = new SpObject(SpObject.ArgType.Table, "type", 1, "id", nfc);
                    Message.Send(MsgType.CG_GET_TOP_INFO, bleRequest, Get_Top_Info_Callback);
                }
                else if (GameData.playState == PlayState.Jiesuan)
                {
                    GameData.model1v1Data.win_top_id = GameData.model1v1Data.GetTopIdByNFCIdOrQrCode(nfc);
                    if (GameData.model1v1Data.win_top_id != 0)
                    {
                        GameData.isReceiveBle = false;
                        SpObject bleRequest = new SpObject(SpObject.ArgType.Table, "top_id", GameData.model1v1Data.win_top_id, "pk_key", GameData.model1v1Data.pk_key);
                        Message.Send(MsgType.CG_SET_1V1_RESULT, bleRequest, Set_1v1_Result_Callback);
                    }
                    else
                    {
                        UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_in_the_field"));
                    }
                }
                break;
            case "plate_disconnect":
                // Losing the plate resets the match, leaves plate mode and returns to the coach or
                // player main window. Confirming the message box then opens the arena window.
                GameData.model1v1Data.ResetData();
                GameData.playState = PlayState.None;
                GameData.isUsePlate = false;
                if (GameData.isCoachLogin)
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_MainCoach);
                }
                else
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Main);
                }
                UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_plate_disconnect"),
                    delegate(GameObject go)
                    {
                        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Arena);
                        UIManager.GetInstance().CloseMessageBox();
                    },
                    delegate(GameObject go)
                    {
                        UIManager.GetInstance().CloseMessageBox();
                    });
                break;
            case "nfc_enter_setting_false":
                // Falls back to QR mode when NFC is unusable after returning from the settings
                // screen, but unlike nfc_not_support it leaves isSupportNfc unchanged.
                GameData.playerData.lastConnectType = ConnectType.QrCode;
                ShowConnectState();
                break;
        }
    }
    
    /// <summary>
    /// Colours each amount label with the same (i + 1) * 100 check that OnClickSelectValue uses:
    /// the yellow-ish colour when IsBothTopHunliEnough accepts the amount, dark red otherwise.
    /// </summary>
    private void SetSelectValuesColor()
    {
        for (int i = 0; i < lblSelectValues.Count; i++)
        {
            if (GameData.model1v1Data.IsBothTopHunliEnough((i + 1) * 100))
            {
                lblSelectValues[i].color = new Color(1, 240 / 255.0f, 0);
            }
            else
            {
                lblSelectValues[i].color = new Color(172 / 255.0f, 12 / 255.0f, 12 / 255.0f);
            }
        }
    }
    
    private void OnApplicationFocus(bool focusStatus)
    {
        // On regaining focus, NFC scanning restarts only while reading is expected: in Connect or
        // Jiesuan, outside plate mode, with isUseNFC set and NFC chosen.
        if (focusStatus)
        {
            if (GameData.playState == PlayState.Connect || GameData.playState == PlayState.Jiesuan)
            {
                if (!GameData.isUsePlate)
                {
                    if (InternalMsgManager.instance.isUseNFC)
                    {
                        if (GameData.playerData.lastConnectType == ConnectType.NFC)
                        {
                            PlatformTools.StartNFCScan();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 二维码打开时效果
    /// </summary>
    /// <param name="go"></param>
    private void OnClickQrCode(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // Starts the platform QR scanner. This window acts on a code only once a qrcode_get
        // message reaches OnMessage.
        PlatformTools.StartQRCodeScan();
    }
}
