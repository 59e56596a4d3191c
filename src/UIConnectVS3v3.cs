/*
 * Runs a 3v3 match screen whose panels follow GameData.playState through Connect, SelectValue, VS,
 * Jiesuan and None. In Connect, each top id read by NFC, QR code or BLE plate goes to the server
 * as CG_GET_TOP_INFO, and the reply fills one of six player slots; a full roster moves to
 * SelectValue. Picking one of four values sends CG_SET_3V3_TOPS, and success stores pk_key and
 * plays the VS panel. Entering Jiesuan waits for a scanned winner, which is sent as
 * CG_SET_3V3_RESULT before the result window opens. State lives in GameData, so every playState
 * change is followed by UpdateViewByState to resync the panels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIConnectVS3v3 : UIBaseWindow
{
    private GameObject btnClose;

    /// <summary>
    /// Six slots filled in order PlayerInfo_1..PlayerInfo_6; a slot number pos returned by
    /// SetPlayerInfo maps to index pos-1.
    /// </summary>
    private List<PlayerInfoItem> playerInfoList = new List<PlayerInfoItem>();

    private GameObject btnChange;
    private UILabel lblChange;

    private GameObject nfcObj;

    private GameObject qrCodeObj;
    private GameObject plateObj;
    private GameObject btnQrCode;

    private GameObject connectObj;

    private GameObject vsObj;

    private GameObject selectValueObj;
    /// <summary>
    /// Four buttons, matched by index with lblSelectValues; index i stands for the value (i+1)*100
    /// in both OnClickSelectValue and SetSelectValuesColor.
    /// </summary>
    private List<GameObject> btnSelectValues = new List<GameObject>();
    private List<UILabel> lblSelectValues = new List<UILabel>();

    private GameObject btnJiesuan;
    private UILabel lblJiesuan;

    #region ConnectTips

        private UILabel lblNfcTips;
        private UILabel lblqrcodeTips;
        private UILabel lblplateTips;

    #endregion

    #region titleSp
        GameObject titleSp;
        /// <summary>
        /// Message names this window subscribes to in ShowWindow and drops in HideWindowDirectly;
        /// each one has a case in OnMessage.
        /// </summary>
        List<string> MessageList = new List<string>{
            "nfc_not_support",
            "nfc_not_open",
            "nfc_id_get",
            "qrcode_get",
            "ble_nfc_id_get",
            "plate_disconnect",
            "nfc_enter_setting_false",
            "vs_player_info_delete"
        };

    #endregion

    public override void InitWindowOnAwake()
    {
        // windowID and the window data are set before base.InitWindowOnAwake runs, so they are
        // already in place when the base class initialises.
        windowID = WindowID.WindowID_ConnectVS3V3;

        InitWindowData();

        base.InitWindowOnAwake();

        btnClose = GameUtility.FindDeepChild(gameObject, "BtnClose").gameObject;

        // Loop bound 6 fixes the slot count that Get_Top_Info_Callback indexes with pos-1.
        for(int i=1;i<=6;i++){
            playerInfoList.Add(GameUtility.FindDeepChild<PlayerInfoItem>(gameObject, "PlayerInfoList/PlayerInfo_"+i));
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

        // Both the button and its value label are looked up under the same Value_i node, which
        // keeps the two lists aligned by index.
        for(int i=1;i<=4;i++){
            GameObject item = GameUtility.FindDeepChild(gameObject, "SelectValue/Value_"+i+"/btn").gameObject;
            btnSelectValues.Add(item);
            lblSelectValues.Add(GameUtility.FindDeepChild<UILabel>(gameObject, "SelectValue/Value_"+i+"/valueBg/Label"));
            UIEventListener.Get(item).onClick = OnClickSelectValue;
        }

        btnJiesuan = GameUtility.FindDeepChild(gameObject, "VS/btnJiesuan").gameObject;
        lblJiesuan = GameUtility.FindDeepChild<UILabel>(gameObject, "VS/btnJiesuan/Label");

        UIEventListener.Get(btnClose).onClick = OnClickClose;
        UIEventListener.Get(btnChange).onClick = OnClickChange;
        UIEventListener.Get(btnJiesuan).onClick = OnClickJiesuan;

        // Tapping the QR button starts the scan; ShowConnectState never starts it for QR mode, so
        // a QR id only arrives through this click and a later qrcode_get message.
        UIEventListener.Get(btnQrCode).onClick = (GameObject go) =>{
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

        // Clears any earlier registration of these names before registering them again, so
        // reshowing the window starts from a single subscription.
        RemoveMessage(this, MessageList);
        RegisterMessage(this, MessageList);

        ModelManager.Instance.ShowPedestal(3);
        ModelManager.Instance.SetVSCamera();

        UIManager.GetInstance().ShowBackgroundByType(BackgroundImgType.VS_BG);
        // In plate mode the BLE link is started here; whether BLE ids are acted on is then gated
        // by GameData.isReceiveBle, which ShowConnectState sets.
        if (GameData.isUsePlate) {
            PlatformTools.StartBleWork();
        }

        // Forces QR mode before UpdateViewByState so ShowConnectState takes the QR branch and
        // never starts an NFC scan on a device without NFC.
        if (!GameData.isSupportNfc) {
            GameData.playerData.lastConnectType = ConnectType.QrCode;
        }

        UpdateViewByState();

        // Slots are hidden after the view update on every show, so no top from an earlier match
        // stays visible.
        for (int i = 0; i < playerInfoList.Count; i++) {
            playerInfoList[i].HidePlayerInfo();
        }
        // Plate mode takes priority over coach login when choosing the title; with neither, the
        // title sprite is hidden.
        if (GameData.isUsePlate) {
            titleSp.SetActive(true);
            GameUtility.FindDeepChild<UILabel>(titleSp, "text").text = OTManager.Get("title_mohuan_match");
        } else if (GameData.isCoachLogin) {
            titleSp.SetActive(true);
            GameUtility.FindDeepChild<UILabel>(titleSp, "text").text = OTManager.Get("title_coach_match");
        } else {
            titleSp.SetActive(false);
        }

        Umeng.GA.StartLevel("Level_3V3");
    }




   /// <summary>
   /// Coroutine that sends six CG_GET_TOP_INFO requests of type 2, the same type used for scanned
   /// QR codes, two seconds apart, each answered by Get_Top_Info_Callback as if the code had been
   /// scanned.
   /// </summary>
   private IEnumerator TestSend(){
        yield return new WaitForSeconds(2.0f);
        SpObject obj = new SpObject(SpObject.ArgType.Table, "type", 2, "id", "qrcode004");
        Message.Send<SpObject, SpObject>(MsgType.CG_GET_TOP_INFO, obj, new Message.PtAction<TimeCode, SpObject, SpObject>(Get_Top_Info_Callback), true);
        yield return new WaitForSeconds(2.0f);
        obj = new SpObject(SpObject.ArgType.Table, "type", 2, "id", "qrcode005");
        Message.Send<SpObject, SpObject>(MsgType.CG_GET_TOP_INFO, obj, new Message.PtAction<TimeCode, SpObject, SpObject>(Get_Top_Info_Callback), true);
        yield return new WaitForSeconds(2.0f);
        obj = new SpObject(SpObject.ArgType.Table, "type", 2, "id", "qrcode006");
        Message.Send<SpObject, SpObject>(MsgType.CG_GET_TOP_INFO, obj, new Message.PtAction<TimeCode, SpObject, SpObject>(Get_Top_Info_Callback), true);
        yield return new WaitForSeconds(2.0f);
        obj = new SpObject(SpObject.ArgType.Table, "type", 2, "id", "qrcode011");
        Message.Send<SpObject, SpObject>(MsgType.CG_GET_TOP_INFO, obj, new Message.PtAction<TimeCode, SpObject, SpObject>(Get_Top_Info_Callback), true);
        yield return new WaitForSeconds(2.0f);
        obj = new SpObject(SpObject.ArgType.Table, "type", 2, "id", "qrcode010");
        Message.Send<SpObject, SpObject>(MsgType.CG_GET_TOP_INFO, obj, new Message.PtAction<TimeCode, SpObject, SpObject>(Get_Top_Info_Callback), true);
        yield return new WaitForSeconds(2.0f);
        obj = new SpObject(SpObject.ArgType.Table, "type", 2, "id", "qrcode016");
        Message.Send<SpObject, SpObject>(MsgType.CG_GET_TOP_INFO, obj, new Message.PtAction<TimeCode, SpObject, SpObject>(Get_Top_Info_Callback), true);
    }

    public override void HideWindowDirectly()
    {
        // Tears down what ShowWindow and the network calls set up: message names, pedestal and VS
        // models, background, protocol callbacks, NFC scanning and BLE reception.
        base.HideWindowDirectly();

        RemoveMessage(this, MessageList);

        ModelManager.Instance.HidePedestal();
        ModelManager.Instance.HideVSUI();

        UIManager.GetInstance().ShowBackgroundByType(BackgroundImgType.Main_BG);

        // A new PtAction built on the same instance method compares equal to the delegate passed
        // to Message.Send, so it names the callback that was registered there.
        Message.RemoveProtocolCallback(MsgType.CG_GET_TOP_INFO, new Message.PtAction<TimeCode, SpObject, SpObject>(Get_Top_Info_Callback));
        Message.RemoveProtocolCallback(MsgType.CG_SET_3V3_RESULT, new Message.PtAction<TimeCode, SpObject, SpObject>(Set_3v3_Result_Callback));
        Message.RemoveProtocolCallback(MsgType.CG_SET_3V3_TOPS, new Message.PtAction<TimeCode, SpObject, SpObject>(Set_3v3_Tops_Callback));

        PlatformTools.StopNFCScan();
        // Cleared so BLE ids are no longer acted on after the window is gone.
        GameData.isReceiveBle = false;
    }

    private void OnClickClose(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // Leaving clears the 3v3 data and sets playState to None, so the next visit starts empty;
        // the level is reported to analytics as failed.
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_SelectModel);
        GameData.model3v3Data.ResetData();
        GameData.playState = PlayState.None;

        Umeng.GA.FailLevel("Level_3V3");
    }

    private void OnClickChange(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // Toggle: NFC becomes QrCode and any other value, including one that is neither, becomes
        // NFC.
        if (GameData.playerData.lastConnectType == ConnectType.NFC) {
            GameData.playerData.lastConnectType = ConnectType.QrCode;
        } else {
            GameData.playerData.lastConnectType = ConnectType.NFC;
        }
        // Only the connect sub-view is refreshed; playState is unchanged.
        ShowConnectState();
    }

    private void OnClickJiesuan(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // Jiesuan reuses the connect panel with cancel buttons hidden, and scanned ids in this
        // state pick the winner instead of adding a player.
        GameData.playState = PlayState.Jiesuan;
        UpdateViewByState();
    }

    private void OnClickSelectValue(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        for (int i = 0; i < btnSelectValues.Count; i++) {
            if (btnSelectValues[i] == go) {
                // Button index i becomes the value: index 0 gives 100 and index 3 gives 400.
                GameData.model3v3Data.selectHunli = (i+1)*100;
                // Same test SetSelectValuesColor uses to colour the label, so a yellow value
                // passes here and a red one shows the not-enough tip.
                if (GameData.model3v3Data.IsAllTopHunliEnough(GameData.model3v3Data.selectHunli)) {
                    SpObject obj;
                    // The two payloads differ only in coach_account; the six top ids come from the
                    // three left and three right slots in order.
                    if (GameData.isCoachLogin) {
                        obj = new SpObject(SpObject.ArgType.Table, "top_id1", GameData.model3v3Data.leftMsg1["top_id"].AsInt(),
                                       "top_id2", GameData.model3v3Data.leftMsg2["top_id"].AsInt(),
                                       "top_id3", GameData.model3v3Data.leftMsg3["top_id"].AsInt(),
                                       "top_id4", GameData.model3v3Data.rightMsg1["top_id"].AsInt(),
                                       "top_id5", GameData.model3v3Data.rightMsg2["top_id"].AsInt(),
                                       "top_id6", GameData.model3v3Data.rightMsg3["top_id"].AsInt(),
                                       "hunli", GameData.model3v3Data.selectHunli,
                                       "coach_account", GameData.playerData.account);
                    } else {
                        obj = new SpObject(SpObject.ArgType.Table, "top_id1", GameData.model3v3Data.leftMsg1["top_id"].AsInt(),
                                       "top_id2", GameData.model3v3Data.leftMsg2["top_id"].AsInt(),
                                       "top_id3", GameData.model3v3Data.leftMsg3["top_id"].AsInt(),
                                       "top_id4", GameData.model3v3Data.rightMsg1["top_id"].AsInt(),
                                       "top_id5", GameData.model3v3Data.rightMsg2["top_id"].AsInt(),
                                       "top_id6", GameData.model3v3Data.rightMsg3["top_id"].AsInt(),
                                       "hunli", GameData.model3v3Data.selectHunli,
                                       "coach_account", "");
                    }
                    // All panels are hidden while the request is in flight; Set_3v3_Tops_Callback
                    // moves to VS on success or back to SelectValue on failure.
                    GameData.playState = PlayState.None;
                    UpdateViewByState();
                    Message.Send<SpObject,SpObject>(MsgType.CG_SET_3V3_TOPS, obj, new Message.PtAction<TimeCode, SpObject, SpObject>(Set_3v3_Tops_Callback), true);
                }else{
                    UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_hunli_not_enough"));
                }
                // Stops at the first matching button; a click from an object not in the list does
                // nothing beyond the click sound.
                break;
            }
        }
    }

    /// <summary>
    /// Single place that maps playState to visible panels; callers change GameData.playState first
    /// and then call this.
    /// </summary>
    private void UpdateViewByState()
    {
        // Connect and Jiesuan share the connect panel; only the slot cancel buttons differ, shown
        // in Connect and hidden in Jiesuan.
        if (GameData.playState == PlayState.Connect || GameData.playState == PlayState.Jiesuan) {
            connectObj.SetActive(true);
            vsObj.SetActive(false);
            selectValueObj.SetActive(false);

            ShowConnectState();

            if (GameData.playState == PlayState.Connect) {
                for (int i = 0; i < playerInfoList.Count; i++) {
                    playerInfoList[i].SetCancelBtnActive(true);
                }
            }else{
                for (int i = 0; i < playerInfoList.Count; i++) {
                    playerInfoList[i].SetCancelBtnActive(false);
                }
            }
        }else if (GameData.playState == PlayState.VS) {
            connectObj.SetActive(false);
            vsObj.SetActive(true);
            selectValueObj.SetActive(false);

            for (int i = 0; i < playerInfoList.Count; i++) {
                playerInfoList[i].SetCancelBtnActive(false);
            }
            // Both tweens are reset before playing forward, so the VS animation restarts from its
            // first frame each time this state is entered.
            GameUtility.FindDeepChild<TweenPosition>(vsObj, "vs_v").ResetToBeginning();
            GameUtility.FindDeepChild<TweenPosition>(vsObj, "vs_s").ResetToBeginning();
            GameUtility.FindDeepChild<TweenPosition>(vsObj, "vs_v").PlayForward();
            GameUtility.FindDeepChild<TweenPosition>(vsObj, "vs_s").PlayForward();
            SoundManager.instance.PlayingSound(SoundType.VS);

            ModelManager.Instance.AllVSTopStartAppear();

            // The Jiesuan button stays disabled until the SetBtnJiesuanEnabled countdown finishes.
            btnJiesuan.GetComponent<UIButton>().isEnabled = false;

           StartCoroutine("SetBtnJiesuanEnabled");
        }else if(GameData.playState == PlayState.SelectValue){
            connectObj.SetActive(false);
            vsObj.SetActive(false);
            selectValueObj.SetActive(true);
            // In SelectValue the cancel buttons are shown again, so a slot can still be removed;
            // OnMessage handles vs_player_info_delete by returning to Connect.
            for (int i = 0; i < playerInfoList.Count; i++) {
                playerInfoList[i].SetCancelBtnActive(true);
            }
            
            SetSelectValuesColor();
        }else{
            connectObj.SetActive(false);
            vsObj.SetActive(false);
            selectValueObj.SetActive(false);
        }
    }

   /// <summary>
   /// Countdown on the Jiesuan label: the loop shows 5s, 4s, 3s, 2s, 1s, each for one second, then
   /// restores the label colours and text and enables the button about five seconds after VS began.
   /// </summary>
   private IEnumerator SetBtnJiesuanEnabled(){
        int curTime = 5;
        lblJiesuan.color = new Color(0.753f, 0.753f, 0.753f);
        lblJiesuan.effectColor = new Color(0.227f, 0.227f, 0.227f);
        while(curTime > 0){
            lblJiesuan.text = OTManager.Get("btn_jiesuan")+"("+ curTime +"s)";
            curTime -- ;
            yield return new WaitForSeconds(1.0f);
        }
        lblJiesuan.color = new Color(0f, 1f, 0.965f);
        lblJiesuan.effectColor = new Color(0.027f, 0.298f, 0.345f);
        lblJiesuan.text = OTManager.Get("btn_jiesuan");
        btnJiesuan.GetComponent<UIButton>().isEnabled = true;
    }

    /// <summary>
    /// Chooses the scan sub-view from isUsePlate first and lastConnectType second, and sets the tip
    /// text only when playState is Connect or Jiesuan.
    /// </summary>
    private void ShowConnectState()
    {
        if (GameData.isUsePlate) {
            nfcObj.SetActive(false);
            qrCodeObj.SetActive(false);
            plateObj.SetActive(true);
            // Plate mode has no switch button, and setting isReceiveBle lets the ble_nfc_id_get
            // case act on incoming ids.
            btnChange.SetActive(false);

            GameData.isReceiveBle = true;

            if (GameData.playState == PlayState.Connect) {
                lblplateTips.text = OTManager.Get("tips_plate_connect_top");
            }else if (GameData.playState == PlayState.Jiesuan) {
                lblplateTips.text = OTManager.Get("tips_plate_connect_win_head_top");
            }
        }else{
            plateObj.SetActive(false);
            if (GameData.playerData.lastConnectType == ConnectType.NFC) {
                btnChange.SetActive(true);
                lblChange.text = OTManager.Get("btn_change_qrcode");

                nfcObj.SetActive(true);
                qrCodeObj.SetActive(false);
                // NFC scanning is started every time this branch runs, including after
                // OnClickChange and each view update in Connect or Jiesuan.
                PlatformTools.StartNFCScan();

                if (GameData.playState == PlayState.Connect) {
                    lblNfcTips.text = OTManager.Get("tips_nfc_connect_top");
                }else if (GameData.playState == PlayState.Jiesuan) {
                    lblNfcTips.text = OTManager.Get("tips_nfc_connect_win_head_top");
                }
            }else if (GameData.playerData.lastConnectType == ConnectType.QrCode){
                // The switch-to-NFC button is offered only when the device supports NFC.
                if (GameData.isSupportNfc) {
                    btnChange.SetActive(true);
                }else{
                    btnChange.SetActive(false);
                }
                lblChange.text = OTManager.Get("btn_change_nfc");

                nfcObj.SetActive(false);
                qrCodeObj.SetActive(true);

                if (GameData.playState == PlayState.Connect) {
                    lblqrcodeTips.text = OTManager.Get("tips_qrcode_scan_top");
                }else if (GameData.playState == PlayState.Jiesuan) {
                    lblqrcodeTips.text = OTManager.Get("tips_qrcode_scan_win_head_top");
                }
            }else{
                btnChange.SetActive(true);
                lblChange.text = OTManager.Get("btn_change_qrcode");

                nfcObj.SetActive(true);
                qrCodeObj.SetActive(false);
                PlatformTools.StartNFCScan();
            }
        }
    }

    /// <summary>
    /// Colours each value label yellow when IsAllTopHunliEnough((i+1)*100) holds and dark red
    /// otherwise; for example label index 1 tests 200.
    /// </summary>
    private void SetSelectValuesColor()
    {
        for (int i = 0; i < lblSelectValues.Count; i++) {
            if (GameData.model3v3Data.IsAllTopHunliEnough((i+1)*100)) {
                lblSelectValues[i].color = new Color(255f/255f, 240f/255f, 0f);
            }else{
                lblSelectValues[i].color = new Color(172f/255f, 12f/255f, 12f/255f);
            }
        }
    }

    #region OnMessage
    public override void OnMessage(IMessage message)
    {
        string name = message.Name;

        switch (name) {

            // After NFC is reported unsupported, the flag and QR mode are set together so the
            // connect view switches to QR and hides the switch button.
            case "nfc_not_support"://NFC:设备不支持NFC
                GameData.isSupportNfc = false;
                GameData.playerData.lastConnectType = ConnectType.QrCode;
                ShowConnectState();
                break;

            case "nfc_not_open"://NFC:NFC未开启
                Debug.Log("NFC_not_open connectvs");
                break;

            // The read id is treated by state: in Connect it is looked up as a type 1 top; in
            // Jiesuan it is offered as the winner; in any other state it is ignored.
            case "nfc_id_get"://NFC:获取到NFCId
                GameData.playerData.lastConnectType = ConnectType.NFC;
                string nfcId = (string)message.Body;

                if (GameData.playState == PlayState.Connect) {
                    SpObject obj = new SpObject(SpObject.ArgType.Table, "type", 1, "id", nfcId);
                    Message.Send<SpObject, SpObject>(MsgType.CG_GET_TOP_INFO, obj, new Message.PtAction<TimeCode, SpObject, SpObject>(Get_Top_Info_Callback), true);
                }else if (GameData.playState == PlayState.Jiesuan) {
                    // SetWinTopId result: 0 sends the match result with win_top_id and pk_key; 1
                    // and 2 show a tip; any other value does nothing.
                    int set_win_result = GameData.model3v3Data.SetWinTopId(nfcId);
                    if (set_win_result == 0) {
                        SpObject obj = new SpObject(SpObject.ArgType.Table, "top_id", GameData.model3v3Data.win_top_id,
                                                                            "pk_key", GameData.model3v3Data.pk_key);
                        Message.Send<SpObject,SpObject>(MsgType.CG_SET_3V3_RESULT, obj, new Message.PtAction<TimeCode, SpObject, SpObject>(Set_3v3_Result_Callback), true);
                    }else if (set_win_result == 1) {
                        UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_not_the_headman"));
                        // NFC scanning is restarted after a rejected tag so another one can be
                        // read without leaving Jiesuan.
                        PlatformTools.StartNFCScan();
                    }else if (set_win_result == 2) {
                        UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_in_the_field"));
                        PlatformTools.StartNFCScan();
                    }
                }
                break;

            // Mirrors the NFC case with type 2 for the lookup; no scan is restarted after a
            // rejected code, since QR scanning starts only from the QR button.
            case "qrcode_get"://QRCode:获取到QRCodeId
                GameData.playerData.lastConnectType = ConnectType.QrCode;
                string qrCode = (string)message.Body;

                if (GameData.playState == PlayState.Connect) {
                    SpObject obj = new SpObject(SpObject.ArgType.Table, "type", 2, "id", qrCode);
                    Message.Send<SpObject, SpObject>(MsgType.CG_GET_TOP_INFO, obj, new Message.PtAction<TimeCode, SpObject, SpObject>(Get_Top_Info_Callback), true);
                }else if (GameData.playState == PlayState.Jiesuan) {
                    int set_win_result = GameData.model3v3Data.SetWinTopId(qrCode);
                    if (set_win_result == 0) {
                        SpObject obj = new SpObject(SpObject.ArgType.Table, "top_id", GameData.model3v3Data.win_top_id,
                                                                            "pk_key", GameData.model3v3Data.pk_key);
                        Message.Send<SpObject,SpObject>(MsgType.CG_SET_3V3_RESULT, obj, new Message.PtAction<TimeCode, SpObject, SpObject>(Set_3v3_Result_Callback), true);
                    }else if (set_win_result == 1) {
                        UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_not_the_headman"));
                    }else if (set_win_result == 2) {
                        UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_in_the_field"));
                    }
                }
                break;

            case "ble_nfc_id_get":
                string bleNfcId = (string)message.Body;

                if (GameData.playState == PlayState.Connect) {
                    // BLE ids stop being acted on while the lookup is pending;
                    // Get_Top_Info_Callback sets isReceiveBle back to true in its plate-mode
                    // paths.
                    GameData.isReceiveBle = false;
                    SpObject obj = new SpObject(SpObject.ArgType.Table, "type", 1, "id", bleNfcId);
                    Message.Send<SpObject, SpObject>(MsgType.CG_GET_TOP_INFO, obj, new Message.PtAction<TimeCode, SpObject, SpObject>(Get_Top_Info_Callback), true);
                }else if (GameData.playState == PlayState.Jiesuan) {
                    int set_win_result = GameData.model3v3Data.SetWinTopId(bleNfcId);
                    if (set_win_result == 0) {
                        // Cleared only when the result is actually sent; after a rejected winner
                        // it stays set, so the next BLE id is still handled.
                        GameData.isReceiveBle = false;
                        SpObject obj = new SpObject(SpObject.ArgType.Table, "top_id", GameData.model3v3Data.win_top_id,
                                                                            "pk_key", GameData.model3v3Data.pk_key);
                        Message.Send<SpObject,SpObject>(MsgType.CG_SET_3V3_RESULT, obj, new Message.PtAction<TimeCode, SpObject, SpObject>(Set_3v3_Result_Callback), true);
                    }else if (set_win_result == 1) {
                        UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_not_the_headman"));
                    }else if (set_win_result == 2) {
                        UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_in_the_field"));
                    }
                }
                break;

            case "plate_disconnect":
                // A lost plate abandons the match: data and state are reset, plate mode is
                // switched off, and the main or coach main window is shown.
                GameData.model3v3Data.ResetData();
                GameData.playState = PlayState.None;
                GameData.isUsePlate = false;

                if (GameData.isCoachLogin) {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_MainCoach);
                } else {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Main);
                }

                // The confirm button opens the Arena window and closes the box; the other button
                // only closes it.
                UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_plate_disconnect"),
                                                        (GameObject go) => {
                                                            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Arena);
                                                            UIManager.GetInstance().CloseMessageBox();
                                                        },
                                                        (GameObject go) => {
                                                            UIManager.GetInstance().CloseMessageBox();
                                                        });
                break;

            // Falls back to QR mode and redraws the connect view.
            case "nfc_enter_setting_false":
                GameData.playerData.lastConnectType = ConnectType.QrCode;
                ShowConnectState();
                break;

            case "vs_player_info_delete":
                // Removing a player while choosing a value returns to Connect so the slot can be
                // filled again; in other states the message is ignored.
                if (GameData.playState == PlayState.SelectValue) {
                    GameData.playState = PlayState.Connect;
                    UpdateViewByState();
                }
                break;
        }
    }
    #endregion

    #region Net
    /// <summary>
    /// Handles the reply to a top lookup from any input path; on every failure path it re-arms
    /// input, by NFC scan or by setting isReceiveBle in plate mode.
    /// </summary>
    public void Get_Top_Info_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        switch (timeCode) {
            case TimeCode.Success:
                UIManager.GetInstance().HideNetDelay();
                // With a Success code but a null response only the delay indicator is hidden and
                // input is not re-armed.
                if (response != null) {
                    int err_code = response["err_code"].AsInt();
                    if (err_code == 0) {
                        // pos above 0 is the filled slot; pos -1 shows the same-account tip; any
                        // other value shows the already-present tip.
                        int pos = GameData.model3v3Data.SetPlayerInfo(response);
                        if (pos > 0) {
                            // The position passed on is pos+5, so slot 1 gives (TopVSPosition)6
                            // and slot 6 gives (TopVSPosition)11.
                            playerInfoList[pos-1].ShowPlayerInfo(response, PlayerInfoItemType.VS_3v3, (TopVSPosition)(pos+5));
                        }else if(pos == -1){
                            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_same_account_can_not_pk"));

                        }else{
                            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_exist"));
                        }

                        // Checked after every successful lookup, so the sixth accepted top moves
                        // to SelectValue even when the reply was for a rejected one.
                        if (GameData.model3v3Data.IsPlayerFull()) {
                            GameData.playState = PlayState.SelectValue;
                            UpdateViewByState();
                        }else{
                            if (!GameData.isUsePlate && GameData.playerData.lastConnectType == ConnectType.NFC) {
                                // Restarted by method name half a second later rather than at
                                // once; renaming DelayStartNFCScan would break this Invoke without
                                // a compile error.
                                Invoke("DelayStartNFCScan", 0.5f);
                            }
                            if (GameData.isUsePlate) {
                                GameData.isReceiveBle = true;
                            }
                        }
                    }else{
                        UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_nonexistence"));
                        if (!GameData.isUsePlate && GameData.playerData.lastConnectType == ConnectType.NFC) {
                            Invoke("DelayStartNFCScan", 0.5f);
                        }
                        if (GameData.isUsePlate) {
                            GameData.isReceiveBle = true;
                        }
                    }
                }
                break;

            // TimeDelay only shows the waiting indicator; a later Success or TimeOut call hides it
            // again.
            case TimeCode.TimeDelay:
                UIManager.GetInstance().ShowNetDelay();
                break;

            case TimeCode.TimeOut:
                UIManager.GetInstance().HideNetDelay();

                UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_is_connect_again"),
                                                        (GameObject go) => {
                                                            // Retry resends the original request object with
                                                            // this same callback, so a second timeout raises the
                                                            // same box again.
                                                            Message.Send<SpObject, SpObject>(MsgType.CG_GET_TOP_INFO, request, new Message.PtAction<TimeCode, SpObject, SpObject>(Get_Top_Info_Callback), true);
                                                            UIManager.GetInstance().CloseMessageBox();
                                                        },
                                                        (GameObject go) => {
                                                            // Cancelling re-arms input the same way as a failed
                                                            // lookup.
                                                            if (!GameData.isUsePlate && GameData.playerData.lastConnectType == ConnectType.NFC) {
                                                                PlatformTools.StartNFCScan();
                                                            }
                                                            if (GameData.isUsePlate) {
                                                                GameData.isReceiveBle = true;
                                                            }
                                                            UIManager.GetInstance().CloseMessageBox();
                                                        });
                break;

            default :
                if (!GameData.isUsePlate && GameData.playerData.lastConnectType == ConnectType.NFC) {
                    PlatformTools.StartNFCScan();
                }
                if (GameData.isUsePlate) {
                    GameData.isReceiveBle = true;
                }
                break;
        }
    }

    /// <summary>
    /// Target of the Invoke calls above, which look it up by name.
    /// </summary>
    private void DelayStartNFCScan()
    {
        PlatformTools.StartNFCScan();
    }

    /// <summary>
    /// Reply to the value selection; OnClickSelectValue set playState to None before sending, so
    /// each failure path here restores SelectValue.
    /// </summary>
    public void Set_3v3_Tops_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        switch (timeCode) {
            case TimeCode.Success:
                UIManager.GetInstance().HideNetDelay();
                if (response != null) {
                    int err_code = response["err_code"].AsInt();
                    if (err_code == 0) {
                        // pk_key is kept for the later CG_SET_3V3_RESULT request.
                        GameData.model3v3Data.pk_key = response["pk_key"].AsString();
                        GameData.playState = PlayState.VS;
                        UpdateViewByState();
                    } else {
                        GameData.playState = PlayState.SelectValue;
                        UpdateViewByState();
                    }
                }
                break;

            case TimeCode.TimeOut:
                UIManager.GetInstance().HideNetDelay();
                UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_network_not_good"));
                GameData.playState = PlayState.SelectValue;
                UpdateViewByState();
                break;

            // TimeDelay leaves playState at None, with all panels hidden, until a later call
            // arrives.
            case TimeCode.TimeDelay:
                UIManager.GetInstance().ShowNetDelay();
                break;

            default :
                GameData.playState = PlayState.SelectValue;
                UpdateViewByState();
                break;
        }
    }

    /// <summary>
    /// Reply to the winner submission; on success it ends the match flow and opens the result
    /// window, otherwise it re-arms input so another winner can be scanned.
    /// </summary>
    public void Set_3v3_Result_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        switch (timeCode) {
            case TimeCode.Success:
                UIManager.GetInstance().HideNetDelay();
                if (response != null) {
                    int err_code = response["err_code"].AsInt();
                    if (err_code == 0) {
                        // The full response is kept in model3v3Data.resultMsg before the result
                        // window is shown.
                        GameData.model3v3Data.resultMsg = response;
                        GameData.playState = PlayState.None;
                        UpdateViewByState();

                        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Result3V3);
                    } else if (GameData.isUsePlate) {
                        GameData.isReceiveBle = true;
                    } else if (GameData.playerData.lastConnectType == ConnectType.NFC) {
                        PlatformTools.StartNFCScan();
                    }
                }
                break;

            // On timeout a tip is shown and input re-armed; the result is not resent
            // automatically.
            case TimeCode.TimeOut:
                UIManager.GetInstance().HideNetDelay();
                UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_network_not_good"));
                if (GameData.isUsePlate) {
                    GameData.isReceiveBle = true;
                }else{
                    if (GameData.playerData.lastConnectType == ConnectType.NFC) {
                        PlatformTools.StartNFCScan();
                    }
                }
                break;

            case TimeCode.TimeDelay:
                UIManager.GetInstance().ShowNetDelay();
                break;

            default :
                if (GameData.isUsePlate) {
                    GameData.isReceiveBle = true;
                }else{
                    if (GameData.playerData.lastConnectType == ConnectType.NFC) {
                        PlatformTools.StartNFCScan();
                    }
                }
                break;
        }
    }
    #endregion

    /// <summary>
    /// Unity calls this when the application gains or loses focus; on regaining it in Connect or
    /// Jiesuan, NFC scanning is restarted only when not in plate mode, NFC mode is chosen and
    /// InternalMsgManager reports NFC in use.
    /// </summary>
    private void OnApplicationFocus(bool focusStatus)
   {
        if (focusStatus) {//进入游戏
            if (GameData.playState == PlayState.Connect || GameData.playState == PlayState.Jiesuan) {
                if (!GameData.isUsePlate && GameData.playerData.lastConnectType == ConnectType.NFC && InternalMsgManager.instance.isUseNFC) {
                    PlatformTools.StartNFCScan();
                }
            }
        }
    }
}
