/// <summary>
/// UIShowTopData.cs
/// NFC扫描
/// </summary>

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reads a top's identifier from the phone's NFC, the QR scanner or an NFC reader on a Bluetooth
/// plate, and each read arrives as a named message in OnMessage. The names in MessageList are
/// registered on each show and removed on hide. In ShowTopData mode an id is looked up with
/// CG_GET_TOP_BASIC_INFO and the reply fills the labels; in any other mode it is passed to UseTag.
/// isUseNfc records that an NFC scan is pending, so OnApplicationFocus can restart it.
/// </summary>
public class UIScan : UIBaseWindow
{
    /// <summary>
    /// What the tag read is for: the top's record, a login, or activating the locked top.
    /// </summary>
    public static ScanViewType scanViewType;

    GameObject btnBLE;
    GameObject btnNFC;
    GameObject btnQrcode;

    UILabel lblnfcid;
    UILabel lblqrcode;
    UILabel lbltopname;
    UILabel lbltoptype;
    UILabel lbltopid;

    GameObject tips;
    UILabel lblTips;
    UILabel lblTips2;
    GameObject ErrorObj;

    /// <summary>
    /// True while an NFC scan started by OnClickNFC is waiting for a tag. It is cleared by a read,
    /// by the nfc_enter_setting_false message or by switching to QR.
    /// </summary>
    bool isUseNfc;

    private string ble_nfc_id;

    List<string> MessageList;



    public UIScan()
    {
        ble_nfc_id = string.Empty;

        // Names registered with RegisterMessage in ShowWindow and removed in HideWindowDirectly.
        // OnMessage switches on the same names.
        MessageList = new List<string>
        {
            "nfc_not_support",
            "nfc_not_open",
            "nfc_id_get",
            "qrcode_get",
            "nfc_enter_setting_false",

            "plate_connect",
            "plate_disconnect",
            "ble_nfc_id_get"
        };
    }

    public override void InitWindowOnAwake()
    {
        windowID = WindowID.WindowID_Scan;
        InitWindowData();
        base.InitWindowOnAwake();

        btnBLE = GameUtility.FindDeepChild(gameObject, "btnBLE").gameObject;
        btnNFC = GameUtility.FindDeepChild(gameObject, "btnNFC").gameObject;
        btnQrcode = GameUtility.FindDeepChild(gameObject, "btnQrcode").gameObject;

        lblnfcid = GameUtility.FindDeepChild<UILabel>(gameObject, "nfcid");
        lblqrcode = GameUtility.FindDeepChild<UILabel>(gameObject, "qrcode");
        lbltopname = GameUtility.FindDeepChild<UILabel>(gameObject, "topname");
        lbltoptype = GameUtility.FindDeepChild<UILabel>(gameObject, "toptype");
        lbltopid = GameUtility.FindDeepChild<UILabel>(gameObject, "topid");

        tips = GameUtility.FindDeepChild(gameObject, "tips").gameObject;

        lblTips = GameUtility.FindDeepChild<UILabel>(gameObject, "tips");
        lblTips2 = GameUtility.FindDeepChild<UILabel>(gameObject, "tips2");

        ErrorObj = GameUtility.FindDeepChild(gameObject, "Error").gameObject;

        UIEventListener.Get(btnBLE).onClick = OnClickBLE;
        UIEventListener.Get(btnNFC).onClick = OnClickNFC;
        UIEventListener.Get(btnQrcode).onClick = OnClickQrCode;
        UIEventListener.Get(GameUtility.FindDeepChild(gameObject, "btnClose").gameObject).onClick = OnClickClose;
    }

    private void OnClickClose(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        PlatformTools.StopNFCScan();
        UIManager.GetInstance().ReturnWindow();
    }

