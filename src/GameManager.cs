/*
 * A singleton that starts the app and pumps networking every frame. Start runs Init once, which
 * loads config and player data, requests the store version, opens the player or coach window and
 * starts analytics. The reply flows through OnVersionResponse into ShowVersionResult, which sets
 * GameData.isCanPlay and isSaveVersion; Check_Need_Update_Callback makes the same play-or-update
 * decision for a server reply.
 */
using UnityEngine;
using SimpleJSON;

public class GameManager : MonoBehaviour {

    public static GameManager Instance;

    private const string UmengAppKey = "YOUR_UMENG_APP_KEY";

    float heartTime = 0.0f;
    float netTipTime = 0.0f;

	public GameManager()
    {
     
    }

   
    void Awake()
    {
        // Each new instance overwrites Instance; surviving scene loads keeps the per-frame pumping
        // in Update running.
        Instance = this;

        DontDestroyOnLoad(gameObject); 
    }

	// Use this for initialization
	void Start () {
        Init();
    }

    void Init()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        PlatformTools.SetLanguage((int)ConfigData.LANGUAGE);
        ConfigData.instance.XMLLoad();
        GameData.playerData.InitPlayerData();
        PlatformTools.GetHardwareStatus();
        // The reply arrives through OnVersionResponse; isCanPlay is set there, not in Init.
        CheckVersionUpdate();

