/*
 * Runs the main lobby window. On each show it fills the head, coin and top panel from
 * GameData.playerData, subscribes to the names in MessageList, and starts two coroutines:
 * GetPlayerInfo, which loads the profile, friend tips, task list and chat tips from the server,
 * and LoopShowTopModel, which switches the model mode of a locked top. Server callbacks write into
 * GameData and then call UpdateViewWithPlayerData, the common refresh path that recomputes button
 * visibility and repositions the grids. curShowTopIndex is an index into the activated tops
 * followed by the default tops, and GetCurShowTopData turns it into a TopData. HideWindowDirectly
 * removes the message subscriptions and unregisters the protocol callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// InitWindowOnAwake binds the widgets and click handlers once. ShowWindow and HideWindowDirectly
/// then run as a pair on every show and hide, because each show registers the message list again.
/// </summary>
public class UIMain:UIBaseWindow
{
    private UISprite headIcon;
    private UIProgressBar expProBar;
    private UILabel lblLevelName;
    private UISprite levelIcon;
    private UILabel lblPlayerName;
    private UILabel lblCoinCnt;
    private GameObject btnTask;
    private GameObject taskHot;
    private GameObject btnShop;
    private GameObject btnCommunity;
    private GameObject communityHot;
    private GameObject btnArena;
    private GameObject btnRank;
    private GameObject btnPlay;
    private GameObject btnCoinAdd;
    private GameObject btnHunliAdd;
    private UILabel lblLeftTime;
    private UILabel lblID;
    private GameObject hunliObj;
    private UILabel lblHunli;
    private UILabel lblTopName;
    private GameObject btnLock;
    private GameObject btnTurnLeft;
    private GameObject btnTurnRight;
    private GameObject btnChangeMod;
    private GameObject btnNameModify;
    private GameObject guideObj;
    private GameObject btnBuyTop;
    private GameObject btnMiniGame;
    private GameObject btnUnwrap;
    private GameObject btnPet;
    private GameObject btnChangeHunli;
    private UIGrid accessoryGrid;
    private GameObject btnPetInfo;
    private GameObject btnHaloInfo;
    private GameObject btnSkinInfo;
    private UIGrid iconGrid;
    private GameObject btnFriendRequest;
    private GameObject btnMatchResult;
    private GameObject btnWinRate;
    private UILabel lblBtnWinRate;
    private GameObject winRateView;
    private UILabel lblWinCnt;
    private UILabel lblAllCnt;
    private UISprite winRateSp;
    private UILabel lblWinRate;
    private GameObject rateMask;
    private GameObject btnActivity;
    private GameObject activityIconBright;
    private GameObject btnHelp;
    private GameObject btnSystem;
    private GameObject btnBindGift;
    private GameObject btnCycc;
    private GameObject btnRecharge;
    private UIGrid rightIconGrid;
    private UIGrid buttomGrid;
    private GameObject btnScroll;
    private GameObject buttomBtnListObj;
    private UIGrid leftBtnGrid;
    private GameObject leftBtnListObj;
    private GameObject btnSystemNotice;
    private GameObject btnQQReward;
    /// <summary>
    /// Ranges from 0 to totalTopCnt - 1. Values below activatedTops.Count select an activated top,
    /// and the rest select defaultTops at an offset. For example, with 2 activated tops, index 3
    /// means defaultTops[1]. It is reset to 0 on every show and every profile load.
    /// </summary>
    private int curShowTopIndex;
    /// <summary>
    /// When set, the next scanned tag is looked up with CG_GET_TOP_INFO to check it before
    /// unwrapping, instead of being activated. OnMessage clears it as soon as it uses it.
    /// </summary>
    private bool isUnwrap;
    /// <summary>
    /// True until the first ShowWindow, which clears it and forces the button lists to count as
    /// expanded.
    /// </summary>
    private bool isFirstEnter;
    /// <summary>
    /// Lock for the collapse button. OnClickBtnScroll clears it when it starts the tweens, so
    /// further clicks are ignored until TwScaleCallback sets it back.
    /// </summary>
    private bool isCanScroll;
    /// <summary>
    /// True while the bottom and left button lists count as expanded. OnClickBtnScroll uses it to
    /// choose between playing the tweens forward or in reverse, and flips it each time.
    /// </summary>
    private bool isOpenScroll;

    /// <summary>
    /// Static, so it outlives any one window instance. Active_Top_Callback sets it after a
    /// successful activation. The next Char_Info_Callback that receives a tops list uses it to
    /// snapshot the old top ids and then clears it.
    /// </summary>
    public static bool isActivityTop;
    
    /// <summary>
    /// Message names registered in ShowWindow and removed in HideWindowDirectly. OnMessage switches
    /// on these same strings, so a name added here needs a matching case there.
    /// </summary>
    private List<string> MessageList;
    
    public UIMain()
    {
        // These start values mean the first show treats the button lists as expanded and the
        // collapse button as ready.
        isFirstEnter = true;
        isCanScroll = true;
        isOpenScroll = true;

        MessageList = new List<string>
        {
            "plate_disconnect",
            "user_data_update",
            "hide_btn_friend_request",
            "change_top_name",
            "qrcode_get",
            "get_user_info",
            "exchange_hunli_success",
            "update_recharge_btn",
            "share_qzone_reward"
        };
    }

    /// <summary>
    /// Static, so the analytics profile sign-in is sent at most once per process. GetPlayerInfo and
    /// the get_user_info message both check and set it.
    /// </summary>
    static bool isSignIn = false;

    public override void InitWindowOnAwake()
    {
        // The window id is assigned before InitWindowData and the base initialisation run, so both
        // see the right id.
        windowID = WindowID.WindowID_Main;
        InitWindowData();
        base.InitWindowOnAwake();

        // All paths are relative to this window's root object. Each plain lookup dereferences
        // .gameObject, so if a path stops matching the prefab and the lookup returns null,
        // initialisation throws here rather than later on a click.
        headIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "HeadMsg/HeadIcon");
        expProBar = GameUtility.FindDeepChild<UIProgressBar>(gameObject, "HeadMsg/Msg/ExpBg");
        lblLevelName = GameUtility.FindDeepChild<UILabel>(gameObject, "HeadMsg/Msg/lblLevelName");
        levelIcon = GameUtility.FindDeepChild<UISprite>(gameObject, "HeadMsg/Msg/levelIcon");
        lblPlayerName = GameUtility.FindDeepChild<UILabel>(gameObject, "HeadMsg/Msg/lblPlayerName");
        lblCoinCnt = GameUtility.FindDeepChild<UILabel>(gameObject, "CoinMsg/lblCnt");
        btnCoinAdd = GameUtility.FindDeepChild(gameObject, "CoinMsg/BtnAdd").gameObject;
        btnTask = GameUtility.FindDeepChild(gameObject, "leftBtnList/Grid/BtnTask").gameObject;
        taskHot = GameUtility.FindDeepChild(gameObject, "leftBtnList/Grid/BtnTask/hot").gameObject;
        btnShop = GameUtility.FindDeepChild(gameObject, "BtnShop").gameObject;
        btnCommunity = GameUtility.FindDeepChild(gameObject, "leftBtnList/Grid/BtnCommunity").gameObject;
        communityHot = GameUtility.FindDeepChild(gameObject, "leftBtnList/Grid/BtnCommunity/hot").gameObject;
        btnArena = GameUtility.FindDeepChild(gameObject, "buttomBtnList/Grid/BtnArena").gameObject;
        btnRank = GameUtility.FindDeepChild(gameObject, "leftBtnList/Grid/BtnRank").gameObject;
        btnPlay = GameUtility.FindDeepChild(gameObject, "BtnPlay").gameObject;
        hunliObj = GameUtility.FindDeepChild(gameObject, "MagicTopMsg/Hunli").gameObject;
        lblHunli = GameUtility.FindDeepChild<UILabel>(gameObject, "MagicTopMsg/Hunli/valuebg/hunliValue");
        lblTopName = GameUtility.FindDeepChild<UILabel>(gameObject, "MagicTopMsg/MagicTopName/Label");
        btnNameModify = GameUtility.FindDeepChild(gameObject, "MagicTopMsg/btnNameModify").gameObject;
        btnLock = GameUtility.FindDeepChild(gameObject, "MagicTopMsg/btnLock").gameObject;
        btnTurnLeft = GameUtility.FindDeepChild(gameObject, "MagicTopMsg/TurnLeft").gameObject;
        btnTurnRight = GameUtility.FindDeepChild(gameObject, "MagicTopMsg/TurnRight").gameObject;
        btnHunliAdd = GameUtility.FindDeepChild(gameObject, "MagicTopMsg/btnHunliAdd").gameObject;
        lblLeftTime = GameUtility.FindDeepChild<UILabel>(gameObject, "MagicTopMsg/lblLeftTime");
        btnChangeMod = GameUtility.FindDeepChild(gameObject, "MagicTopMsg/btnChangeMod").gameObject;
        guideObj = GameUtility.FindDeepChild(gameObject, "MagicTopMsg/Guide").gameObject;
        btnBuyTop = GameUtility.FindDeepChild(gameObject, "MagicTopMsg/btnBuyTop").gameObject;
        btnMiniGame = GameUtility.FindDeepChild(gameObject, "leftBtnList/Grid/btnMiniGame").gameObject;
        btnUnwrap = GameUtility.FindDeepChild(gameObject, "MagicTopMsg/btnUnwrap").gameObject;
        lblID = GameUtility.FindDeepChild<UILabel>(gameObject, "HeadMsg/idbg/lblID");
        btnPet = GameUtility.FindDeepChild(gameObject, "MagicTopMsg/btnPet").gameObject;
        btnChangeHunli = GameUtility.FindDeepChild(gameObject, "MagicTopMsg/Hunli/btnChangeHunli").gameObject;
        accessoryGrid = GameUtility.FindDeepChild<UIGrid>(gameObject, "MagicTopMsg/accessoryGrid");
        btnPetInfo = GameUtility.FindDeepChild(gameObject, "MagicTopMsg/accessoryGrid/btnPetInfo").gameObject;
        btnHaloInfo = GameUtility.FindDeepChild(gameObject, "MagicTopMsg/accessoryGrid/btnHaloInfo").gameObject;
        btnSkinInfo = GameUtility.FindDeepChild(gameObject, "MagicTopMsg/accessoryGrid/btnSkinInfo").gameObject;
        iconGrid = GameUtility.FindDeepChild<UIGrid>(gameObject, "IconList");
        btnFriendRequest = GameUtility.FindDeepChild(gameObject, "IconList/btnFriendRequest").gameObject;
        btnMatchResult = GameUtility.FindDeepChild(gameObject, "IconList/btnMatchResult").gameObject;
        btnHelp = GameUtility.FindDeepChild(gameObject, "IconList/btnHelp").gameObject;
        btnWinRate = GameUtility.FindDeepChild(gameObject, "MagicTopMsg/btnWinRate").gameObject;
        lblBtnWinRate = GameUtility.FindDeepChild<UILabel>(gameObject, "MagicTopMsg/btnWinRate/winRate");
        winRateView = GameUtility.FindDeepChild(gameObject, "MagicTopMsg/winRateView").gameObject;
        lblWinCnt = GameUtility.FindDeepChild<UILabel>(gameObject, "MagicTopMsg/winRateView/winCnt");
        lblAllCnt = GameUtility.FindDeepChild<UILabel>(gameObject, "MagicTopMsg/winRateView/allCnt");
        winRateSp = GameUtility.FindDeepChild<UISprite>(gameObject, "MagicTopMsg/winRateView/winRateSp");
        lblWinRate = GameUtility.FindDeepChild<UILabel>(gameObject, "MagicTopMsg/winRateView/winRateSp/winRate");
        rateMask = GameUtility.FindDeepChild(gameObject, "MagicTopMsg/winRateView/mask").gameObject;
        btnActivity = GameUtility.FindDeepChild(gameObject, "buttomBtnList/Grid/btnActivity").gameObject;
        activityIconBright = GameUtility.FindDeepChild(gameObject, "buttomBtnList/Grid/btnActivity/bright").gameObject;
        btnSystem = GameUtility.FindDeepChild(gameObject, "btnSystem").gameObject;
        btnBindGift = GameUtility.FindDeepChild(gameObject, "rightIcons/btnBindGift").gameObject;
        btnCycc = GameUtility.FindDeepChild(gameObject, "buttomBtnList/Grid/btnCycc").gameObject;
        btnRecharge = GameUtility.FindDeepChild(gameObject, "rightIcons/btnRecharge").gameObject;
        rightIconGrid = GameUtility.FindDeepChild<UIGrid>(gameObject, "rightIcons");
        buttomBtnListObj = GameUtility.FindDeepChild(gameObject, "buttomBtnList").gameObject;
        buttomGrid = GameUtility.FindDeepChild<UIGrid>(gameObject, "buttomBtnList/Grid");
        btnScroll = GameUtility.FindDeepChild(gameObject, "BtnScroll").gameObject;
        leftBtnGrid = GameUtility.FindDeepChild<UIGrid>(gameObject, "leftBtnList/Grid");
        leftBtnListObj = GameUtility.FindDeepChild(gameObject, "leftBtnList").gameObject;
        btnSystemNotice = GameUtility.FindDeepChild(gameObject, "buttomBtnList/Grid/btnNotice").gameObject;
        btnQQReward = GameUtility.FindDeepChild(gameObject, "IconList/btnQQReward").gameObject;

        // Tapping the head icon opens settings. btnCoinAdd and btnRecharge below share
        // OnClickCoinAdd, so both open the recharge window.
        UIEventListener.Get(headIcon.gameObject).onClick = OnClickSettings;
        UIEventListener.Get(btnTask).onClick = OnClickTask;
        UIEventListener.Get(btnShop).onClick = OnClickShop;
        UIEventListener.Get(btnCommunity).onClick = OnClickCommunity;
        UIEventListener.Get(btnArena).onClick = OnClickArena;
        UIEventListener.Get(btnRank).onClick = OnClickRank;
        UIEventListener.Get(btnPlay).onClick = OnClickPlay;
        UIEventListener.Get(btnCoinAdd).onClick = OnClickCoinAdd;
        UIEventListener.Get(btnRecharge).onClick = OnClickCoinAdd;
        UIEventListener.Get(btnLock).onClick = OnClickLock;
        UIEventListener.Get(btnTurnLeft).onClick = OnClickTurnLeft;
        UIEventListener.Get(btnTurnRight).onClick = OnClickTurnRight;
        UIEventListener.Get(btnHunliAdd).onClick = OnClickHunliAdd;
        UIEventListener.Get(btnChangeMod).onClick = OnClickChangeMod;
        UIEventListener.Get(btnWinRate).onClick = OnClickWinRate;
        UIEventListener.Get(rateMask).onClick = OnClickRateMask;
        // The friend-request and match-result icons open their windows directly from inline
        // handlers.
        UIEventListener.Get(btnFriendRequest).onClick = delegate(GameObject go)
        {
            SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_FriendRequest);
        };
        UIEventListener.Get(btnMatchResult).onClick = delegate(GameObject go)
        {
            SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_SmallMatchRank);
        };

        UIEventListener.Get(btnNameModify).onClick = OnClickNameModify;
        // Tapping the hunli panel only shows a tip. If the shown top's hunli is below
        // ModelManager.Instance.showHunShouValue, the tip includes that threshold; otherwise a
        // different fixed tip is shown.
        UIEventListener.Get(hunliObj).onClick = delegate(GameObject obj) 
        {
            if (GetCurShowTopData().hunli < ModelManager.Instance.showHunShouValue)
            {
                UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_hunli_enough_shou", ModelManager.Instance.showHunShouValue.ToString()));
            }
            else 
            {
                UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_shou_minus_hunli_each_day"));
            }
        };
        UIEventListener.Get(btnActivity).onClick = OnClickActivity;
        UIEventListener.Get(btnBuyTop).onClick = OnClickBuyTop;
        UIEventListener.Get(btnHelp).onClick = OnClickHelp;
        UIEventListener.Get(btnSystem).onClick = OnClickSytem;
        UIEventListener.Get(btnMiniGame).onClick = OnClickMiniGame;
        UIEventListener.Get(btnUnwrap).onClick = OnClickUnwrap;
        UIEventListener.Get(btnBindGift).onClick = OnClickBindGift;
        UIEventListener.Get(btnPet).onClick = OnClickPet;
        UIEventListener.Get(btnPetInfo).onClick = OnClickPetInfo;
        UIEventListener.Get(btnHaloInfo).onClick = OnClickHaloInfo;
        UIEventListener.Get(btnSkinInfo).onClick = OnClickSkinInfo;
        UIEventListener.Get(btnChangeHunli).onClick = OnClickExchangeHunli;
        UIEventListener.Get(btnCycc).onClick = OnClickCycc;
        UIEventListener.Get(btnScroll).onClick = OnClickBtnScroll;

        UIEventListener.Get(btnSystemNotice).onClick = OnClickSystemNotice;
        UIEventListener.Get(btnQQReward).onClick = OnClickGetShareQQReward;
    }

    public override void InitWindowData()
    {
        base.InitWindowData();
        // These settings are read by the window manager through windowData: the show mode, the
        // window type, and the flag marking this as a start window.
        windowData.showMode = UIWindowShowMode.HideOther;
        windowData.windowType = UIWindowType.Normal;
        windowData.isStartWindow = true;
    }

    public override void ShowWindow()
    {
        base.ShowWindow();

        // Counts every show of this window. GetPlayerInfo shows the advert only while the count is
        // at most 1, so the second and later shows (count 2 and up) never show it.
        GameData.showUIMainCnt += 1;

        // The scene setup runs before any widget update: model rotation is enabled, the scene
        // effect and main camera are set up, and the main background is shown.
        ModelManager.Instance.SetIsCanRotation(true);
        UIManager.GetInstance().ShowSceneEffect();
        ModelManager.Instance.SetMainCamera();
        UIManager.GetInstance().ShowBackgroundByType(BackgroundImgType.Main_BG);

        // Must stay paired with RemoveMessage in HideWindowDirectly. Otherwise a second show would
        // register this window for the same names again.
        RegisterMessage(this, MessageList);

        // Each show starts on the first top: the first activated top if there is one, otherwise
        // the first default top. ResetTopShowType below also resets the model modes.
        curShowTopIndex = 0;
        // The friend-request, match-result and system icons start hidden until the server replies.
        // The share reward button follows GameData.isCanGetShareReward. UpdateViewWithPlayerData
        // then recomputes btnSystem at once from the cached chat data.
        btnFriendRequest.SetActive(false);
        btnMatchResult.SetActive(false);
        btnSystem.SetActive(false);
        btnQQReward.SetActive(GameData.isCanGetShareReward);
        rightIconGrid.Reposition();
        GameData.playerData.ResetTopShowType();

        UpdateViewWithPlayerData();
        // Coroutines are started by name so they can be stopped by name with
        // StopCoroutine(string). Unity only stops a coroutine that way if it was started with the
        // string form.
        StartCoroutine("GetPlayerInfo");

        SoundManager.instance.PlayingBackMusic(MusicType.ENDING_SONG);

        // OnClickChangeMod stops this loop by name when the user switches the model mode of a
        // default top. Only the next ShowWindow starts it again.
        StartCoroutine("LoopShowTopModel");

        // Only the first show forces the lists to count as expanded. Later shows keep whatever the
        // collapse button last set.
        if (isFirstEnter)
        {
            isFirstEnter = false;
            isOpenScroll = true;
        }
    }

    /// <summary>
    /// Polls the shown top once per frame. While that top is locked, the loop waits 5 s if showType
    /// is 0 or 10 s otherwise. It then reads the shown top again, because the user may have turned
    /// to another top during the wait. If the top is still locked, the loop flips the showType of
    /// the default top at the current offset and shows it again. For example, a locked top in mode
    /// 0 waits 5 s, switches to mode 1, waits 10 s and switches back.
    /// </summary>
    IEnumerator LoopShowTopModel()
    {
        while (true) 
        {
            TopData showTopData = GetCurShowTopData();
            if (showTopData.isLock) 
            {
                if (showTopData.showType == 0)
                {
                    yield return new WaitForSeconds(5.0f);
                }
                else 
                {
                    yield return new WaitForSeconds(10.0f);
                }

                showTopData = GetCurShowTopData();
                if (showTopData.isLock) 
                {
                    // Indexes defaultTops with the same offset GetCurShowTopData uses for indexes
                    // past the activated tops.
                    if (GameData.playerData.defaultTops[curShowTopIndex - GameData.playerData.activatedTops.Count].showType == 0) {
                        GameData.playerData.defaultTops[curShowTopIndex - GameData.playerData.activatedTops.Count].showType = 1;
                    }
                    else {
                        GameData.playerData.defaultTops[curShowTopIndex - GameData.playerData.activatedTops.Count].showType = 0;
                    }
                    ModelManager.Instance.ShowTopInMainUI(GameData.playerData.defaultTops[curShowTopIndex - GameData.playerData.activatedTops.Count]);
                }
            }
            // When the shown top is unlocked nothing changes. The loop just yields to the next
            // frame and checks again.
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Waits 0.1 s, then waits a frame at a time until GameData.isCanPlay is true. After that it
    /// may show the advert, and sends four startup requests when an account is set. Without an
    /// account it ends without contacting the server, so a logged-out player only sees the
    /// placeholder view.
    /// </summary>
    IEnumerator GetPlayerInfo()
    {
        yield return new WaitForSeconds(0.1f);

        while (!GameData.isCanPlay)
        {
            yield return new WaitForEndOfFrame();
        }

        // The advert needs all three conditions: this is the first show by showUIMainCnt,
        // GameData.IsShowAdvertising allows it, and the language is ZH_CN.
        if (GameData.showUIMainCnt <= 1 && GameData.IsShowAdvertising() && ConfigData.LANGUAGE == Language.ZH_CN)
        {
            UIManager.GetInstance().ShowAdvertising();
        }


       if (GameData.playerData.account != string.Empty)
       {
            // The same account table is reused as the request body for the profile, friend-tips
            // and task-list requests. The chat-tips request needs an extra acc_type field, so it
            // gets its own table.
            SpObject accountRequest = new SpObject(SpObject.ArgType.Table,"account", GameData.playerData.account);
            Message.Send(MsgType.CG_CHAR_INFO, accountRequest, Char_Info_Callback,true);
 
            Message.Send(MsgType.CG_FRIEND_ADD_TIPS, accountRequest, Friend_Add_Tips_Callback,true);
       
            Message.Send(MsgType.CG_GET_TASK_LIST, accountRequest, Get_Task_List_Callback, true);

            SpObject chatTipsRequest = new SpObject(SpObject.ArgType.Table, "account", GameData.playerData.account, "acc_type", 2);
            Message.Send(MsgType.CG_GET_CHAT_TIPS, chatTipsRequest, Get_Chat_Tips_Callback, true);

            // This flag stays true until some callback clears it. Any non-delay failure in the
            // four callbacks clears it, but the only success that clears it is the chat-tips
            // reply.
            GameData.isGettingUserData = true;

            if (!isSignIn)
            {
                Umeng.GA.ProfileSignIn(GameData.playerData.account);
                isSignIn = true;
            }
       }

        // Ends the coroutine. No further requests are sent from here after the first pass.
        yield return 0;
    }

    public override void HideWindowDirectly()
    {
        // Undoes what ShowWindow set up: model rotation is disabled, the message subscriptions are
        // removed and the top model is hidden.
        base.HideWindowDirectly();
        ModelManager.Instance.SetIsCanRotation(false);
        RemoveMessage(this, MessageList);
        ModelManager.Instance.HideTopInMainUI();
        // Each protocol callback listed here is unregistered, so a reply that arrives after the
        // window hides does not reach that handler.
        Message.RemoveProtocolCallback(MsgType.CG_CHAR_INFO, Char_Info_Callback);
        Message.RemoveProtocolCallback(MsgType.CG_TOP_TRAIN, Top_Train_Callback);
        Message.RemoveProtocolCallback(MsgType.CG_FRIEND_ADD_TIPS, Friend_Add_Tips_Callback);
        Message.RemoveProtocolCallback(MsgType.CG_TOP_CHANGE_NAME, Top_Change_Name_Callback);
        Message.RemoveProtocolCallback(MsgType.CG_GET_TASK_LIST, Get_Task_List_Callback);
        Message.RemoveProtocolCallback(MsgType.CG_GET_ACTIVITY_DATA, Get_Activity_Data_Callback);
        Message.RemoveProtocolCallback(MsgType.CG_ACTIVE_TOP, Active_Top_Callback);
        Message.RemoveProtocolCallback(MsgType.CG_GET_SHARE_REWARD, Get_Share_Reward_Callback);
    }

    /// <summary>
    /// The single refresh path for the whole panel. An empty player name selects the logged-out
    /// placeholders: the default head and badge sprites, empty labels and a zero exp bar. Otherwise
    /// the labels are filled from GameData.playerData and the grade config. After either branch it
    /// recomputes the recharge, arena, task and chat markers, refreshes the top panel, and
    /// repositions the grids because SetActive changed their children.
    /// </summary>
    public void UpdateViewWithPlayerData()
    {
        if (GameData.playerData.name == string.Empty)
        {
            lblPlayerName.text = OTManager.Get("text_not_login");
            lblLevelName.text = string.Empty;
            lblCoinCnt.text = string.Empty;
            expProBar.value = 0;
            headIcon.spriteName = "touxiang1";
            levelIcon.spriteName = "huizhang_1";
            lblID.text = string.Empty;
            btnHelp.SetActive(false);
            btnBindGift.SetActive(false);
            btnCycc.SetActive(false);
        }
        else 
        {
            // Outside ZH_CN the help, bind-gift and competition buttons stay hidden even for a
            // logged-in player. The bind-gift and competition buttons also need their GameData
            // open flags.
            btnCycc.SetActive(GameData.isOpenCycc && ConfigData.LANGUAGE == Language.ZH_CN);
            btnHelp.SetActive(ConfigData.LANGUAGE == Language.ZH_CN);
            btnBindGift.SetActive(GameData.isOpenBindGift && ConfigData.LANGUAGE == Language.ZH_CN);

            lblPlayerName.text = GameData.playerData.name;
            lblLevelName.text = ConfigData.instance.gradeConfig.GetGradeNameByExp(GameData.playerData.exp);
            lblCoinCnt.text = GameData.playerData.gold.ToString();
            expProBar.value = ConfigData.instance.gradeConfig.GetValueToNextLevelName(GameData.playerData.exp);
            // Sprite names are built by appending a number. Icon 3 gives "touxiang3", and a grade
            // level of 2 gives "huizhang_2", so the atlas must contain a sprite for every icon and
            // level value the server can send.
            headIcon.spriteName = "touxiang" + GameData.playerData.icon.ToString();
            levelIcon.spriteName = "huizhang_"+ConfigData.instance.gradeConfig.GetGradeLevelByExp(GameData.playerData.exp).ToString();
            lblID.text = "ID:" + GameData.playerData.userid.ToString();
        }

        // Both recharge entry points need all four conditions: an account, recharge open, ZH_CN
        // and GameData.isSaveVersion. This test checks the account, while the logged-out branch
        // above tests the name, so the two can disagree when only one of them is set.
        btnCoinAdd.SetActive(GameData.playerData.account != string.Empty && GameData.isOpenRecharge && ConfigData.LANGUAGE == Language.ZH_CN && GameData.isSaveVersion);
        btnRecharge.SetActive(GameData.playerData.account != string.Empty && GameData.isOpenRecharge && ConfigData.LANGUAGE == Language.ZH_CN && GameData.isSaveVersion);
        rightIconGrid.Reposition();
        // The arena button's "ui01" child follows GameData.isUsePlate. The plate_disconnect
        // message clears that flag.
        GameUtility.FindDeepChild(btnArena, "ui01").gameObject.SetActive(GameData.isUsePlate);
        taskHot.SetActive(GameData.IsHasTaskReward());
        communityHot.SetActive(GameData.chatData.IsHasTips());
        btnSystem.SetActive(GameData.chatData.IsHasSystemTips());

        // The top panel is refreshed after the player fields, and the grids are repositioned last
        // so they lay out only the children that are active at that point.
        TopsMsgShow();
        UpdateBtnActivityStatus();

        iconGrid.Reposition();
        buttomGrid.Reposition();
    }

    /// <summary>
    /// Fills the top panel for GetCurShowTopData. Whether the shown top is locked decides most
    /// widgets. An unlocked top shows hunli, win rate, training time, accessories and the unwrap
    /// button. A locked top shows the lock button, the buy button (ZH_CN only) and the guide (only
    /// with no account). In both cases it ends by showing the top's model.
    /// </summary>
    private void TopsMsgShow()
    {
        TopData topData = GetCurShowTopData();
        if (topData != null)
        {
            lblHunli.text = OTManager.Get("top_hunli_value") + topData.hunli.ToString();
            lblTopName.text = topData.topName;
            btnLock.SetActive(topData.isLock);
            hunliObj.SetActive(!topData.isLock);
            // The train button is hidden while the top is training. StartLeftTimeShow shows it
            // again when the countdown ends.
            btnHunliAdd.SetActive(!topData.is_train);
            btnMiniGame.SetActive(!topData.isLock);
            // btnMiniGame belongs to the left grid, so the grid is repositioned right after it is
            // toggled.
            leftBtnGrid.Reposition();
            btnChangeHunli.SetActive(!topData.isLock);
            accessoryGrid.gameObject.SetActive(!topData.isLock);

            if (!topData.isLock)
            {
                btnWinRate.SetActive(true);
                lblWinCnt.text = topData.winCnt.ToString();
                lblAllCnt.text = topData.allCnt.ToString();
                // The rate is left at 0 unless there is at least one win, so an allCnt of 0 is
                // never divided by. For example, 3 wins out of 4 gives 0.75: the label shows
                // "75.0%" and the fill amount is 0.75.
                float winRateValue = 0;
                if (topData.winCnt > 0) {
                    winRateValue = (float)topData.winCnt / (float)topData.allCnt;
                }
                lblBtnWinRate.text = OTManager.Get("text_win_cnt") + topData.winCnt.ToString();
                lblWinRate.text = (winRateValue * 100).ToString("0.0") + "%";
                winRateSp.fillAmount = winRateValue;
                btnNameModify.SetActive(true);
                btnBuyTop.SetActive(false);

                guideObj.SetActive(false);

                // A training top with time left restarts the countdown from its stored leftTime. A
                // training top at 0, or a top not training, gets the countdown stopped and the
                // label hidden.
                if (topData.is_train)
                {
                    int leftTime = topData.leftTime;
                    if (leftTime > 0)
                    {
                        lblLeftTime.gameObject.SetActive(true);
                        lblLeftTime.text = Util.ConvertSecondsToString(leftTime);
                        // Both calls use the string name, which is the only form
                        // StopCoroutine(string) can stop.
                        StopCoroutine("StartLeftTimeShow");
                        StartCoroutine("StartLeftTimeShow");
                    }
                    else 
                    {
                        StopCoroutine("StartLeftTimeShow");
                        lblLeftTime.gameObject.SetActive(false);
                    }
                }
                else 
                {
                    StopCoroutine("StartLeftTimeShow");
                    lblLeftTime.gameObject.SetActive(false);
                }

                // Unwrapping is offered only when at least two tops are activated, so an account
                // is never left with none from this button.
                if (GameData.playerData.activatedTops.Count >= 2) {
                    btnUnwrap.SetActive(true);
                }
                else {
                    btnUnwrap.SetActive(false);
                }
                btnPetInfo.SetActive(topData.IsHasPet());
                btnHaloInfo.SetActive(topData.IsHasHalo());
                btnSkinInfo.SetActive(topData.IsHasSkin());
                accessoryGrid.Reposition();
            }
            else
            {
                StopCoroutine("StartLeftTimeShow");
                lblLeftTime.gameObject.SetActive(false);
                btnWinRate.SetActive(false);
                btnNameModify.SetActive(false);
                btnBuyTop.SetActive(ConfigData.LANGUAGE == Language.ZH_CN);

                // The guide appears only for a locked top when no account is set, which points a
                // new player to activation.
                if (GameData.playerData.account == string.Empty)
                {
                    guideObj.SetActive(true);
                }
                else
                {
                    guideObj.SetActive(false);
                }

                btnUnwrap.SetActive(false);
            }

            // The model is shown for locked tops too. LoopShowTopModel then keeps switching the
            // mode of a locked top.
            ModelManager.Instance.ShowTopInMainUI(topData);
        }
    }

    /// <summary>
    /// Counts down once per second from the shown top's leftTime, writing the count back to
    /// TopData. When the count reaches zero, the training is over and the train button shows again.
    /// TopsMsgShow always stops the running copy before starting a new one.
    /// </summary>
    IEnumerator StartLeftTimeShow()
    {
        // The top is captured once. Each decrement is written back into that TopData, so turning
        // away and back resumes from the stored time. With leftTime 3 the label shows 3, 2 and 1,
        // one second apart. It never shows 0; the label is hidden when the loop ends.
        TopData showTopData = GetCurShowTopData();
        int leftTime = showTopData.leftTime;
        while (leftTime > 0)
        {
            lblLeftTime.text = Util.ConvertSecondsToString(leftTime);
            leftTime -= 1;
            showTopData.leftTime = leftTime;
            yield return new WaitForSeconds(1);
        }
        // Only the captured top is marked as no longer training, and the train button comes back
        // for whichever top is shown.
        showTopData.is_train = false;
        lblLeftTime.gameObject.SetActive(false);
        btnHunliAdd.SetActive(true);
        yield return 0;
    }

    /// <summary>
    /// Maps curShowTopIndex onto the two lists. With 2 activated tops, index 1 returns
    /// activatedTops[1] and index 2 returns defaultTops[0]. An index beyond both lists makes the
    /// List indexer throw, so callers rely on curShowTopIndex staying below totalTopCnt.
    /// </summary>
    private TopData GetCurShowTopData()
    {
        TopData topData = null;
        if (curShowTopIndex < GameData.playerData.activatedTops.Count)
        {
            topData = GameData.playerData.activatedTops[curShowTopIndex];
        }
        else
        {
            topData = GameData.playerData.defaultTops[curShowTopIndex - GameData.playerData.activatedTops.Count];
        }
        return topData;
    }

    private void OnClickSettings(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Setting);
    }

    /// <summary>
    /// The task, community and rank buttons all check for an account and show a login tip instead
    /// of the window when it is empty.
    /// </summary>
    private void OnClickTask(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        if (GameData.playerData.account != string.Empty)
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Task);
        }
        else 
        {
            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_please_login"));
        }
    }

    private void OnClickShop(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        // ZH_CN always opens the shop. EN_US opens it only with at least one activated top,
        // otherwise it shows a tip. Any other language does nothing beyond the click sound.
        if (ConfigData.LANGUAGE == Language.ZH_CN) {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Shop);
        }
        else if (ConfigData.LANGUAGE == Language.EN_US) 
        {
            if (GameData.playerData.activatedTops.Count == 0)
            {
                UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_not_top_can_not_open_shop"));
            }
            else
            {
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_Shop);
            }
        }
    }

    private void OnClickCommunity(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        if (GameData.playerData.account != string.Empty)
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Friend);
        }
        else
        {
            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_please_login"));
        }
    }

    private void OnClickArena(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        // The arena needs Bluetooth support, read from GameData.isSupportBle. Without it only a
        // tip appears.
        if (GameData.isSupportBle)
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Arena);
        }
        else 
        {
            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_buletooth_not_support"));
        }
  
    }

    private void OnClickRank(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        if (GameData.playerData.account != string.Empty)
        {
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Rank);
        }
        else 
        {
            UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_please_login"));
        }
    }

    private void OnClickCoinAdd(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Recharge);
        // Each open is also counted as an analytics event, whichever of the two recharge buttons
        // was pressed.
        Umeng.Analytics.Event("recharge_view_open_cnt");
    }

    private void OnClickPlay(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_SelectModel);
    }

    private void OnClickLock(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // Without NFC support the platform QR scanner is started. With NFC the scan window opens
        // in activation mode. OnMessage's qrcode_get branch turns a scanned id into an activation
        // request.
        if (!GameData.isSupportNfc)
        {
            PlatformTools.StartQRCodeScan();
        }
        else 
        {
            UIScan.scanViewType = ScanViewType.Activate;
            UIManager.GetInstance().ShowWindow(WindowID.WindowID_Scan);
        }
        Umeng.Analytics.Event("click_activity_btn");
    }

    private void OnClickTurnLeft(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // Wraps to the last top. With totalTopCnt 5, turning left from index 0 goes to 4.
        // totalTopCnt has to match the combined length of the activated and default tops for
        // GetCurShowTopData to stay in range.
        if (curShowTopIndex > 0)
        {
            curShowTopIndex -= 1;
        }
        else
        {
            curShowTopIndex = GameData.playerData.totalTopCnt - 1;
        }

        TopsMsgShow();
    }

    private void OnClickTurnRight(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // Wraps to the first top. With totalTopCnt 5, turning right from index 4 goes back to 0.
        if (curShowTopIndex < GameData.playerData.totalTopCnt - 1)
        {
            curShowTopIndex += 1;
        }
        else
        {
            curShowTopIndex = 0;
        }

        TopsMsgShow();
    }

    private void OnClickHunliAdd(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        TopData topData = GetCurShowTopData();
        // Training needs an account and a nonzero top_id. A top with id 0 sends nothing.
        if(GameData.playerData.account != string.Empty && topData.top_id != 0)
        {
            SpObject train = new SpObject(SpObject.ArgType.Table, "account", GameData.playerData.account, "top_id", topData.top_id);
            Message.Send(MsgType.CG_TOP_TRAIN, train, Top_Train_Callback, true);
        }
    }

    private void OnClickWinRate(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        winRateView.SetActive(true);
    }

    private void OnClickRateMask(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        winRateView.SetActive(false);
    }

    private void OnClickFriendRequest(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_FriendRequest);
    }

    /// <summary>
    /// Handles the training reply. A delay shows the network-delay indicator, and a timeout hides
    /// it and shows a poor-network tip. On success (err_code 0) the hunli from the reply is added
    /// to the top that was named in the request. err_code 1 means the top is already training. Any
    /// other code only hides the delay indicator.
    /// </summary>
    public void Top_Train_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.TimeOk)
        {
            UIManager.GetInstance().HideNetDelay();
            int err_code = response["err_code"].AsInt();
            if (err_code == 0)
            {
                // The result goes to the top the request named, whichever top is shown now. If it
                // is no longer activated, the local update is skipped.
                TopData trainTop = GameData.playerData.activatedTops.Find(t => t.top_id == SOReader.ReadInt(request, "top_id", 0));
                if (trainTop != null)
                {
                    trainTop.hunli += response["hunli"].AsInt();
                    trainTop.is_train = true;
                    // Training lasts 60 * 60 * 8 = 28800 seconds. If the trained top is the one
                    // shown, the refresh below hides the train button and starts the countdown
                    // from 28800.
                    trainTop.leftTime = 60 * 60 * 8;
                    UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_train_success", trainTop.topName, response["hunli"].AsInt().ToString()));
                    UpdateViewWithPlayerData();

                    // The updated hunli and training state are saved locally before the analytics
                    // event is sent.
                    GameData.playerData.SavePlayerData();

                    Dictionary<string, string> param = new Dictionary<string, string>();
                    param["output_source"] = OTManager.Get("text_output_3");
                    // The gained hunli is sent as the event value, with a localized text as its
                    // output_source.
                    Umeng.Analytics.Event("hunli_output", param, response["hunli"].AsInt());
                }
            }
            else if (err_code == 1)
            {
                UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_trained"));
            }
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

    private void OnClickChangeMod(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // Flips the shown top between model modes 0 and 1 and shows it again. For a default top
        // the automatic LoopShowTopModel is stopped first, so its timed flips don't override the
        // user's choice.
        if (curShowTopIndex < GameData.playerData.activatedTops.Count) {
            if (GameData.playerData.activatedTops[curShowTopIndex].showType == 0) {
                GameData.playerData.activatedTops[curShowTopIndex].showType = 1;
            }
            else {
                GameData.playerData.activatedTops[curShowTopIndex].showType = 0;
            }
            ModelManager.Instance.ShowTopInMainUI(GameData.playerData.activatedTops[curShowTopIndex]);
        }
        else {
            StopCoroutine("LoopShowTopModel");
            if (GameData.playerData.defaultTops[curShowTopIndex - GameData.playerData.activatedTops.Count].showType == 0) {
                GameData.playerData.defaultTops[curShowTopIndex - GameData.playerData.activatedTops.Count].showType = 1;
            }
            else {
                GameData.playerData.defaultTops[curShowTopIndex - GameData.playerData.activatedTops.Count].showType = 0;
            }
            ModelManager.Instance.ShowTopInMainUI(GameData.playerData.defaultTops[curShowTopIndex - GameData.playerData.activatedTops.Count]);
        }
    }

    /// <summary>
    /// Handles the profile reply, from the startup fetch, get_user_info or an unwrap. A reply
    /// counts only if it is TimeOk, non-null and has an account field. A TimeOk reply without them
    /// falls through to the else branch and clears isGettingUserData, like a timeout. The order
    /// matters: fields are written, the tops are rebuilt, the view is refreshed, the activity data
    /// is requested, and the data is saved.
    /// </summary>
    public void Char_Info_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if ((timeCode == TimeCode.TimeOk) && response != null && response["account"]!=null)
        {
            string friendAcc = SOReader.ReadString(response, "account", string.Empty);
            // This account value makes the client log out, open the login window and show a tip.
            // It returns before any profile field is written.
            if (friendAcc == "seized") {
                GameData.LoginOut();
                UIManager.GetInstance().ShowWindow(WindowID.WindowID_Login);
                UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_account_seized_1"));
                return;
            }

            GameData.playerData.name = response["name"].AsString();
            GameData.playerData.gold = response["gold"].AsInt();
            GameData.playerData.exp = response["exp"].AsInt();
            GameData.playerData.qq = response["qq"].AsString();
            GameData.playerData.icon = response["icon"].AsInt();
            GameData.playerData.promoter_2 = response["coach_id"].AsInt();
            GameData.playerData.winCnt = response["win_cnt"].AsInt();
            GameData.playerData.allCnt = response["all_cnt"].AsInt();
            GameData.playerData.union_id = SOReader.ReadInt(response, "union_id", 0);

            // The index goes back to the first top because the list is rebuilt below. The new-top
            // check may then move it to the newly activated top.
            curShowTopIndex = 0;
            // When the reply has no tops list, the old activatedTops are kept unchanged, and
            // isActivityTop stays set for a later reply.
            if (response["tops"] != null)
            {
                List<int> oldTopIds = new List<int>();
                bool isAfterActivity = isActivityTop;
                if (isActivityTop)
                {
                    for (int i = 0, count = GameData.playerData.activatedTops.Count; i < count; i++)
                    {
                        oldTopIds.Add(GameData.playerData.activatedTops[i].top_id);
                    }

                    isActivityTop = false;
                } 

                // The list is cleared and filled with new TopData objects, so the local training
                // counters and accessories now come entirely from this reply.
                GameData.playerData.activatedTops.Clear();
                SpObject tops = response["tops"];
                for (int i = 0, count = tops.GetCount(); i < count; i++)
                {
                    TopData topData = new TopData();
                    topData.type = tops[i]["type"].AsInt();
                    topData.topName = tops[i]["name"].AsString();
                    topData.hunli = tops[i]["hunli"].AsInt();
                    topData.top_id = tops[i]["top_id"].AsInt();
                    topData.is_train = tops[i]["is_train"].AsBoolean();
                    topData.winCnt = tops[i]["win_cnt"].AsInt();
                    topData.allCnt = tops[i]["all_cnt"].AsInt();
                    // left_time is optional and defaults to 0, which TopsMsgShow treats as no
                    // countdown.
                    topData.leftTime = SOReader.ReadInt(tops[i], "left_time", 0);
                    // Every top from the server starts unlocked and in model mode 0. The new-top
                    // branch below may change the mode to 1.
                    topData.isLock = false;
                    topData.showType = 0;
                    // The accessory list is optional. Each missing field in an entry falls back to
                    // 0 or false.
                    if (tops[i]["accessory_datas"] != null)
                    {
                        for (int j = 0; j < tops[i]["accessory_datas"].GetCount(); j++)
                        {
                            AccessoryData accessoryData = new AccessoryData();
                            accessoryData.type = SOReader.ReadInt(tops[i]["accessory_datas"][j], "type", 0);
                            accessoryData.left_time = SOReader.ReadInt(tops[i]["accessory_datas"][j], "left_time", 0);
                            accessoryData.left_cnt = SOReader.ReadInt(tops[i]["accessory_datas"][j], "left_cnt", 0);
                            accessoryData.is_use = SOReader.ReadBool(tops[i]["accessory_datas"][j], "is_use", false);
                            topData.accessories.Add(accessoryData);
                        }
                    }

                    // A top whose id is in the old snapshot is not new, despite the variable name.
                    // After an activation, a top that is absent counts as new: it becomes the shown
                    // top, shows with showType 1, and triggers the share notice.
                    bool isNewActivityTop = false;
                    for (int j = 0; j < oldTopIds.Count; j++)
                    {
                        if (topData.top_id == oldTopIds[j])
                        {
                            isNewActivityTop = true;
                            break;
                        }
                    }
                    // Example: old ids {5, 8} and reply ids {5, 8, 12}. Only id 12 is missing from
                    // the snapshot, so index 2 becomes the shown top. If several ids are missing,
                    // each one sends a share message and the last one keeps the index. When
                    // isAfterActivity is false the snapshot is empty, but the check on
                    // isAfterActivity leaves every top alone.
                    if (isAfterActivity && !isNewActivityTop)
                    {
                        curShowTopIndex = i;
                        topData.showType = 1;

                        ShareToQZoneData shareToQZoneData = new ShareToQZoneData();
                        shareToQZoneData.shareType = 2;
                        shareToQZoneData.topName = topData.topName;
                        Facade.Instance.SendMessageCommand("update_share_to_qzone_ui", shareToQZoneData);
                    }

                    GameData.playerData.activatedTops.Add(topData);
                }
            }

            // The match-result icon appears only when the reply carries a non-empty match_pk_key.
            if (response["match_pk_key"].AsString() == string.Empty)
            {
                btnMatchResult.SetActive(false);
            }
            else 
            {
                btnMatchResult.SetActive(true);
            }
            iconGrid.Reposition();

            // These fields are optional and fall back to 0, an empty string or false.
            GameData.playerData.max_score = SOReader.ReadInt(response, "max_score", 0);
            GameData.playerData.qq_nick = SOReader.ReadString(response, "qq_nick", string.Empty);
            GameData.playerData.magic_medal = SOReader.ReadInt(response, "magic_medal", 0);
            GameData.playerData.hero_medal = SOReader.ReadInt(response, "hero_medal", 0);
            GameData.playerData.userid = SOReader.ReadInt(response, "userid", 0);
            GameData.playerData.qq_reward_status = SOReader.ReadInt(response, "qq_reward_status", 0);
            GameData.playerData.addr_reward_status = SOReader.ReadInt(response, "addr_reward_status", 0);
            GameData.playerData.real_name = SOReader.ReadString(response, "real_name", string.Empty);
            GameData.playerData.tel = SOReader.ReadString(response, "tel", string.Empty);
            GameData.playerData.addr = SOReader.ReadString(response, "addr", string.Empty);
            GameData.playerData.is_apply_cycc = SOReader.ReadBool(response, "is_apply_cycc", false);
   

            UpdateViewWithPlayerData();
            // The activity request reuses the incoming request table as its body, so it carries
            // the same account.
            Message.Send(MsgType.CG_GET_ACTIVITY_DATA, request, Get_Activity_Data_Callback, true);
            GameData.playerData.SavePlayerData();
            // enterUIMainCnt counts successful profile loads. It is separate from
            // showUIMainCnt, which counts window shows.
            GameData.enterUIMainCnt += 1;

            // The grade level computed from exp is reported as the analytics user level.
            Umeng.GA.SetUserLevel(ConfigData.instance.gradeConfig.GetGradeLevelByExp(GameData.playerData.exp));
        }
        else if (timeCode != TimeCode.TimeDelay)
        {
            GameData.isGettingUserData = false;
        }
    }

    /// <summary>
    /// Updates only the extended profile fields, without touching the tops, then refreshes the
    /// view, asks for the friend-add tips again and saves. Failures clear the loading flag like the
    /// other callbacks.
    /// </summary>
    public void Char_Info_Add_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if ((timeCode == TimeCode.TimeOk) && response != null)
        {
            GameData.playerData.max_score = SOReader.ReadInt(response, "max_score", 0);
            GameData.playerData.qq_nick = SOReader.ReadString(response, "qq_nick", string.Empty);
            GameData.playerData.magic_medal = SOReader.ReadInt(response, "magic_medal", 0);
            GameData.playerData.hero_medal = SOReader.ReadInt(response, "hero_medal", 0);
            GameData.playerData.userid = SOReader.ReadInt(response, "userid", 0);
            GameData.playerData.qq_reward_status = SOReader.ReadInt(response, "qq_reward_status", 0);
            GameData.playerData.addr_reward_status = SOReader.ReadInt(response, "addr_reward_status", 0);
            GameData.playerData.real_name = SOReader.ReadString(response, "real_name", string.Empty);
            GameData.playerData.tel = SOReader.ReadString(response, "tel", string.Empty);
            GameData.playerData.addr = SOReader.ReadString(response, "addr", string.Empty);

            UpdateViewWithPlayerData();
            SpObject accountRequest = new SpObject(SpObject.ArgType.Table, "account", GameData.playerData.account);
            Message.Send(MsgType.CG_FRIEND_ADD_TIPS, accountRequest, Friend_Add_Tips_Callback, true);
            GameData.playerData.SavePlayerData();
        }
        else if (timeCode != TimeCode.TimeDelay)
        {
            GameData.isGettingUserData = false;
        }
    }

    /// <summary>
    /// Only a non-empty tips list shows the friend-request icon and replaces
    /// GameData.friendTipsList. An empty or missing list leaves the icon and the list as they were.
    /// A successful reply does not clear isGettingUserData.
    /// </summary>
    public void Friend_Add_Tips_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.TimeOk)
        {
            SpObject tips = response["tips_datas"];
            if (tips != null && tips.GetCount() > 0)
            {
                btnFriendRequest.SetActive(true);
                iconGrid.Reposition();
                GameData.friendTipsList.Clear();
                for (int i = 0, count = tips.GetCount(); i < count; i++)
                {
                    FriendAddTips friendAddTips = new FriendAddTips();
                    friendAddTips.account = tips[i]["account"].AsString();
                    friendAddTips.name = tips[i]["name"].AsString();
                    GameData.friendTipsList.Add(friendAddTips);
                }
            }
        }
        else if (timeCode != TimeCode.TimeDelay)
        {
            GameData.isGettingUserData = false;
        }
    }

    /// <summary>
    /// Sorts the task entries by task_type. Type 1 replaces the sign task and type 3 the union
    /// task. Types 2 and 4 are added to the match and weekly lists, which are cleared first. Other
    /// types are dropped. The lists are cleared only when the reply has at least one entry, so an
    /// empty reply keeps the previous tasks.
    /// </summary>
    public void Get_Task_List_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.TimeOk)
        {
            SpObject taskDatas = response["task_datas"];
            if (taskDatas != null && taskDatas.GetCount() > 0)
            {
                GameData.matchTaskData.Clear();
                GameData.weeklyTaskDatas.Clear();
                for (int i = 0, count = taskDatas.GetCount(); i < count; i++)
                {
                    int taskType = taskDatas[i]["task_type"].AsInt();
                    TaskData taskData = new TaskData();
                    taskData.config = ConfigData.instance.taskConfig.GetTaskConfig(taskType, taskDatas[i]["task_id"].AsInt());
                    taskData.curTaskValue = taskDatas[i]["task_value"].AsInt();
                    taskData.status = taskDatas[i]["status"].AsInt();
                    taskData.leftTime = SOReader.ReadInt(taskDatas[i], "left_time", 0);

                    if (taskType == 1)
                    {
                        GameData.signTaskData = taskData;
                    }
                    else if (taskType == 2)
                    {
                        GameData.matchTaskData.Add(taskData);
                    }
                    else if (taskType == 3)
                    {
                        GameData.unionTaskData = taskData;
                    }
                    else  if (taskType == 4)
                    {
                        GameData.weeklyTaskDatas.Add(taskData);
                    }
                }

                // The task marker is recomputed from all stored tasks, not only the ones in this
                // reply.
                if (GameData.IsHasTaskReward())
                {
                    taskHot.SetActive(true);
                }
                else 
                {
                    taskHot.SetActive(false);
                }
            }

            // The union notice changes only when the reply contains one.
            if (response["union_notice"] != null)
            {
                GameData.unionNoticDesc = response["union_notice"].AsString();
            }
        }
        else if (timeCode != TimeCode.TimeDelay)
        {
            GameData.isGettingUserData = false;
        }
    }

    /// <summary>
    /// Rebuilds GameData.activityData from scratch. ResetData runs first. err_code 1 marks the
    /// activity as open and loads the entries, and any other value marks it closed. Either way the
    /// activity button is refreshed.
    /// </summary>
    public void Get_Activity_Data_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.TimeOk)
        {
            GameData.activityData.ResetData();
            int err_code = response["err_code"].AsInt();
            if (err_code == 1)
            {
                GameData.activityData.isOpen = true;
                SpObject datas = response["activity_datas"];
                if (datas != null && datas.GetCount() > 0)
                {
                    for (int i = 0, count = datas.GetCount(); i < count; i++)
                    {
                        // activity_type 1 and 3 each hold one entry, so a later entry of the same
                        // type replaces an earlier one. Types 2 and 4 are added to lists. Other
                        // types are ignored.
                        if (datas[i]["activity_type"].AsInt() == 1)
                        {
                            GameData.activityData.signData = datas[i];
                        }
                        else if (datas[i]["activity_type"].AsInt() == 2)
                        {
                            GameData.activityData.vsDatas.Add(datas[i]);
                        }
                        else if (datas[i]["activity_type"].AsInt() == 3)
                        {
                            GameData.activityData.heroData = datas[i];
                        }
                        else if (datas[i]["activity_type"].AsInt() == 4)
                        {
                            GameData.activityData.sprintDatas.Add(datas[i]);
                        }
                    }
                }

                // The prize fields are copied only when present, so a missing key keeps the value
                // ResetData left.
                if (response["is_win_top"] != null)
                {
                    GameData.activityData.is_win_top = response["is_win_top"].AsBoolean();
                }
                if (response["get_top_tel"] != null)
                {
                    GameData.activityData.get_top_tel = response["get_top_tel"].AsString();
                }
                if (response["get_top_address"] != null)
                {
                    GameData.activityData.get_top_addr = response["get_top_address"].AsString();
                }
                if (response["get_top_name"] != null)
                {
                    GameData.activityData.get_top_name = response["get_top_name"].AsString();
                }
                if (response["is_win_phone"] != null)
                {
                    GameData.activityData.is_win_phone = response["is_win_phone"].AsBoolean();
                }
                if (response["get_phone_tel"] != null)
                {
                    GameData.activityData.get_phone_tel = response["get_phone_tel"].AsString();
                }
                if (response["get_phone_address"] != null)
                {
                    GameData.activityData.get_phone_addr = response["get_phone_address"].AsString();
                }
                if (response["get_phone_name"] != null)
                {
                    GameData.activityData.get_phone_name = response["get_phone_name"].AsString();
                }
                if (response["win_phone_ticket"] != null) {
                    GameData.activityData.win_phone_ticket = response["win_phone_ticket"].AsInt();
                }
                if (response["win_phone_player_name"] != null)
                {
                    GameData.activityData.win_phone_player_name = response["win_phone_player_name"].AsString();
                }
                if (response["last_week_tickets"] != null)
                {
                    // The ticket tables are stored as raw SpObject nodes instead of being parsed
                    // here.
                    GameData.activityData.last_week_tickets = response["last_week_tickets"];  
                }
                if (response["this_week_tickets"] != null)
                {
                    GameData.activityData.this_week_tickets = response["this_week_tickets"];
                } 
                // These fields are read with defaults, so a missing key becomes 0, false or an
                // empty string.
                GameData.activityData.last_week_hero_myrank = SOReader.ReadInt(response, "last_week_hero_myrank", 0);  
                GameData.activityData.last_week_hero_myhunli = SOReader.ReadInt(response, "last_week_hero_myhunli", 0); 
                GameData.activityData.last_week_50rank_hunli = SOReader.ReadInt(response, "last_week_50rank_hunli", 0);  
                GameData.activityData.is_win_ipad = SOReader.ReadBool(response, "is_win_ipad", false);
                GameData.activityData.get_ipad_tel = SOReader.ReadString(response, "get_ipad_tel", string.Empty);
                GameData.activityData.get_ipad_address = SOReader.ReadString(response, "get_ipad_address", string.Empty);
                GameData.activityData.get_ipad_name = SOReader.ReadString(response, "get_ipad_name", string.Empty);
                GameData.activityData.sprint_medal = SOReader.ReadInt(response, "sprint_medal", 0);
            }
            else 
            {
                GameData.activityData.isOpen = false;
            }

            UpdateBtnActivityStatus();
        }
        else if (timeCode != TimeCode.TimeDelay)
        {
            GameData.isGettingUserData = false;
        }
    }

    public void Get_Chat_Tips_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.TimeOk)
        {
            // The chat-tips reply refreshes both the community marker and the system icon. It is
            // the one success path in this file that clears isGettingUserData.
            GameData.chatData.SetTipsAccount(response);
            communityHot.SetActive(GameData.chatData.IsHasTips());
            btnSystem.SetActive(GameData.chatData.IsHasSystemTips());
            GameData.isGettingUserData = false;
        }
        else if (timeCode != TimeCode.TimeDelay)
        {
            GameData.isGettingUserData = false;
        }
    }

    private void OnClickNameModify(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // The rename window opens with changeType 4. OnMessage's change_top_name branch then sends
        // the rename request for the shown top.
        UIChangeName.changeType = 4;
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_ChangeName);
    }

    /// <summary>
    /// Only a TimeOk reply is handled. On ok, the new name is taken from the request, not the
    /// reply: it is written to the activated top with the requested id and to the name label.
    /// </summary>
    public void Top_Change_Name_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.TimeOk)
        {
            bool ok = response["ok"].AsBoolean();
            if (ok)
            {
                UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_change_success"));
                for (int i = 0; i < GameData.playerData.activatedTops.Count; i++)
                {
                    if (GameData.playerData.activatedTops[i].top_id == request["top_id"].AsInt())
                    {
                        GameData.playerData.activatedTops[i].topName = request["name"].AsString();
                        break;
                    }
                }

                lblTopName.text = request["name"].AsString();
            }
        }
    }

    private void OnClickActivity(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Activity);
  
    }

    /// <summary>
    /// The activity button shows only when the activity is open and the language is ZH_CN. Its
    /// bright marker shows when IsActivityHasReward is true. The bottom grid is repositioned
    /// because the button is one of its children.
    /// </summary>
    private void UpdateBtnActivityStatus() {
        if (GameData.activityData.isOpen && ConfigData.LANGUAGE == Language.ZH_CN) {
            btnActivity.SetActive(true);
            if (GameData.activityData.IsActivityHasReward()) {
                activityIconBright.SetActive(true);
            }
            else {
                activityIconBright.SetActive(false);
            }
        }
        else {
            btnActivity.SetActive(false);
        }

        buttomGrid.Reposition();
    }

    /// <summary>
    /// Counts the click as an analytics event and opens an external store page through
    /// PlatformTools.
    /// </summary>
    private void OnClickBuyTop(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        Umeng.Analytics.Event("buy_top_click_main");
        PlatformTools.ShopJump("540755758824", "https://item.taobao.com/item.htm?spm=686.1000925.0.0.zpCmsq&id=540755758824");
    }

    private void OnClickHelp(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        // Asks for confirmation first. Confirming opens a help video in the browser, and both
        // choices close the box.
        UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_if_goto_help_web"), delegate(GameObject go2){
            SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
            Application.OpenURL("http://v.qq.com/x/page/a0337y5lnp3.html");
            UIManager.GetInstance().CloseMessageBox();
        }, delegate(GameObject go2){
            SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
            UIManager.GetInstance().CloseMessageBox();
        });
    }

    private void OnClickSytem(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // The chat window is opened after the chat target is set to the system account, with
        // acc_type 3 and a localized display name.
        GameData.chatData.curFriendAccout = GameData.chatData.systemAcc;
        GameData.chatData.acc_type = 3;
        GameData.chatData.curFriendName = OTManager.Get("text_system_name");
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_Chat);
    }

    private void OnClickSystemNotice(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
    }

    private void OnClickGetShareQQReward(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // The reply handler hides the share reward button, whatever the result.
        SpObject share = new SpObject(SpObject.ArgType.Table, "account", GameData.playerData.account);
        Message.Send(MsgType.CG_GET_SHARE_REWARD, share, Get_Share_Reward_Callback, true);
    }

    private void OnClickMiniGame(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // The mini game uses the type of the top shown when the button is pressed.
        GameData.miniGameData.useTopType = GetCurShowTopData().type;
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_MiniGame);
    }

    private void OnClickUnwrap(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        // The shown top is read inside the confirm handler, so the unwrap request names whichever
        // top is shown when the user confirms.
        UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_if_unwrap_top_or_not"), delegate(GameObject go2) {
            TopData topData = GetCurShowTopData();
            SpObject unwrap = new SpObject(SpObject.ArgType.Table, "account", GameData.playerData.account, "top_id", topData.top_id);
            Message.Send(MsgType.CG_UNWRAP_TOP, unwrap, Unwrap_Top_Callback, true);
            UIManager.GetInstance().CloseMessageBox();
        }, delegate(GameObject go3){ 
            UIManager.GetInstance().CloseMessageBox();
        });
    }

    private void OnClickBindGift(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_BindReward);
    }

    public override void OnMessage(IMessage message)
    {
        // Dispatches on the message name. Each case refreshes part of the view or sends a request.
        string name = message.Name;

        switch (name) 
        {
            case "plate_disconnect":
                // The plate flag is cleared before the box appears, so the arena button's plate
                // marker goes off at the next refresh. Confirming reopens the arena window.
                GameData.isUsePlate = false;
                UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_plate_disconnect"), delegate(GameObject go) {
                    UIManager.GetInstance().ShowWindow(WindowID.WindowID_Arena);
                    UIManager.GetInstance().CloseMessageBox();
                }, delegate(GameObject go) {
                    UIManager.GetInstance().CloseMessageBox();
                });
                break;
            case "user_data_update":
                UpdateViewWithPlayerData();
                break;
            case "hide_btn_friend_request":
                btnFriendRequest.SetActive(false);
                iconGrid.Reposition();
                break;
            case "change_top_name":
                TopData topData = GetCurShowTopData();
                string newTopName = (string)message.Body;

                // A rename is sent only when the name changed and an account is set. The name
                // comes from the message body, cast to string.
                if (newTopName != topData.topName && GameData.playerData.account != string.Empty)
                {
                    SpObject topRequest = new SpObject(SpObject.ArgType.Table, "account", GameData.playerData.account, "top_id", topData.top_id, "name", newTopName);
                    Message.Send(MsgType.CG_TOP_CHANGE_NAME, topRequest, Top_Change_Name_Callback, true);
                }
                break;
            case "nfc_id_get":
            case "qrcode_get":
                string tagId = (string)message.Body;
                // UIScan hands an NFC id here as nfc_id_get: it activates as type 1, a QR code as type 2.
                int tagType = message.Name == "nfc_id_get" ? 1 : 2;
                // Decides what a scanned tag does. In unwrap mode it is looked up with
                // CG_GET_TOP_INFO using type 2. With no account or no activated tops it is
                // activated at once. Otherwise a confirm box naming the player comes first.
                if (isUnwrap)
                {
                    isUnwrap = false;
                    SpObject getInfo = new SpObject(SpObject.ArgType.Table, "type", 2, "id", tagId);
                    Message.Send(MsgType.CG_GET_TOP_INFO, getInfo, Get_Top_Info_Callback, true);
                }
                else if (GameData.playerData.account == string.Empty || GameData.playerData.activatedTops.Count == 0)
                {
                    // The account may be empty here. Active_Top_Callback then takes the account
                    // from the reply.
                    SpObject activeRequest = new SpObject(SpObject.ArgType.Table, "type", tagType, "id", tagId, "account", GameData.playerData.account);
                    Message.Send(MsgType.CG_ACTIVE_TOP, activeRequest, Active_Top_Callback, true);
                }
                else 
                {
                    UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_if_activite_top_or_nor", GameData.playerData.name), delegate(GameObject go) {
                        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
                            SpObject activeRequest = new SpObject(SpObject.ArgType.Table, "type", tagType, "id", tagId, "account", GameData.playerData.account);
                            Message.Send(MsgType.CG_ACTIVE_TOP, activeRequest, Active_Top_Callback, true);
                            UIManager.GetInstance().CloseMessageBox();
                        }, delegate(GameObject go) {
                            SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
                            UIManager.GetInstance().CloseMessageBox();
                        }
                    );
                }
                break;
            case "get_user_info":
                // Re-requests only the profile, not the friend, task or chat data, and marks the
                // client as loading.
                if (GameData.playerData.account != string.Empty)
                {
                    SpObject accountRequest = new SpObject(SpObject.ArgType.Table, "account", GameData.playerData.account);
                    Message.Send(MsgType.CG_CHAR_INFO, accountRequest, Char_Info_Callback, true);
                    GameData.isGettingUserData = true;

                    if (!isSignIn)
                    {
                        Umeng.GA.ProfileSignIn(GameData.playerData.account);
                        isSignIn = true;
                    }
                }
                break;
            case "exchange_hunli_success":
                UpdateViewWithPlayerData();
                break;
            case "update_recharge_btn":
                // Uses the same four conditions as UpdateViewWithPlayerData, so the recharge
                // buttons can be refreshed without a full redraw.
                btnCoinAdd.SetActive(GameData.playerData.account != string.Empty && GameData.isOpenRecharge && ConfigData.LANGUAGE == Language.ZH_CN && GameData.isSaveVersion);
                btnRecharge.SetActive(GameData.playerData.account != string.Empty && GameData.isOpenRecharge && ConfigData.LANGUAGE == Language.ZH_CN && GameData.isSaveVersion);
                rightIconGrid.Reposition();
                break;
            case "share_qzone_reward":
                btnQQReward.SetActive(GameData.isCanGetShareReward);
                iconGrid.Reposition();
                break;
        }
    }

    /// <summary>
    /// Handles the activation reply by err_code: 0 means the top does not exist, 1 an account
    /// error, 2 success, 3 already activated. A timeout offers to resend the same request object.
    /// </summary>
    public void Active_Top_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.TimeOk)
        {
            UIManager.GetInstance().HideNetDelay();
            if (response!=null)
            {
                int err_code = response["err_code"].AsInt();
                if (err_code == 0)
                {
                    UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_nonexistence"));
                }
                else if (err_code == 1)
                {
                    UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_account_error"));
                }
                else if (err_code == 2)
                {
                    // Both flags are computed before the account is overwritten below. A player
                    // with no account gets neither the share window nor the tip. An account with
                    // at least one top gets both. An account with no tops gets only the tip and
                    // the analytics event.
                    bool oldTop = false;
                    bool isOldAccount = true;
                    if (GameData.playerData.account != string.Empty && GameData.playerData.activatedTops.Count > 0)
                    {
                        oldTop = true;
                    }

                    if (GameData.playerData.account == string.Empty)
                    {
                        isOldAccount = false;
                    }

                    // Set before GetPlayerInfo runs again. The resulting profile reply then
                    // compares the tops against the old snapshot to find the new one.
                    isActivityTop = true;
                    GameData.playerData.account = response["account"].AsString();
                    StartCoroutine("GetPlayerInfo");

                    if (oldTop)
                    {
                        UIManager.GetInstance().ShowWindow(WindowID.WindowID_ShareToQZone);
                    }

                    if (isOldAccount)
                    {
                        UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_activated_success"));
                        Umeng.Analytics.Event("top_activited");
                    }
                }
                else if (err_code == 3)
                {
                    UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_activated"));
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
            UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_is_activate_again"), delegate(GameObject go) {
                Message.Send(MsgType.CG_ACTIVE_TOP, request, Active_Top_Callback, true);
                UIManager.GetInstance().CloseMessageBox();
            }, delegate(GameObject go) {
                UIManager.GetInstance().CloseMessageBox();
            });
        }
    }

    public void Get_Share_Reward_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.TimeOk)
        {
            if (response != null)
            {
                // A missing err_code reads as 0 and is handled as success.
                int err_code = SOReader.ReadInt(response, "err_code", 0);
                if (err_code == 0)
                {
                    // The top name stays empty if the rewarded id is not among the activated tops.
                    // The tip still shows the hunli.
                    int topId = SOReader.ReadInt(response, "top_id", 0);
                    string topName = string.Empty;
                    for (int i = 0; i < GameData.playerData.activatedTops.Count; i++)
                    {
                        if (topId == GameData.playerData.activatedTops[i].top_id)
                        {
                            topName = GameData.playerData.activatedTops[i].topName;
                            break;
                        }
                    }
                    UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_get_share_rewards", topName, SOReader.ReadInt(response, "hunli", 0).ToString()));
                }
                else if (err_code == 1)
                {
                    UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_has_got_share_rewards"));
                }

                // After any non-null reply the reward counts as taken and the button is hidden,
                // whatever the err_code.
                GameData.isCanGetShareReward = false;
                btnQQReward.SetActive(false);
                iconGrid.Reposition();
            }
        }
    }

    /// <summary>
    /// Before unwrapping, checks that the scanned tag belongs to the shown top. A different top_id
    /// only shows a tip, and a match sends CG_UNWRAP_TOP. A timeout offers to resend the same
    /// lookup request.
    /// </summary>
    public void Get_Top_Info_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.TimeOk)
        {
            UIManager.GetInstance().HideNetDelay();
            if (response != null)
            {
                int err_code = SOReader.ReadInt(response, "err_code", 0);
                if (err_code == 0)
                {
                    TopData curTopData = GetCurShowTopData();
                    if (curTopData.top_id != SOReader.ReadInt(response, "top_id", 0))
                    {
                        UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_tops_not_the_same"));
                    }
                    else 
                    {
                        SpObject unwrap = new SpObject(SpObject.ArgType.Table, "account", GameData.playerData.account, "top_id", curTopData.top_id);
                        Message.Send(MsgType.CG_UNWRAP_TOP, unwrap, Unwrap_Top_Callback, true);
                    }
                }
                else if (err_code == 1)
                {
                    UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_nonexistence"));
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
            UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_is_connect_again"), delegate(GameObject go) {
                Message.Send(MsgType.CG_GET_TOP_INFO, request, Get_Top_Info_Callback, true);
                UIManager.GetInstance().CloseMessageBox();
            }, delegate(GameObject go) {
                UIManager.GetInstance().CloseMessageBox();
            });
        }
    }

    /// <summary>
    /// After any non-null reply, success or not, the profile is requested again so activatedTops is
    /// rebuilt from the server.
    /// </summary>
    public void Unwrap_Top_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.TimeOk)
        {
            UIManager.GetInstance().HideNetDelay();
            if (response != null)
            {
                int err_code = SOReader.ReadInt(response, "err_code", 0);
                if (err_code == 0)
                {
                    UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_unwrap_success"));
                }
                else if (err_code == 1)
                {
                    UIManager.GetInstance().ShowTipsView(OTManager.Get("tips_top_not_in_the_account"));
                }

                SpObject accountRequest = new SpObject(SpObject.ArgType.Table, "account", GameData.playerData.account);
                Message.Send(MsgType.CG_CHAR_INFO, accountRequest, Char_Info_Callback, true);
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

    private void OnClickPet(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        TopData topData = GetCurShowTopData();
        // A pending pet reward is claimed with accessory_type 103, and the handler returns without
        // changing the pet state. Only when nothing is pending does the pet switch to state 2.
        if (topData.IsHasPetReward()) {
            SpObject getProps = new SpObject(SpObject.ArgType.Table,
                                            "account", GameData.playerData.account,
                                            "top_id", topData.top_id,
                                            "accessory_type", 103);

            Message.Send(MsgType.CG_GET_PET_REWARD, getProps, Get_Pet_Reward_Callback, true);
            return;
        }

        ModelManager.Instance.SetPetState(2);
    }

    private void OnClickPetInfo(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        // Each accessory button shows the info window first, then fetches its script and fills it
        // for the shown top. The pet, halo and skin buttons pass types 1, 2 and 3 to
        // GetListByType.
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_AccessoryInfo);
        TopData topData = GetCurShowTopData();
        UIManager.GetInstance().GetGameWindowScript<UIAccessoryInfo>(WindowID.WindowID_AccessoryInfo).InitAccessoryInfoView(topData.top_id, topData.GetListByType(1));
    }

    private void OnClickHaloInfo(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_AccessoryInfo);
        TopData topData = GetCurShowTopData();
        UIManager.GetInstance().GetGameWindowScript<UIAccessoryInfo>(WindowID.WindowID_AccessoryInfo).InitAccessoryInfoView(topData.top_id, topData.GetListByType(2));
    }

    private void OnClickSkinInfo(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_AccessoryInfo);
        TopData topData = GetCurShowTopData();
        UIManager.GetInstance().GetGameWindowScript<UIAccessoryInfo>(WindowID.WindowID_AccessoryInfo).InitAccessoryInfoView(topData.top_id, topData.GetListByType(3));
    }

    private void OnClickExchangeHunli(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);

        // The top id is set on a static field before the window opens, so the window can read it.
        // OnMessage refreshes the view on exchange_hunli_success.
        UIExchangeHunli.top_id = GetCurShowTopData().top_id;

        UIManager.GetInstance().ShowWindow(WindowID.WindowID_ExchangeHunli);
    }

    /// <summary>
    /// Only a TimeOk reply with err_code 0 is handled. At most one reward kind is applied, checked
    /// in the order hunli, exp, gold. For example, hunli 0, exp 50 and gold 20 adds only the 50
    /// exp, and the gold is not added.
    /// </summary>
    public void Get_Pet_Reward_Callback(TimeCode timeCode, SpObject response = null, SpObject request = null)
    {
        if (timeCode == TimeCode.TimeOk)
        {
            UIManager.GetInstance().HideNetDelay();
            int err_code = SOReader.ReadInt(response, "err_code", 0);
            if (err_code == 0) {
                int hunli = SOReader.ReadInt(response, "hunli", 0);
                int exp = SOReader.ReadInt(response, "exp", 0);
                int gold = SOReader.ReadInt(response, "gold", 0);
                if (hunli > 0)
                {
                    // The hunli goes to the top named in the request, not to the top shown now.
                    GameData.playerData.AddHunliByTopId(SOReader.ReadInt(request, "top_id", 0), hunli);
                    UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_get_hunli_reward",hunli.ToString()), delegate(GameObject go) {
                        UIManager.GetInstance().CloseMessageBox();
                    }, delegate(GameObject go) {
                        UIManager.GetInstance().CloseMessageBox();
                    });
                }
                else if (exp > 0)
                {
                    GameData.playerData.exp += exp;
                    UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_get_exp_reward", exp.ToString()), delegate(GameObject go){ 
                        UIManager.GetInstance().CloseMessageBox();
                    }, delegate(GameObject go){
                        UIManager.GetInstance().CloseMessageBox();
                    });
                }
                else if (gold > 0)
                {
                    GameData.playerData.gold += gold;
                    UIManager.GetInstance().ShowMessageBox(OTManager.Get("tips_get_gold_reward") + gold.ToString(), delegate(GameObject go) { 
                        UIManager.GetInstance().CloseMessageBox();
                    }, delegate(GameObject go) {
                        UIManager.GetInstance().CloseMessageBox();
                    });
                }

                // Every activated top with the requested id is marked as having claimed its pet
                // reward, then the whole view is refreshed.
                int topId = SOReader.ReadInt(request, "top_id", 0);
                for (int i = 0; i < GameData.playerData.activatedTops.Count; i++)
                {
                    if (GameData.playerData.activatedTops[i].top_id == topId)
                    {
                        GameData.playerData.activatedTops[i].SetHasGotPetReward();
                    }
                }
                UpdateViewWithPlayerData();
            }
        }
    }

    private void OnClickCycc(GameObject go)
    {
        SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
        UIManager.GetInstance().ShowWindow(WindowID.WindowID_NatitionalCompetition);
    }

    // 收缩功能哦
    private void OnClickBtnScroll(GameObject go)
    {
        // While the tweens run, isCanScroll is false, so repeated clicks are ignored without the
        // click sound. The arrow's rotation is taken from the button's first child, and the two
        // lists' scale tweens come from their root objects. All three play forward from the
        // expanded state and in reverse otherwise.
        if (isCanScroll)
        {
            isCanScroll = false;
            SoundManager.instance.PlayingSound(SoundType.BUTTON_CLICK);
            TweenRotation tr = go.transform.GetChild(0).gameObject.GetComponent<TweenRotation>();
            TweenScale buttomTs = buttomBtnListObj.GetComponent<TweenScale>();
            TweenScale leftTs = leftBtnListObj.GetComponent<TweenScale>();
            if (isOpenScroll)
            {
                tr.PlayForward();
                buttomTs.PlayForward();
                leftTs.PlayForward();
                isOpenScroll = false;
            }
            else
            {
                tr.PlayReverse();
                buttomTs.PlayReverse();
                leftTs.PlayReverse();
                isOpenScroll = true;
            }
        }
    }

    public void TwScaleCallback()
    {
        // Re-enables the collapse button. Until this runs, OnClickBtnScroll ignores clicks.
        isCanScroll = true;
    }
}