    /// <summary>
    /// In the Login and Activate modes a tag read here does what UILogin and UIMain do with a QR
    /// code: it logs in, or goes back to the home screen and is handed to UIMain's activation,
    /// which asks first when the account has tops. A tag read by NFC or on the plate goes as an
    /// NFC id.
    /// </summary>
    private void UseTag(string id, bool isQrCode)
    {
        if (scanViewType == ScanViewType.Login)
        {
            UILogin login = UIManager.GetInstance().GetGameWindowScript<UILogin>(WindowID.WindowID_Login);
            // Login requests use type 3 for a QR code and 2 for an NFC id, unlike the
            // CG_GET_TOP_BASIC_INFO requests in OnMessage, where NFC is 1 and QR is 2. The reply
            // is handled by the login window's own callback.
            SpObject req = new SpObject(SpObject.ArgType.Table, "type", isQrCode ? 3 : 2, "id", id);
            Message.Send(MsgType.CG_LOGIN, req, login.Login_Callback);
        }
        else
        {
            // The main window is shown before its script is fetched and given the notification.
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Main);
            UIMain main = UIManager.GetInstance().GetGameWindowScript<UIMain>(WindowID.WindowID_Main);
            // Only the activation's reply loads the profile: a load from the show as well could
            // answer after it and show the first top again.
            main.StopCoroutine("GetPlayerInfo");
            main.OnMessage(new Notification(isQrCode ? "qrcode_get" : "nfc_id_get", id));
        }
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

        // The tip labels and the error mark are hidden on each show. The id and top labels keep
        // their last values until a scan button resets them.
        tips.SetActive(false);

        lblTips2.gameObject.SetActive(false);