        // A value of 0 opens the regular window; any other value, not only 1, opens the coach
        // window.
        if (GameData.playerData.is_coach == 0)
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Main, null);
        }
        else
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_MainCoach, null);
        }

        PlatformTools.IsShopOpened();
        PlatformTools.GetInnerBuyGoods();

        // The channel comes from the runtime platform, so editor and desktop runs report
        // "Unknown".
        string channel;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            channel = "App Store";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            channel = "Android";
        }
        else
        {
            channel = "Unknown";
        }
        Umeng.Analytics.StartWithAppKeyAndChannelId(UmengAppKey, channel);
    }

    public void CheckVersionUpdate()
    {
        // Default URL, kept on platforms other than iOS and Android and for languages other than
        // ZH_CN and EN_US.
        string qqStoreUrl = "http://mapp.qzone.qq.com/cgi-bin/mapp/mapp_info?type=appinfo&appid=YOUR_QQ_APP_ID&packageName=&platform=touch&network_type=unknown&resolution=1920x1080";
        string url = qqStoreUrl;

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (ConfigData.LANGUAGE == Language.ZH_CN)
            {
                url = "http://itunes.apple.com/cn/lookup?id=YOUR_APP_STORE_ID_CN";
            }
            else if (ConfigData.LANGUAGE == Language.EN_US)
            {
                url = "http://itunes.apple.com/cn/lookup?id=YOUR_APP_STORE_ID_EN";
            }
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            if (ConfigData.LANGUAGE == Language.ZH_CN)
            {
                url = qqStoreUrl;
            }
            else if (ConfigData.LANGUAGE == Language.EN_US)
            {
                url = "http://store-version.example/tools/android-store-version/?package=com.VallaLor.MagicTopEng";
            }
        }

        HttpHelper.Request(url, MethodTypeInfo.GET, null, OnVersionResponse, ResponseTypeInfo.TEXT);
    }

    private void OnVersionResponse(object obj)
    {
        // A missing, empty or "error" reply allows play without calling ShowVersionResult, so
        // isSaveVersion is untouched and UPDATE_RECHARGE_BTN is not sent.
        if (obj == null || obj.ToString() == string.Empty || obj.ToString() == "error")
        {
            GameData.isCanPlay = true;
            return;
        }

        JSONNode json = JSONNode.Parse(obj.ToString());
        string storeVersion = string.Empty;

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (json["resultCount"].AsInt > 0)
            {
                storeVersion = json["results"][0]["version"].Value;
            }
            else
            {
                storeVersion = Config.version;
            }
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            if (ConfigData.LANGUAGE == Language.ZH_CN)
            {
                // Relies on the same platform and language branch CheckVersionUpdate used to pick
                // the URL, so the JSON shape matches.
                storeVersion = json["app"][0]["versionName"].Value;
            }
            else if (ConfigData.LANGUAGE == Language.EN_US)
            {
                storeVersion = json["version"] != null ? json["version"].Value : Config.version;
            }
        }

        // On other platforms or languages storeVersion stays empty and is still compared.
        ShowVersionResult(GameData.CheckIsNeedUpdateVersion(storeVersion));
    }

    // Update is called once per frame
    void Update()
    {
        // Socket events, delayed or timed-out messages, then received messages are processed each
        // frame on the main thread.
        SocketManager.Dispatch();
        Message.ProcessTimeDelayOrOut();
        Message.ProcessReceive();

        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_is_exit_game"),
                go =>
                {
                    if (GameData.playerData.account != string.Empty)
                    {
                        GameData.playerData.SavePlayerData();
                        Umeng.GA.ProfileSignOff();
                    }
                    Application.Quit();
                },
                go => UIManager.GetInstance().CloseMessageBox());
        }
    }

    void OnDestroy()
    {
        Debug.Log("on gamemanager destory socket");
        SocketManager.Disconnect();
        Debug.Log("~GameManager was destroyed");

    }

	void OnApplicationFocus(bool focusStatus)
    {
        // With no account there is no analytics profile, so focus changes are ignored.
        if (GameData.playerData.account == string.Empty)
        {
            return;
        }

        if (focusStatus)
        {
            Umeng.GA.ProfileSignIn(GameData.playerData.account);
        }
        else
        {
            Umeng.GA.ProfileSignOff();
        }
    }

    /// <summary>
    /// Result 0 allows play, 1 shows a box whose only action opens the update URL, and 2 offers
    /// update or continue; unlike ShowVersionResult it never sets isSaveVersion. TimeDelay leaves
    /// isCanPlay unchanged, any other failure allows play.
    /// </summary>
    public void Check_Need_Update_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.Success)
        {
            UIManager.GetInstance().HideNetDelay();
            int result = response["result"].AsInt();
            if (result == 0)
            {
                GameData.isCanPlay = true;
            }
            else if (result == 1)
            {
                UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_need_update_version"), OpenUpdateUrl, string.Empty);
            }
            else if (result == 2)
            {
                UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_is_need_update_version"), OpenUpdateUrl,
                    go =>
                    {
                        GameData.isCanPlay = true;
                        UIManager.GetInstance().CloseMessageBox();
                    });
            }
        }
        else if (timeCode != TimeCode.TimeDelay)
        {
            GameData.isCanPlay = true;
        }
    }

    /// <summary>
    /// Codes come from GameData.CheckIsNeedUpdateVersion: 0 plays and saves the version, 1 blocks
    /// behind an update box, 2 lets the user update or continue, and 3 plays without saving the
    /// version. Other values set no flags.
    /// </summary>
    private void ShowVersionResult(int result)
    {
        if (result == 0)
        {
            GameData.isCanPlay = true;
            GameData.isSaveVersion = true;
        }
        else if (result == 1)
        {
            // The empty string gives the box no cancel handler, and nothing here sets isCanPlay.
            UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_need_update_version"), OpenUpdateUrl, string.Empty);
        }
        else if (result == 2)
        {
            UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_is_need_update_version"), OpenUpdateUrl,
                go =>
                {
                    GameData.isCanPlay = true;
                    GameData.isSaveVersion = true;
                    UIManager.GetInstance().CloseMessageBox();
                });
        }
        else if (result == 3)
        {
            GameData.isCanPlay = true;
            GameData.isSaveVersion = false;
        }

        // Sent for every result code, before the user answers any box shown above.
        Facade.Instance.SendMessageCommand(NotiConst.UPDATE_RECHARGE_BTN, null);
    }

    private void OpenUpdateUrl(GameObject go)
    {
        // Opens the update page only on iOS and Android; elsewhere the click does nothing.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL(Config.updateUrl);
        }
    }

}
