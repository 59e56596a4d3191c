/*
 * Runs one team table from seating to result, with the window subclass choosing the table's size,
 * protocols and data model through the virtual members. Scans reach OnMessage as messages, go
 * through OnTopScanned and become either a top-info request while seating or a result request
 * while settling. The reply callbacks move GameData.playState through Connect, SelectValue, VS and
 * Jiesuan, and UpdateViewByState redraws the panels from that shared state after each move. Both
 * the scan source and the next scan are rearmed after every reply, so a failed request leaves the
 * table waiting for another scan.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The team 2V2 table, opened by UISelectModel: each side is one player's 2 tops, seated
/// through modelPer2v2Data.AddTopInfo (the left side fills first). It follows UIConnectVS2V2: scan
/// by NFC, QR code or plate, choose the stake, count down, settle by scanning any top of the
/// winning side, on the 2V2 protocols. A seated top is not removed (the model has no delete):
/// leaving starts again. UIConnectPer3V3 is the same table with 3 tops a side.
/// </summary>
public class UIConnectPer2V2 : UIBaseWindow
{
    GameObject btnClose;
    /// <summary>
    /// One info item per seat, in slot order, so slot n from AddTopInfo is shown by item n-1.
    /// </summary>
    List<PlayerInfoItem> playerInfoList = new List<PlayerInfoItem>();

    GameObject btnChange;
    UILabel lblChange;
    GameObject nfcObj;
    GameObject qrCodeObj;
    GameObject plateObj;
    GameObject btnQrCode;

    GameObject connectObj;
    GameObject vsObj;
    GameObject selectValueObj;
    /// <summary>
    /// The four stake buttons; a button's index i stands for a stake of (i + 1) * 100, so the third
    /// button is 300.
    /// </summary>
    List<GameObject> btnSelectValues = new List<GameObject>();
    List<UILabel> lblSelectValues = new List<UILabel>();
    GameObject btnJiesuan;
    UILabel lblJiesuan;

    UILabel lblNfcTips;
    UILabel lblqrcodeTips;
    UILabel lblplateTips;

    GameObject titleSp;

    /// <summary>
    /// The names OnMessage handles; ShowWindow registers them and HideWindowDirectly removes them,
    /// so the table hears scans only while shown.
    /// </summary>
    List<string> MessageList = new List<string>() { "nfc_not_support", "nfc_not_open", "nfc_id_get", "qrcode_get", "ble_nfc_id_get",
        "plate_disconnect", "nfc_enter_setting_false" };

    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_ConnectPer2V2;
        InitWindowData();
        base.InitWindowOnAwake();

        btnClose = GameUtility.FindDeepChild(gameObject, "BtnClose").gameObject;
        // seats is virtual, so a subclass with 6 seats finds PlayerInfo_1 to PlayerInfo_6 here
        // even though this runs in the base method.
        for (int i = 1; i <= seats; i++)
        {
            playerInfoList.Add(GameUtility.FindDeepChild<PlayerInfoItem>(gameObject, "PlayerInfoList/PlayerInfo_" + i));
        }

        connectObj = GameUtility.FindDeepChild(gameObject, "Connect").gameObject;
        vsObj = GameUtility.FindDeepChild(gameObject, "VS").gameObject;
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

        for (int i = 1; i <= 4; i++)
        {
            GameObject btnSelect = GameUtility.FindDeepChild(gameObject, "SelectValue/Value_" + i + "/btn").gameObject;
            btnSelectValues.Add(btnSelect);
            lblSelectValues.Add(GameUtility.FindDeepChild<UILabel>(gameObject, "SelectValue/Value_" + i + "/valueBg/Label"));
            UIEventListener.Get(btnSelect).onClick = OnClickSelectValue;
        }

        btnJiesuan = GameUtility.FindDeepChild(gameObject, "VS/btnJiesuan").gameObject;
        lblJiesuan = GameUtility.FindDeepChild<UILabel>(gameObject, "VS/btnJiesuan/Label");

        UIEventListener.Get(btnClose).onClick = OnClickClose;
        UIEventListener.Get(btnChange).onClick = OnClickChange;
        UIEventListener.Get(btnJiesuan).onClick = OnClickJiesuan;
        // The QR button starts a camera scan; its result comes back as the qrcode_get message.
        UIEventListener.Get(btnQrCode).onClick = delegate (GameObject go)
        {
            SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
            PlatformTools.StartQRCodeScan();
        };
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

        // Clears any earlier registration of the same names before registering them again.
        RemoveMessage(this, MessageList);
        RegisterMessage(this, MessageList);

        // Half the seats is the pedestals a side: 2 here, 3 on the 3V3 table.
        ModelManager.Instance.ShowPedestal(seats / 2);
        ModelManager.Instance.SetVSCamera();
        UIManager.GetInstance().ShowBackgroundByType(BackgroundImgType.VS_BG);

        if (GameData.isUsePlate)
        {
            PlatformTools.StartBleWork();
        }
        // Without NFC the table starts on QR code, so ShowConnectState never opens the NFC panel
        // on such a device.
        if (!GameData.isSupportNfc)
        {
            GameData.playerData.lastConnectType = ConnectType.QrCode;
        }

        // The panels follow GameData.playState as the opening window left it; this method does not
        // set the state itself.
        UpdateViewByState();

        // Seats start empty on each show; the items are filled only from Get_Top_Info_Callback.
        for (int i = 0; i < playerInfoList.Count; i++)
        {
            playerInfoList[i].HidePlayerInfo();
        }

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

        Umeng.GA.StartLevel(level);
    }

    public override void HideWindowDirectly()
    {
        base.HideWindowDirectly();

        RemoveMessage(this, MessageList);

        // Dropping the protocol callbacks below keeps a reply that arrives after hiding from
        // redrawing or moving the state of a hidden table.
        ModelManager.Instance.HidePedestal();
        ModelManager.Instance.HideVSUI();
        UIManager.GetInstance().ShowBackgroundByType(BackgroundImgType.Main_BG);

        Message.RemoveProtocolCallback(MsgType.CG_GET_TOP_INFO, Get_Top_Info_Callback);
        Message.RemoveProtocolCallback(setTopsProto, Set_Tops_Callback);
        Message.RemoveProtocolCallback(setResultProto, Set_Result_Callback);

        PlatformTools.StopNFCScan();
        // Stops taking plate reads once the table is gone.
        GameData.isReceiveBle = false;
    }

    // The table's size, protocols and model: the team 3V3 table changes these.
    protected virtual int seats { get { return 4; } }
    /// <summary>
    /// Added to a slot to get the seat: slot 1 + 1 = 2 (VS_2V2_POS_1) up to slot 4 + 1 = 5.
    /// </summary>
    protected virtual int seatOffset { get { return 1; } }
    protected virtual PlayerInfoItemType itemType { get { return PlayerInfoItemType.VS_2v2; } }
    protected virtual string level { get { return "Level_Per2V2"; } }
    protected virtual string setTopsProto { get { return MsgType.CG_SET_2V2_TOPS; } }
    protected virtual string setResultProto { get { return MsgType.CG_SET_2V2_RESULT; } }
    protected virtual WindowID resultWindow { get { return WindowID.WindowID_ResultPer2V2; } }
    /// <summary>
    /// The stake and the match key live in the model, so the result window reads the same values
    /// the table set.
    /// </summary>
    protected virtual int selectHunli { get { return GameData.modelPer2v2Data.selectHunli; } set { GameData.modelPer2v2Data.selectHunli = value; } }
    protected virtual string pk_key { get { return GameData.modelPer2v2Data.pk_key; } set { GameData.modelPer2v2Data.pk_key = value; } }
    protected virtual void ResetModel() { GameData.modelPer2v2Data.ResetData(); }
    protected virtual int AddTopInfo(SpObject info) { return GameData.modelPer2v2Data.AddTopInfo(info); }
    protected virtual bool IsPlayerFull() { return GameData.modelPer2v2Data.IsPlayerFull(); }
    protected virtual bool IsAllTopsEnoughHunli(int hunli) { return GameData.modelPer2v2Data.IsAllTopsEnoughHunli(hunli); }
    protected virtual int GetTopIdByNFCIdOrQrCode(string id) { return GameData.modelPer2v2Data.GetTopIdByNFCIdOrQrCode(id); }
    protected virtual void SetWinTop(int top_id) { GameData.modelPer2v2Data.win_top_id = top_id; }
    protected virtual void SetResults(SpObject left, SpObject right)
    {
        GameData.modelPer2v2Data.leftResult = left;
        GameData.modelPer2v2Data.rightResult = right;
    }

    /// <summary>The seated tops in seat order, the left side first.</summary>
    protected virtual SpObject[] Tops()
    {
        ModelPer2v2Data data = GameData.modelPer2v2Data;
        return new SpObject[] { data.leftTopMsg1, data.leftTopMsg2, data.rightTopMsg1, data.rightTopMsg2 };
    }

    /// <summary>
    /// Leaving drops every seated top, since the model has no way to remove one; the level is
    /// reported as failed.
    /// </summary>
    void OnClickClose(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_SelectModel);
        ResetModel();
        GameData.playState = PlayState.None;

        Umeng.GA.FailLevel(level);
    }

    /// <summary>
    /// Toggles only between NFC and QR code; the plate is chosen by GameData.isUsePlate and hides
    /// this button.
    /// </summary>
    void OnClickChange(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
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
    /// Settling needs no request: it only switches the scan panel to ask for a winning top.
    /// </summary>
    void OnClickJiesuan(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        GameData.playState = PlayState.Jiesuan;
        UpdateViewByState();
    }

    void OnClickSelectValue(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        for (int i = 0; i < btnSelectValues.Count; i++)
        {
            if (btnSelectValues[i] == go)
            {
                selectHunli = (i + 1) * 100;
                // Both checks are needed: a stake is sent only when every seat is filled and every
                // seated top can cover it.
                if (IsPlayerFull() && IsAllTopsEnoughHunli(selectHunli))
                {
                    SpObject obj = new SpObject(SpObject.ArgType.Table, "hunli", selectHunli,
                        "coach_account", GameData.isCoachLogin ? GameData.playerData.account : string.Empty);
                    SpObject[] tops = Tops();
                    for (int j = 0; j < tops.Length; j++)
                    {
                        // Keys follow the seat order of Tops: top_id1 and top_id2 are the left
                        // side, top_id3 and top_id4 the right.
                        obj.Insert("top_id" + (j + 1), SOReader.ReadInt(tops[j], "top_id"));
                    }
                    // State None hides every panel while the request is out; Set_Tops_Callback
                    // then goes on to VS, or back to SelectValue on any failure.
                    GameData.playState = PlayState.None;
                    UpdateViewByState();
                    Message.Send(setTopsProto, obj, Set_Tops_Callback, true);
                }
                else
                {
                    UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_hunli_not_enough"));
                }
                break;
            }
        }
    }

    void UpdateViewByState()
    {
        // Connect and Jiesuan share the scan panel, and state None hides all three panels.
        connectObj.SetActive(GameData.playState == PlayState.Connect || GameData.playState == PlayState.Jiesuan);
        vsObj.SetActive(GameData.playState == PlayState.VS);
        selectValueObj.SetActive(GameData.playState == PlayState.SelectValue);
        if (GameData.playState == PlayState.Connect || GameData.playState == PlayState.Jiesuan)
        {
            ShowConnectState();
        }
        else if (GameData.playState == PlayState.VS)
        {
            GameUtility.FindDeepChild<TweenPosition>(vsObj, "vs_v").ResetToBeginning();
            GameUtility.FindDeepChild<TweenPosition>(vsObj, "vs_s").ResetToBeginning();
            GameUtility.FindDeepChild<TweenPosition>(vsObj, "vs_v").PlayForward();
            GameUtility.FindDeepChild<TweenPosition>(vsObj, "vs_s").PlayForward();
            SoundManager.instance.PlayingSound(SoundType.VS);
            ModelManager.Instance.AllVSTopStartAppear();

            // The settle button stays off until SetBtnJiesuanEnabled ends, so a result cannot be
            // sent the moment the match starts.
            btnJiesuan.GetComponent<UIButton>().isEnabled = false;
            StartCoroutine("SetBtnJiesuanEnabled");
        }
        else if (GameData.playState == PlayState.SelectValue)
        {
            SetSelectValuesColor();
        }
    }

    /// <summary>
    /// Shows 5s, 4s, 3s, 2s and 1s a second apart, then enables the button about five seconds after
    /// VS begins.
    /// </summary>
    IEnumerator SetBtnJiesuanEnabled()
    {
        int curTime = 5;
        lblJiesuan.color = new Color(192 / 255.0f, 192 / 255.0f, 192 / 255.0f);
        lblJiesuan.effectColor = new Color(58 / 255.0f, 58 / 255.0f, 58 / 255.0f);
        while (curTime > 0)
        {
            lblJiesuan.text = OTManager.Get("btn_jiesuan") + "(" + curTime + "s)";
            curTime--;
            yield return new WaitForSeconds(1);
        }
        lblJiesuan.color = new Color(0 / 255.0f, 255 / 255.0f, 246 / 255.0f);
        lblJiesuan.effectColor = new Color(7 / 255.0f, 76 / 255.0f, 88 / 255.0f);
        lblJiesuan.text = OTManager.Get("btn_jiesuan");
        btnJiesuan.GetComponent<UIButton>().isEnabled = true;
    }

    /// <summary>
    /// The scan panel for the plate, NFC or QR code; in Jiesuan the tips ask for a top of the
    /// winning side.
    /// </summary>
    void ShowConnectState()
    {
        if (GameData.isUsePlate)
        {
            nfcObj.SetActive(false);
            qrCodeObj.SetActive(false);
            plateObj.SetActive(true);
            btnChange.SetActive(false);
            // Plate reads are accepted from here until the next ble_nfc_id_get turns them off
            // again.
            GameData.isReceiveBle = true;
            lblplateTips.text = OTManager.Get(GameData.playState == PlayState.Jiesuan ? "tips_plate_connect_win_top" : "tips_plate_connect_top");
        }
        else if (GameData.playerData.lastConnectType == ConnectType.QrCode)
        {
            plateObj.SetActive(false);
            // The way back to NFC is offered only on devices that support it.
            btnChange.SetActive(GameData.isSupportNfc);
            lblChange.text = OTManager.Get("btn_change_nfc");
            nfcObj.SetActive(false);
            qrCodeObj.SetActive(true);
            lblqrcodeTips.text = OTManager.Get(GameData.playState == PlayState.Jiesuan ? "tips_qrcode_scan_win_top" : "tips_qrcode_scan_top");
        }
        else
        {
            plateObj.SetActive(false);
            btnChange.SetActive(true);
            lblChange.text = OTManager.Get("btn_change_qrcode");
            nfcObj.SetActive(true);
            qrCodeObj.SetActive(false);
            // Each NFC scan is started again after a read, so this panel restarts it whenever it
            // is shown.
            PlatformTools.StartNFCScan();
            lblNfcTips.text = OTManager.Get(GameData.playState == PlayState.Jiesuan ? "tips_nfc_connect_win_top" : "tips_nfc_connect_top");
        }
    }

    /// <summary>
    /// A stake is coloured yellow when every seated top can cover it and red when any cannot: the
    /// second label tests 200.
    /// </summary>
    void SetSelectValuesColor()
    {
        for (int i = 0; i < lblSelectValues.Count; i++)
        {
            if (IsAllTopsEnoughHunli((i + 1) * 100))
            {
                lblSelectValues[i].color = new Color(1, 240 / 255.0f, 0);
            }
            else
            {
                lblSelectValues[i].color = new Color(172 / 255.0f, 12 / 255.0f, 12 / 255.0f);
            }
        }
    }

    public override void OnMessage(IMessage message)
    {
        switch (message.Name)
        {
            case "nfc_not_support":
                GameData.isSupportNfc = false;
                GameData.playerData.lastConnectType = ConnectType.QrCode;
                ShowConnectState();
                break;
            case "nfc_not_open":
                Debug.Log("NFC_not_open connectper");
                break;
            case "nfc_id_get":
                GameData.playerData.lastConnectType = ConnectType.NFC;
                // Type 1 with isNfc true lets RestartScan reopen the phone's NFC scan after a bad
                // settling scan.
                OnTopScanned((string)message.Body, 1, true);
                break;
            case "qrcode_get":
                GameData.playerData.lastConnectType = ConnectType.QrCode;
                OnTopScanned((string)message.Body, 2, false);
                break;
            case "ble_nfc_id_get":
                // Stops further plate reads while this one is handled; RestartScan or
                // Get_Top_Info_Callback turns them back on.
                if (GameData.playState == PlayState.Connect || GameData.playState == PlayState.Jiesuan)
                {
                    GameData.isReceiveBle = false;
                }
                OnTopScanned((string)message.Body, 1, false);
                break;
            case "plate_disconnect":
                // Losing the plate ends the match at once; the box's first button goes back to the
                // arena, the second only closes it.
                ResetModel();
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
                UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_plate_disconnect"), delegate (GameObject go)
                {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Arena);
                    UIManager.GetInstance().CloseMessageBox();
                }, delegate (GameObject go)
                {
                    UIManager.GetInstance().CloseMessageBox();
                });
                break;
            case "nfc_enter_setting_false":
                GameData.playerData.lastConnectType = ConnectType.QrCode;
                ShowConnectState();
                break;
        }
    }

    /// <summary>
    /// A scanned id (type 1 NFC or plate, 2 QR code): while seating it is looked up; while settling
    /// it must be a seated top, which wins for its side.
    /// </summary>
    void OnTopScanned(string id, int type, bool isNfc)
    {
        // In SelectValue, VS and None a scan is dropped.
        if (GameData.playState == PlayState.Connect)
        {
            SpObject obj = new SpObject(SpObject.ArgType.Table, "type", type, "id", id);
            Message.Send(MsgType.CG_GET_TOP_INFO, obj, Get_Top_Info_Callback, true);
        }
        else if (GameData.playState == PlayState.Jiesuan)
        {
            // 0 means the id is not one of the seated tops, so the player is told and may scan
            // again.
            int top_id = GetTopIdByNFCIdOrQrCode(id);
            if (top_id != 0)
            {
                SetWinTop(top_id);
                SpObject obj = new SpObject(SpObject.ArgType.Table, "top_id", top_id, "pk_key", pk_key);
                Message.Send(setResultProto, obj, Set_Result_Callback, true);
            }
            else
            {
                UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_in_the_field"));
                RestartScan(isNfc);
            }
        }
    }

    /// <summary>
    /// Rearms only the source in use: plate reads or the phone's NFC. A QR scan waits for the next
    /// press of the QR button.
    /// </summary>
    void RestartScan(bool isNfc)
    {
        if (GameData.isUsePlate)
        {
            GameData.isReceiveBle = true;
        }
        else if (isNfc || GameData.playerData.lastConnectType == ConnectType.NFC)
        {
            PlatformTools.StartNFCScan();
        }
    }

    /// <summary>
    /// AddTopInfo gives the slot it filled (1-2 left, 3-4 right), -1 for a top already seated, -2
    /// for a player already on the other side, 0 for a top that is not the side's player's.
    /// </summary>
    public void Get_Top_Info_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.Success)
        {
            UIManager.GetInstance().HideNetDelay();
            if (response == null)
            {
                return;
            }
            // A non-zero err_code means the server knows no such top, and nothing is seated.
            if (response["err_code"].AsInt() == 0)
            {
                int pos = AddTopInfo(response);
                if (pos > 0)
                {
                    // Slot 3 on this table is seat 3 + 1 = 4, VS_2V2_POS_2 of the right side.
                    playerInfoList[pos - 1].ShowPlayerInfo(response, itemType, (TopVSPosition)(pos + seatOffset));
                    playerInfoList[pos - 1].SetCancelBtnActive(false);
                }
                else if (pos == -1)
                {
                    UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_exist"));
                }
                else if (pos == -2)
                {
                    UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_same_account_can_not_pk"));
                }
                else
                {
                    UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_not_in_the_account"));
                }
            }
            else
            {
                UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_nonexistence"));
            }

            // Runs after every successful reply, good or rejected top, so the table moves to the
            // stake once the last seat is filled or otherwise waits for another scan.
            if (IsPlayerFull())
            {
                GameData.playState = PlayState.SelectValue;
                UpdateViewByState();
            }
            else if (GameData.isUsePlate)
            {
                GameData.isReceiveBle = true;
            }
            else if (GameData.playerData.lastConnectType == ConnectType.NFC)
            {
                // NFC reopens half a second late, through Invoke and DelayStartNFCScan.
                Invoke("DelayStartNFCScan", 0.5f);
            }
        }
        else if (timeCode == TimeCode.TimeDelay)
        {
            UIManager.GetInstance().ShowNetDelay();
        }
        else if (timeCode == TimeCode.TimeOut)
        {
            UIManager.GetInstance().HideNetDelay();
            UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_is_connect_again"), delegate (GameObject go)
            {
                // Retry sends the same request again; cancel drops it and waits for another scan.
                Message.Send(MsgType.CG_GET_TOP_INFO, request, Get_Top_Info_Callback, true);
                UIManager.GetInstance().CloseMessageBox();
            }, delegate (GameObject go)
            {
                RestartScan(false);
                UIManager.GetInstance().CloseMessageBox();
            });
        }
        else
        {
            RestartScan(false);
        }
    }

    void DelayStartNFCScan()
    {
        PlatformTools.StartNFCScan();
    }

    public void Set_Tops_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.Success && response != null && response["err_code"].AsInt() == 0)
        {
            UIManager.GetInstance().HideNetDelay();
            // The key ties the later result request to this match.
            pk_key = response["pk_key"].AsString();
            GameData.playState = PlayState.VS;
            UpdateViewByState();
        }
        else if (timeCode == TimeCode.TimeDelay)
        {
            UIManager.GetInstance().ShowNetDelay();
        }
        else
        {
            UIManager.GetInstance().HideNetDelay();
            if (timeCode == TimeCode.TimeOut)
            {
                UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_network_not_good"));
            }
            GameData.playState = PlayState.SelectValue;
            UpdateViewByState();
        }
    }

    /// <summary>The result holds each side's rows and coach reward in left_result and right_result.</summary>
    public void Set_Result_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        // The window switch after state None leaves the table with no panel open behind the
        // result.
        if (timeCode == TimeCode.Success && response != null && response["err_code"].AsInt() == 0)
        {
            UIManager.GetInstance().HideNetDelay();
            SetResults(response["left_result"], response["right_result"]);
            GameData.playState = PlayState.None;
            UpdateViewByState();
            UIManager.GetInstance().ShowWindow(resultWindow);
        }
        else if (timeCode == TimeCode.TimeDelay)
        {
            UIManager.GetInstance().ShowNetDelay();
        }
        else
        {
            UIManager.GetInstance().HideNetDelay();
            if (timeCode == TimeCode.TimeOut)
            {
                UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_network_not_good"));
            }
            // The state stays Jiesuan, so after a failed result the winner can simply be scanned
            // again.
            RestartScan(false);
        }
    }

    void OnApplicationFocus(bool focusStatus)
    {
        // Returning to the app restarts an NFC scan only while seating or settling by phone NFC.
        if (focusStatus && (GameData.playState == PlayState.Connect || GameData.playState == PlayState.Jiesuan)
            && !GameData.isUsePlate && GameData.playerData.lastConnectType == ConnectType.NFC && InternalMsgManager.instance.isUseNFC)
        {
            PlatformTools.StartNFCScan();
        }
    }
}