        ErrorObj.SetActive(false);
    }

    public override void HideWindowDirectly()
    {
        base.HideWindowDirectly();

        RemoveMessage(this, MessageList);
    }

    /// <summary>
    /// Starts a plate scan when Bluetooth is supported. The plate_connect message later starts the
    /// plate's work and sets GameData.isReceiveBle.
    /// </summary>
    private void OnClickBLE(GameObject go)
    {
        if( GameData.isSupportBle == true)
        {
            lblTips2.gameObject.SetActive(true);

            PlatformTools.StartBleScan();

            lblTips2.text = "正在连接对战盘。。。";
        }
        else
        {
            UIManager.GetInstance().ShowTipsView("手机不支持蓝牙功能");
        }
    }

    /// <summary>
    /// Clears the labels, then starts an NFC scan and marks it as pending in isUseNfc.
    /// </summary>
    private void OnClickNFC(GameObject go)
    {
        ResetView();

        if (GameData.isSupportNfc == true)
        {
            isUseNfc = true;

            tips.SetActive(true);

            PlatformTools.StartNFCScan();

            lblTips.text = "开启NFC扫描。。。";
        }
        else
        {
            UIManager.GetInstance().ShowTipsView("手机不支持NFC");
        }
    }

    /// <summary>
    /// Clearing isUseNfc and stopping NFC first keeps OnApplicationFocus from restarting an NFC
    /// scan when focus comes back.
    /// </summary>
    private void OnClickQrCode(GameObject go)
    {
        isUseNfc = false;

        PlatformTools.StopNFCScan();

        tips.SetActive(false);

        PlatformTools.StartQRCodeScan();

        ResetView();
    }

    private void ResetView()
    {
        lblnfcid.text = "NULL";
        lblqrcode.text = "NULL";
        lbltopname.text = "NULL";
        lbltoptype.text = "NULL";
        lbltopid.text = "NULL";
    }


    public override void OnMessage(IMessage message)
    {
        string name = message.Name;
        // In any mode other than ShowTopData the three id messages end here. The id cases in the
        // switch below therefore run only in ShowTopData mode.
        if (scanViewType != ScanViewType.ShowTopData && (name == "nfc_id_get" || name == "qrcode_get" || name == "ble_nfc_id_get"))
        {
            isUseNfc = false;
            tips.SetActive(false);
            UseTag((string)message.Body, name == "qrcode_get");
            return;
        }
        switch (name)
        {
            case "nfc_not_support":
                {
                    UIManager.GetInstance().ShowTipsView("手机不支持NFC");
                }
                break;
            case "nfc_not_open":
                {
                    UIManager.GetInstance().ShowTipsView("NFC没开启");
                }
                break;
            case "nfc_id_get":
                {
                    // A tag was read, so the pending flag is cleared and OnApplicationFocus will
                    // not restart the scan.
                    isUseNfc = false;
                    tips.SetActive(false);

                    string nfcId = (string)message.Body;

                    lblnfcid.text = nfcId;

                    ErrorObj.SetActive(false);

                    // Looks the top up by NFC id, with type 1.
                    SpObject req = new SpObject(SpObject.ArgType.Table, "type", 1 , "id", nfcId);
                    Message.Send(MsgType.CG_GET_TOP_BASIC_INFO, req, Get_Top_Basic_Info_Callback);
                }
                break;
			case "qrcode_get":
				{
                    string qrcode = (string)message.Body;

                    lblqrcode.text = qrcode;

                    ErrorObj.SetActive(false);

                    // Looks the top up by QR code, with type 2.
                    SpObject req = new SpObject(SpObject.ArgType.Table, "type", 2 , "id", qrcode);
                    Message.Send(MsgType.CG_GET_TOP_BASIC_INFO, req, Get_Top_Basic_Info_Callback);
                }
				break;
            case "nfc_enter_setting_false":
                {
                    isUseNfc = false;
                    tips.SetActive(false); 
                }
                break;

            case "plate_connect":
                {
                    lblTips2.text = "已连接对战盘";

                    PlatformTools.StartBleWork(); 

                    GameData.isReceiveBle = true;
                }
                break;
            case "plate_disconnect":
                {
                    lblTips2.gameObject.SetActive(false);
                }
                break;
            case "ble_nfc_id_get":
                {
                    // A plate read clears the old top labels first, then looks the id up as an NFC
                    // id with type 1.
                    ble_nfc_id = (string)message.Body;

                    ResetView();

                    lblnfcid.text = ble_nfc_id;

                    ErrorObj.SetActive(false);

                    SpObject req = new SpObject(SpObject.ArgType.Table, "type", 1 , "id", ble_nfc_id);
                    Message.Send(MsgType.CG_GET_TOP_BASIC_INFO, req, Get_Top_Basic_Info_Callback);
                }
                break;
        }
    }

    private void GetTopInfoDelay()
    {
        lblnfcid.text = ble_nfc_id;

        SpObject req = new SpObject(SpObject.ArgType.Table, "type", 1 , "id", ble_nfc_id);
        Message.Send(MsgType.CG_GET_TOP_BASIC_INFO, req, Get_Top_Basic_Info_Callback);
    }

    /// <summary>
    /// On OK with err_code 0, fills every label from the server's record, overwriting the id just
    /// shown with the stored NFC id and QR code. A non-zero code shows the error mark, and a null
    /// response on OK changes nothing.
    /// </summary>
    public void Get_Top_Basic_Info_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.OK)
        {
            UIManager.GetInstance().HideNetDelay();
            if (response != null)
            {
                int errCode = response["err_code"].AsInt();
                if (errCode == 0)
                {
                    lblnfcid.text = response["top_nfcid"].AsString();
                    lblqrcode.text = response["top_qrcode"].AsString();

                    lbltopname.text = response["top_name"].AsString();
                    lbltoptype.text = response["top_type"].AsInt().ToString();
                    lbltopid.text = response["top_id"].AsInt().ToString();
                }
                else
                {
                    ErrorObj.SetActive(true);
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
            // On timeout, the first button resends the same request object with this callback. The
            // second button closes the box and, when no plate is in use and NFC was the last
            // connection type, restarts the NFC scan.
            UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_is_connect_again"), (GameObject go)=>
                {
                    Message.Send(MsgType.CG_GET_TOP_BASIC_INFO, request, Get_Top_Basic_Info_Callback);
                    UIManager.GetInstance().CloseMessageBox();
                },
                (GameObject go)=>{
                    if (GameData.isUsePlate == false && GameData.playerData.lastConnectType == ConnectType.NFC)
                    {
                        PlatformTools.StartNFCScan();
                    }
                    UIManager.GetInstance().CloseMessageBox();
                });
        }
    }

    /// <summary>
    /// Unity calls this when the app gains or loses focus. Regaining focus while an NFC scan is
    /// pending starts the scan again.
    /// </summary>
    private void OnApplicationFocus(bool focusStatus)
    {
        if(focusStatus && isUseNfc)
        {
            PlatformTools.StartNFCScan();
        }

    }
}
